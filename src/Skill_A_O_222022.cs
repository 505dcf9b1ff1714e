/*
 * Plays the Sub child effect on the spot and applies attackObjectInfo to the target once Sub is
 * destroyed or gameplay ends, then destroys itself. Start waits for the info with no battle-state
 * check and cancels only if gameplay has already ended by then.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_222022 : MonoBehaviour
{
    #region UI member variable
    GameObject goExplo;
    #endregion

    #region getter & setter
    public AttackObjectInfo attackObjectInfo { get; set; }
    #endregion

    void Awake()
    {
        goExplo = transform.FindChild( "Sub" ).gameObject;
        goExplo.SetActive( false );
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

        goExplo.SetActive( true );
        
        while( goExplo != null )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                break;
            }

            yield return null;
        }

        // The hit is skipped if the target unit was destroyed while the effect played.
        if( attackObjectInfo.go_Target != null )
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived( attackObjectInfo );
        }

        Destroy( gameObject );
    }
}
