using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Two draining shots on one enemy: one Skill_A_O_221071 a shot (0.2 s apart) hits the target
/// and flies back to heal the caster; the skill ends when both are gone.
/// </summary>
public class Skill_A_221071 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfo, true, 0.2f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221071, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221071>().attackObjectInfo = aoi;
        return go;
    }
}
