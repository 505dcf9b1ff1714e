/*
 * Plays the Sub child effect in place and, once Sub is destroyed, applies attackObjectInfo to the
 * target's BattleUnitCtr before destroying itself. Start waits for the info with no battle-state
 * check and cancels only if gameplay has already ended at that point.
 */
using Model;
using System.Collections;
using UnityEngine;

public class Skill_A_O_222020 : MonoBehaviour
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

        while( goExplo != null ) { yield return null; }

        // The hit lands only if the attacker still exists when the effect finishes.
        if( attackObjectInfo.go_Attacker != null )
        {
            attackObjectInfo.go_Target.GetComponent<BattleUnitCtr>().AttackObjectReceived( attackObjectInfo );
        }

        Destroy( gameObject );
    }
}
