/*
 * Runs a skill that hits several targets. Once a caller assigns attackObjectInfoList, Start spawns
 * a Skill_A_O_223015 effect under each target and gives it that target's AttackObjectInfo. It then
 * checks every frame until all spawned effects are gone or the battle leaves GAMEPLAY, and
 * destroys itself. The spawned effects apply the hits, so this object only sets them up and waits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_223015 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }


    IEnumerator Start()
    {
        // Checks each frame until the list is assigned. If the battle leaves GAMEPLAY first, the
        // skill is discarded before anything is spawned.
        while(attackObjectInfoList == null)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }

        // Only element 0's attacker is checked, so the list must hold at least one entry. A
        // destroyed or dead attacker cancels the skill for every target.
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

            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_223015) as GameObject;
            // The effect is parented before localPosition is zeroed, so it sits at the target's
            // origin and moves with the target.
            go.transform.parent = aoi.go_Target.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.AddComponent<Skill_A_O_223015>().attackObjectInfo = aoi;

            goEffectList.Add(go);
        }

        #region 공격 완전 종료 확인
        while (true)
        {
            if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            {
                break;
            }

            // A destroyed GameObject compares equal to null in Unity, so cnt counts finished
            // effects. With 3 effects of which 3 are null, cnt equals the list count and the wait
            // ends.
            int cnt = 0;
            for (int i = 0; i < goEffectList.Count; i++)
            {
                GameObject goEffect = goEffectList[i];
                if(goEffect == null)
                {
                    cnt++;
                }
            }

            if(cnt == goEffectList.Count)
            {
                break;
            }

            yield return null;
        }
        #endregion
        Destroy(gameObject);
    }
}
