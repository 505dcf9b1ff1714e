/*
 * Moves one effect onto its target and applies the hit there. It is spawned per target by
 * Skill_A_223003, which waits for this object to be destroyed. Start waits for attackObjectInfo
 * without checking battle state, then cancels if gameplay has ended. Otherwise it detaches, tweens
 * 0.1 seconds to the target's world position plus tfAttackRandPos, shows Expo, and hands the info
 * to the target's BattleUnitCtr.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_223003 : MonoBehaviour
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
            yield return null;
        }

        if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
        {
            Destroy( gameObject );
            yield break;
        }

        transform.parent = null;

        Vector3 targetPos = new Vector3( attackObjectInfo.go_Target.transform.position.x, attackObjectInfo.go_Target.transform.position.y, attackObjectInfo.go_Target.transform.position.z ) + attackObjectInfo.tfAttackRandPos;
        
        Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms();
        parms.Prop( "localPosition", targetPos );
        
        Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To( transform, 0.1f, parms );
        
        while( !tweener.isComplete ) { yield return null; }


        goExpo.SetActive( true );

        // If the target was destroyed during the tween, Expo still plays but no hit is applied.
        if( attackObjectInfo.go_Target != null )
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived( attackObjectInfo ); 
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
