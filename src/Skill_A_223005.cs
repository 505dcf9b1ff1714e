/*
 * Spawns a Skill_A_O_223005 effect on the target of each entry and waits until all of them have
 * been destroyed before destroying itself. Start first waits for attackObjectInfoList to be
 * assigned, giving up if the battle leaves gameplay. It then cancels if the first entry's attacker
 * is missing or dead. The spawned objects are kept in effectList so the final loop can count them.
 */
using Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_A_223005 : MonoBehaviour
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

        // Entry 0's attacker decides for every entry; an empty list throws here.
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

        List<GameObject> effectList = new List<GameObject>();

        for( int i = 0; i < attackObjectInfoList.Count; i++ )
        {
            AttackObjectInfo aoi = attackObjectInfoList[ i ];

            GameObject go = Instantiate( PrefabManager.Ins.PF_Skill_A_O_223005 ) as GameObject;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale    = Vector3.one;

            go.AddComponent<Skill_A_O_223005>().attackObjectInfo = aoi;
            effectList.Add( go );
        }

        bool isSkillEnd = false;

        // This loop checks no battle state, so it ends only when every spawned effect is
        // destroyed; with two effects it exits on the first frame both read as null.
        while( !isSkillEnd )
        {
            int cnt = 0;

            for( int i = 0; i < effectList.Count; i++ )
            {
                GameObject goEffect = effectList[ i ];

                if( goEffect == null )
                {
                    cnt++;
                }
            }

            if( cnt == effectList.Count )
            {
                isSkillEnd = true;
            }
            else
            {
                cnt = 0;
            }

            yield return null;
        }

        Destroy( gameObject );
    }
}
