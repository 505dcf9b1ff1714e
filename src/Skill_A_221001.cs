using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Three-shot strike on one enemy: the muzzle effect ("Sub") lights on the caster and the
/// target takes its shot_cnt hits 0.15 s apart.
/// </summary>
public class Skill_A_221001 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.Shots(attackObjectInfo, 0.15f));
        }
        Destroy(gameObject);
    }
}
