using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Carpet bombing: the effect ("Sub") lights on the caster and every enemy takes its
/// shot_cnt hits, one round every 0.2 s.
/// </summary>
public class Skill_A_221072 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.Shots(attackObjectInfoList, 0.2f));
        }
        Destroy(gameObject);
    }
}
