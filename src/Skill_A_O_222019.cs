/*
 * Flies one attack effect to its target and applies the hit on arrival. Start polls until
 * attackObjectInfo is set, destroying itself if gameplay ends first. A target on team P2 adds a
 * 0.3-second delay before the flight. The object detaches and tweens 0.1 seconds to the target's
 * world position offset by tfAttackRandPos. It then shows Expo, calls AttackObjectReceived, and
 * removes itself when Expo is destroyed or gameplay ends.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_222019 : MonoBehaviour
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

        // Detaching makes localPosition a world position, matching the world-space target point.
        transform.parent = null;
        
        // The target position is read once here; if the target moves during the 0.1-second tween,
        // the effect still lands on the old point.
        Vector3 targetPos = new Vector3( attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z ) + attackObjectInfo.tfAttackRandPos;
        
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop( "localPosition", targetPos );
        
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To( transform, 0.1f, parms );
        
        while( !tweener.isComplete ) { yield return null; }


        goExpo.SetActive( true );
        // The hit is applied only after the tween completes, while Expo is playing.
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
