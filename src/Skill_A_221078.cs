using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Barrage on a target and its neighbours: one Skill_A_O_221078 a shot (shot_cnt a target,
/// 0.03 s apart) flies from the caster and carries its hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221078 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfoList, true, 0.03f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221078, transform);
        go.AddComponent<Skill_A_O_221078>().attackObjectInfo = aoi;
        return go;
    }
}
