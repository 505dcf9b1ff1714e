/*
 * Applies a skill to several targets at once. After attackObjectInfoList is assigned and the
 * attacker is alive, it spawns one Skill_A_O_224009 per entry with no delay between them, each
 * handed its own AttackObjectInfo. It then waits until all spawned objects are destroyed or the
 * battle leaves GAMEPLAY, and destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_224009 : MonoBehaviour
{
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start()
    {
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(this.gameObject);
                yield break;
            }

            yield return null;
        }

        // Only the first entry's attacker is checked for the whole list, so the list needs at
        // least one entry when it is assigned.
        if (attackObjectInfoList[0].go_Attacker == null)
        {
            Destroy(this.gameObject);
            yield break;
        }

        if (attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(this.gameObject);
            yield break;
        }

        List<GameObject> buffList = new List<GameObject>();
        for (int i = 0; i < attackObjectInfoList.Count; i++)
        {
            Model.AttackObjectInfo attackObjectInfo = attackObjectInfoList[i];
            GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224009) as GameObject;
            // Parenting to the target only places the object at first; each spawned object moves
            // itself under the UI root in its own Start.
            go.transform.parent = attackObjectInfo.go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            go.AddComponent<Skill_A_O_224009>().attackObjectInfo = attackObjectInfo;
            buffList.Add(go);
        }

        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
                break;

            // Destroyed objects equal null, so when cnt reaches buffList.Count every spawned
            // object has finished and the loop exits.
            int cnt = 0;
            for (int i = 0; i < buffList.Count; i++)
            {
                GameObject buff = buffList[i];
                if (buff == null)
                    cnt++;
            }

            if (cnt == buffList.Count)
                break;

            yield return null;
        }

        Destroy(this.gameObject);
        yield break;
    }
}
