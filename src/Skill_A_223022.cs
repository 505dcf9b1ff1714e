/*
 * Spawns a Skill_A_O_223022 buff effect only on targets whose card attribute equals 130302 and
 * skips the rest. This happens after the usual wait for input and the attacker checks. It then
 * waits until none of the spawned effects remain or the battle leaves GAMEPLAY, and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using System.Linq;

public class Skill_A_223022 : MonoBehaviour {

    public List<AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start()
    {
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }

        // The list must be non-empty. A destroyed or dead first attacker cancels the skill for all
        // entries.
        if(attackObjectInfoList[0].go_Attacker == null)
        {
            Destroy(gameObject);
            yield break;
        }

        if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }

        //버프시퀀스
        List<GameObject> buffList = new List<GameObject>();
        for(int i = 0; i < attackObjectInfoList.Count; i++)
        {
            AttackObjectInfo aoi = attackObjectInfoList[i];
            // Targets with any other attribute get no effect at all. The spawned component checks
            // the same value again before it applies anything.
            if (aoi.go_Target.GetComponent<BattleUnitCtr>()._cardInfo.attribute != 130302)
            {
                continue;
            }

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223022) as GameObject;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.AddComponent<Skill_A_O_223022>().attackObjectInfo = aoi;

            buffList.Add(go);
        }

        #region 공격 완전 종료 확인
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            // Counts effects that still exist. If no target matched, buffList is empty, the count
            // is 0 and the loop ends on its first pass.
            if (buffList.Count(buff => buff != null) == 0)
            {
                break;
            }

            yield return null;
        }
        #endregion
        Destroy(gameObject);
    }
}
