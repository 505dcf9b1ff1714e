using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Rocket on one enemy: one Skill_A_O_221004 leaves the caster, flies to the target and
/// carries the hit; the skill ends when it is gone.
/// </summary>
public class Skill_A_221004 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfo, false, 0f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221004, transform);
        go.AddComponent<Skill_A_O_221004>().attackObjectInfo = aoi;
        return go;
    }
}
