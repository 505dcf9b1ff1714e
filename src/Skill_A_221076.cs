using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Nine cuts on one enemy: the prefab sits on the target, its effect ("Sub") lights and the
/// target takes its shot_cnt hits 0.08 s apart.
/// </summary>
public class Skill_A_221076 : MonoBehaviour
{
    public AttackObjectInfo attackObjectInfo { get; set; }

    GameObject goEffect;

    void Awake()
    {
        goEffect = transform.FindChild("Sub").gameObject;
        goEffect.SetActive(false);
    }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfo))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfo))
        {
            goEffect.SetActive(true);
            yield return StartCoroutine(SkillAnimation.Shots(attackObjectInfo, 0.08f));
        }
        Destroy(gameObject);
    }
}
