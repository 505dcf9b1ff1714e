using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Five blasts on every living enemy: one Skill_A_O_221075 a shot (shot_cnt a target, 0.05 s
/// apart) lands on its target and carries its hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221075 : MonoBehaviour
{
    public List<AttackObjectInfo> aoiList { get; set; }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(aoiList))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(aoiList))
        {
            yield return StartCoroutine(SkillAnimation.HandOn(aoiList, true, 0.05f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221075, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221075>().attackObjectInfo = aoi;
        return go;
    }
}
