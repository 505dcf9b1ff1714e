/*
 * Spawns one Skill_A_O_223006 effect on the target of every entry in attackObjectInfoList, then
 * destroys itself. Start polls each frame until the list is assigned, quitting if the battle
 * leaves gameplay. A missing or dead attacker on the first entry cancels all effects. Each effect
 * gets its own AttackObjectInfo and finishes on its own.
 */
using Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_223006 : MonoBehaviour
{
    #region getter & setter
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    #endregion

    IEnumerator Start()
    {
        while( attackObjectInfoList == null )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                Destroy( gameObject );
                yield break;
            }

            yield return null;
        }

        // Only element 0's attacker is examined, so an empty list throws here rather than skipping
        // the skill.
        if( attackObjectInfoList[ 0 ].go_Attacker == null )
        {
            Destroy( gameObject );
            yield break;
        }

        if( attackObjectInfoList[ 0 ].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD )
        {
            Destroy( gameObject );
            yield break;
        }

        List<GameObject> buffList = new List<GameObject>();

        for( int i = 0; i < attackObjectInfoList.Count; i++ )
        {
            AttackObjectInfo aoi = attackObjectInfoList[ i ];

            GameObject go = Instantiate( PrefabManager.Ins.PF_Skill_A_O_223006 ) as GameObject;
            // Zero local position and unit scale put the effect exactly on its target unit, which
            // it then follows.
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale    = Vector3.one;

            go.AddComponent<Skill_A_O_223006>().attackObjectInfo = aoi;
        }

        while( true )
        {
            if( BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY )
            {
                break;
            }

            int cnt = 0;

            for( int i = 0; i < buffList.Count; i++ )
            {
                GameObject go = buffList[ i ];

                if( go == null )
                {
                    cnt++;
                }
            }

            if( cnt == buffList.Count )
            {
                break;
            }

            yield return null;
        }

        Destroy( gameObject );
    }
}
