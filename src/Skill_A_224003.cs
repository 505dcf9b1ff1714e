/*
 * Spawns a per-target effect only on targets whose card attribute equals 130302. It waits for the
 * attack-info list from its creator and aborts if the battle leaves GAMEPLAY or the first attacker
 * is gone or dead. It destroys itself when all spawned effects have disappeared or play ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Linq;

public class Skill_A_224003 : MonoBehaviour
{
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start()
    {
        // The list arrives after creation, so this loop waits for it and leaves without doing
        // anything if the battle state changes meanwhile.
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }

            yield return null;
        }

        // Only entry 0's attacker is checked. A null or dead attacker cancels the whole skill.
        if (attackObjectInfoList[0].go_Attacker == null)
        {
            Destroy(gameObject);
            yield break;
        }

        if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }

        List<GameObject> buffList = new List<GameObject>();
        for (int i = 0; i < attackObjectInfoList.Count; i++)
        {
            Model.AttackObjectInfo aoi = attackObjectInfoList[i];

            // The filter compares against 130302. Non-matching targets get no effect, and when
            // none match buffList stays empty.
            if (aoi.go_Target.GetComponent<BattleUnitCtr>()._cardInfo.attribute != 130302)
                continue;


            GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224003) as GameObject;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            go.AddComponent<Skill_A_O_224003>().attackObjectInfo = aoi;
            buffList.Add(go);
        }

        // The loop runs while any spawned effect still exists. An empty buffList ends it right
        // away.
        while (buffList.Count(buff => buff != null) != 0)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            yield return null;
        }

        Destroy(gameObject);
    }
}
