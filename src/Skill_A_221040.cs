using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Nine blasts on one enemy: one Skill_A_O_221040 a shot (shot_cnt of them, 0.1 s apart)
/// explodes on the target and carries its hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221040 : MonoBehaviour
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
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221040, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221040>().attackObjectInfo = aoi;
        return go;
    }
}
