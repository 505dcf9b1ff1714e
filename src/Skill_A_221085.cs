using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Strike on every living enemy before the slow: the effect ("Sub") lights on the caster and
/// each target takes its hit; the skill ends 0.3 s later.
/// </summary>
public class Skill_A_221085 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }

    GameObject goEffect;

    void Awake()
    {
        goEffect = transform.FindChild("Sub").gameObject;
        goEffect.SetActive(false);
    }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfoList))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfoList))
        {
            goEffect.SetActive(true);
            yield return StartCoroutine(SkillAnimation.Shots(attackObjectInfoList, 0.3f));
        }
        Destroy(gameObject);
    }
}
