using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Missile strike on the enemy formation: one Skill_A_O_221081 drops in where the caller placed
/// this object (it carries no hit), and when it lands after one second every living enemy takes
/// its hit; the skill ends 0.3 s later.
/// </summary>
public class Skill_A_221081 : MonoBehaviour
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
            GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221081, transform);
            go.AddComponent<Skill_A_O_221081>().isReady = true;
            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(SkillAnimation.Shots(attackObjectInfoList, 0.3f));
        }
        Destroy(gameObject);
    }
}
