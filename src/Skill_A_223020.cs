/*
 * Drives a skill that hits several targets. After attackObjectInfoList is assigned and its first
 * attacker is confirmed to exist and be alive, Start places one Skill_A_O_223020 effect on each
 * target and gives it that target's info. It then polls once per frame until every effect has been
 * destroyed or the battle has left GAMEPLAY, and destroys itself. The hits are applied by the
 * effects, not here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_223020 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }


    IEnumerator Start()
    {
        // If the battle state changes before the list arrives, the object removes itself without
        // spawning.
        while (attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }

        // Reads index 0, so the list must be non-empty. One attacker check covers every entry.
        if(attackObjectInfoList[0].go_Attacker == null)
        {
            Destroy(gameObject);
            yield break;
        }

        if(attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>().unitLife == State.UNIT_LIFE.DEAD)
        {
            Destroy(gameObject);
            yield break;
        }
        
        List<GameObject> goEffectList = new List<GameObject>();
        for (int i = 0; i < attackObjectInfoList.Count; i++)
        {
            AttackObjectInfo aoi = attackObjectInfoList[i];

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223020) as GameObject;
            // Parenting to the target first means the zeroed localPosition is the target's own
            // origin.
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.AddComponent<Skill_A_O_223020>().attackObjectInfo = aoi;

            goEffectList.Add(go);
        }

        #region 공격 완전 종료 확인
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            // Destroyed effects read as null in Unity. For example, if 2 of 2 entries are null,
            // cnt is 2 and the loop exits.
            int cnt = 0;
            for (int i = 0; i < goEffectList.Count; i++)
            {
                GameObject goEffect = goEffectList[i];
                if (goEffect == null)
                {
                    cnt++;
                }
            }

            if (cnt == goEffectList.Count)
            {
                break;
            }

            yield return null;
        }
        #endregion
        Destroy(gameObject);
    }
}
