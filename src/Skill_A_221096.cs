using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Single shot before the bleeding: the muzzle effect ("Sub") lights on the caster and the
/// target takes its hit; the skill ends 0.3 s later.
/// </summary>
public class Skill_A_221096 : MonoBehaviour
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
            yield return StartCoroutine(SkillAnimation.Shots(attackObjectInfo, 0.3f));
        }
        Destroy(gameObject);
    }
}
