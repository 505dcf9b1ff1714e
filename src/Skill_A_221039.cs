using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Bombardment of up to three enemies: one Skill_A_O_221039 a shot (shot_cnt a target, 0.1 s
/// apart) explodes on its target and carries its hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221039 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfoList))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfoList))
        {
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfoList, true, 0.1f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221039, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221039>().attackObjectInfo = aoi;
        return go;
    }
}
