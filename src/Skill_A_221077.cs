using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Strike on a target and its neighbours: the effect ("Sub") lights on the caster and each
/// target takes its shot_cnt hits, one round every 0.05 s.
/// </summary>
public class Skill_A_221077 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.Shots(attackObjectInfoList, 0.05f));
        }
        Destroy(gameObject);
    }
}
