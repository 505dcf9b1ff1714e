using UnityEngine;
using System.Collections;
using Model;

/// <summary>
/// Teleport snipe: the prefab sits on the target, its effect ("Sub") lights and the target
/// takes the mark (a BUFF hit); the debuffs follow in the skill's effect B.
/// </summary>
public class Skill_A_221079 : MonoBehaviour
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
