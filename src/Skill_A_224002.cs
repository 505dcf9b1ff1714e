/*
 * Spawns a per-target effect only on targets whose card attribute equals 130301. It waits for the
 * attack-info list, cancels if the battle leaves GAMEPLAY or the first attacker is missing or
 * dead, and lingers until every spawned effect is destroyed. The battle ending also releases it
 * early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Linq;

public class Skill_A_224002 : MonoBehaviour {
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start()
    {
        // attackObjectInfoList is set by the creator after spawning. It is polled each frame, and
        // the object is dropped if play stops first.
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }

            yield return null;
        }

        // The attacker of entry 0 stands for the whole list, and nothing is spawned if it is null
        // or dead.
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

            // Targets with any other attribute are skipped, so buffList may end up shorter than
            // the info list, or empty.
            if (aoi.go_Target.GetComponent<BattleUnitCtr>()._cardInfo.attribute != 130301)
                continue;
            

            GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224002) as GameObject;
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            go.AddComponent<Skill_A_O_224002>().attackObjectInfo = aoi;
            buffList.Add(go);
        }

        // Count gives the effects not yet destroyed. With an empty buffList this is zero at once,
        // and the object is destroyed on the same frame.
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
