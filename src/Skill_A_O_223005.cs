/*
 * Moves one effect to its target, plays Sub1 together with the hit, then plays Sub2, and destroys
 * itself afterwards. It is spawned per target by Skill_A_223005, which waits until every such
 * object is destroyed. Start waits for attackObjectInfo with no battle-state check, then cancels
 * if gameplay has ended. Otherwise it detaches and tweens 0.1 seconds to the target's world
 * position plus tfAttackRandPos.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_223005 : MonoBehaviour
{
    #region getter & setter
    public AttackObjectInfo attackObjectInfo { get; set; }
    #endregion

    #region UI member variable
    GameObject goExpo;
    GameObject goBuff;
    #endregion

    void Awake()
    {
        goExpo = transform.FindChild( "Sub1" ).gameObject;
        goBuff = transform.FindChild( "Sub2" ).gameObject;

        goExpo.SetActive( false );
        goBuff.SetActive( false );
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

        // If the target was destroyed during the tween, Sub1 still plays but no hit is applied.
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

        // Sub2 is shown once Sub1 has been destroyed or gameplay has ended; in the latter case the
        // next loop exits on its first check.
        goBuff.SetActive( true );

        while( goBuff != null )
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
