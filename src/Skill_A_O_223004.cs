/*
 * Flies one effect to its target and, on arrival, clears the target's debuffs before applying the
 * hit. Start waits for attackObjectInfo, giving up if gameplay ends. It then detaches and tweens
 * 0.1 seconds to the target's world position plus tfAttackRandPos before showing Expo. It destroys
 * itself once Expo is gone or gameplay ends.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_223004 : MonoBehaviour
{
    #region UI member variable
    GameObject goExpo;
    #endregion

    #region getter & setter
    public AttackObjectInfo attackObjectInfo { get; set; }
    #endregion

    void Awake()
    {
        goExpo = transform.FindChild( "Expo" ).gameObject;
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

        // Without a parent, localPosition is a world position, which matches the world-space
        // targetPos used by the tween.
        transform.parent = null;
        
        Vector3 targetPos = new Vector3( attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z ) + attackObjectInfo.tfAttackRandPos;
        
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop( "localPosition", targetPos );
        
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To( transform, 0.1f, parms );
        
        while( !tweener.isComplete ) { yield return null; }


        goExpo.SetActive( true );

        if( attackObjectInfo.go_Target != null )
        {
            BattleUnitCtr targetBuc = attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>();
            // Debuffs are cleared in the same frame as the hit and only when the target still
            // exists.
            targetBuc.UnitDeleteDebuff();
            targetBuc.AttackObjectReceived( attackObjectInfo ); 
        }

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
