/*
 * Plays a two-stage effect in place on a unit. It shows Sub1 first, then applies attackObjectInfo
 * to the target, then shows Sub2. It is spawned per target by Skill_A_223006. Start waits for the
 * info without checking battle state and cancels if gameplay has ended by then.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_223006 : MonoBehaviour
{
    #region getter & setter
    public AttackObjectInfo attackObjectInfo { get; set; }
    #endregion

    #region UI member variable
    GameObject goHeal;
    GameObject goBuff;
    #endregion

    void Awake()
    {
        goHeal = transform.FindChild( "Sub1" ).gameObject;
        goBuff = transform.FindChild( "Sub2" ).gameObject;

        goHeal.SetActive( false );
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

        goHeal.SetActive( true );

        // This wait has no battle-state check, so the info is applied only after Sub1 has been
        // destroyed.
        while( goHeal != null )
        {
            yield return null;
        }

        // A target destroyed during Sub1 receives nothing, but Sub2 still plays.
        if( attackObjectInfo.go_Target != null )
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived( attackObjectInfo );
        }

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
