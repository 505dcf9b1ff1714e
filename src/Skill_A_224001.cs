/*
 * Runs a multi-target effect. It waits for a list of attack infos to be assigned, then spawns one
 * effect object on each target. It destroys itself once every effect object is gone or the battle
 * leaves GAMEPLAY. Whatever creates this component must set attackObjectInfoList. If the battle
 * stops being in play first, the object removes itself without spawning anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_224001 : MonoBehaviour {
    public List<Model.AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start()
    {
        // The list is assigned from outside after creation, so Start polls every frame until it
        // appears.
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }

            yield return null;
        }

        // Only the first entry's attacker is checked. The whole skill is cancelled when that
        // attacker is missing or dead.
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

        List<GameObject> goEffectList = new List<GameObject>();

        for (int i = 0; i < attackObjectInfoList.Count; i++)
        {
            Model.AttackObjectInfo aoi = attackObjectInfoList[i];
            GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224001) as GameObject;
            // Each effect is parented to its target at local zero, so it sits on and moves with
            // that unit. The per-target attack object then handles the hit.
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;

            go.AddComponent<Skill_A_O_224001>().attackObjectInfo = aoi;
            goEffectList.Add(go);
        }

        // A destroyed effect reads as null, so cnt reaches the list size only after every effect
        // has finished.
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            int cnt = 0;
            for (int i = 0; i < goEffectList.Count; i++)
            {
                GameObject goEffect = goEffectList[i];
                if (goEffect == null)
                    cnt++;
            }

            if (cnt == goEffectList.Count)
            {
                break;
            }

            yield return null;
        }

        Destroy(gameObject);
    }
}
