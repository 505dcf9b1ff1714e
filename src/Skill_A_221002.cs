using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Nine-shot burst on one enemy: one Skill_A_O_221002 a shot (shot_cnt of them, 0.05 s
/// apart) flies from the caster and carries its hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221002 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfo, true, 0.05f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221002, transform);
        go.AddComponent<Skill_A_O_221002>().attackObjectInfo = aoi;
        return go;
    }
}
