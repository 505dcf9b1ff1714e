/*
 * Flies a single attack effect from where it was spawned to its target and applies the hit there.
 * Start waits until attackObjectInfo is set, quitting if the battle leaves gameplay. It pauses 0.3
 * seconds when the target is on team P2. It then detaches and tweens over 0.1 seconds to the
 * target's world position plus tfAttackRandPos. Finally it shows Expo, passes the info to the
 * target's BattleUnitCtr, and destroys itself once Expo is gone or gameplay ends.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_222018 : MonoBehaviour
{
    #region UI member variable
    GameObject goExpo;
    #endregion

    #region getter & setter
    public AttackObjectInfo attackObjectInfo { get; set; }
    #endregion

    void Awake()
    {
        goExpo = transform.FindChild("Expo").gameObject;
        goExpo.SetActive( false );
    }

    IEnumerator Start()
    {
        while( attackObjectInfo == null )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                Destroy( gameObject );
                yield break; 
            }

            yield return null;
        }

        BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();

        if( targetBuc.unitTeam == State.UNIT_TEAM.P2 )
        {
            yield return new WaitForSeconds( 0.3f );
        }

        // With no parent, localPosition equals world position, so the world-space point below is
        // reached correctly.
        transform.parent = null;
        
        Vector3 targetPos = new Vector3( attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z ) + attackObjectInfo.tfAttackRandPos;
        
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop( "localPosition", targetPos );
        
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To( transform, 0.1f, parms );
        
        while( !tweener.isComplete ) { yield return null; }


        goExpo.SetActive( true );
        targetBuc.AttackObjectReceived( attackObjectInfo );

        while( goExpo != null )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                break;
            }

            yield return null;
        }

        Destroy( gameObject ); 
    }

}
