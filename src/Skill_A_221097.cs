using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Self buff: the prefab sits on the caster, its effect ("Sub") lights and the caster takes
/// the BUFF hit; the attack-up follows in the skill's effect B.
/// </summary>
public class Skill_A_221097 : MonoBehaviour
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
