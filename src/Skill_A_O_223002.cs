/*
 * Sends one effect from its spawn point to its target and applies the hit on arrival. Start waits
 * for attackObjectInfo, quitting if gameplay ends first. It then detaches, tweens to the target's
 * world position plus tfAttackRandPos over 0.1 seconds, shows Expo, and calls AttackObjectReceived
 * on the target's BattleUnitCtr. It destroys itself when Expo is gone or gameplay ends.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_223002 : MonoBehaviour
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

        transform.parent = null;
        
        // Example: a target at (2, 0, 5) with tfAttackRandPos (0.1, 0.3, 0) gives an impact point
        // of (2.1, 0.3, 5).
        Vector3 targetPos = new Vector3( attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z ) + attackObjectInfo.tfAttackRandPos;
        
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop( "localPosition", targetPos );
        
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To( transform, 0.1f, parms );
        
        while( !tweener.isComplete ) { yield return null; }


        goExpo.SetActive( true );
        attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived( attackObjectInfo );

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
