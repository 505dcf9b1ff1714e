using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Multi-hit attack on the lanes facing the caster: once isReady is set, one Skill_A_O_221041 a
/// shot (shot_cnt a target, 0.05 s apart) lands on its target and carries its hit; the skill ends
/// when all are gone.
/// </summary>
public class Skill_A_221041 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    public GameObject goAttacker { get; set; }
    public bool isReady { get; set; }

    IEnumerator Start()
    {
        while (!isReady && BattleDataManager.Ins.battleState == State.BATTLE_STATE.GAMEPLAY)
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfoList))
        {
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfoList, true, 0.05f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221041, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221041>().attackObjectInfo = aoi;
        return go;
    }
}
