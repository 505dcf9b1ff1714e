using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Volley on every living enemy: one Skill_A_O_221074 a target leaves the caster, 0.1 s apart,
/// and carries its hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221074 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfoList, false, 0.1f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221074, transform);
        go.AddComponent<Skill_A_O_221074>().attackObjectInfo = aoi;
        return go;
    }
}
