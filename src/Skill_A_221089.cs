using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Attack-up on every living ally, as 221088: one Skill_A_O_221089 on each ally, 0.1 s apart,
/// carries its BUFF hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221089 : MonoBehaviour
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
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221089, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221089>().attackObjectInfo = aoi;
        return go;
    }
}
