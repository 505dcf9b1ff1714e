using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Attack-up on every living ally: one Skill_A_O_221092 on each ally, 0.1 s apart, carries its
/// BUFF hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221092 : MonoBehaviour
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
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221092, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221092>().attackObjectInfo = aoi;
        return go;
    }
}
