using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Shield and attack-up on the caster: one Skill_A_O_221099 plays on the caster (it carries no
/// hit) and the caster takes the BUFF hit; the buffs follow in the skill's effect B. The skill
/// ends 0.3 s later.
/// </summary>
public class Skill_A_221099 : MonoBehaviour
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
            GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221099, attackObjectInfo.go_Target.transform);
            go.AddComponent<Skill_A_O_221099>().attackObjectInfo = attackObjectInfo;
            yield return StartCoroutine(SkillAnimation.Shots(attackObjectInfo, 0.3f));
        }
        Destroy(gameObject);
    }
}
