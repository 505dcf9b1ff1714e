using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Gunship volley from above the formation: the player's or the enemy's gunship ("Player" or
/// "Enemy", by isUsePlayer) shows, and one Skill_A_O_221084 a shot (shot_cnt a target, 0.05 s
/// apart) flies from it and carries its hit; the skill ends when all are gone.
/// </summary>
public class Skill_A_221084 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    public bool isUsePlayer { get; set; }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfoList))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfoList))
        {
            transform.FindChild(isUsePlayer ? "Player" : "Enemy").gameObject.SetActive(true);
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfoList, true, 0.05f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221084, transform);
        go.AddComponent<Skill_A_O_221084>().attackObjectInfo = aoi;
        return go;
    }
}
