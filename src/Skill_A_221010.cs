using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Five strikes on one enemy: one Skill_A_O_221010 a shot (shot_cnt of them, 0.1 s apart)
/// lands on the target and carries its hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221010 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfo))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfo))
        {
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfo, true, 0.1f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221010, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221010>().attackObjectInfo = aoi;
        return go;
    }
}
