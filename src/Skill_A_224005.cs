/*
 * Waits for a single attack info, spawns one effect on its target and hands that info on, then
 * destroys itself once the effect object is gone.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Skill_A_224005 : MonoBehaviour
{
    public Model.AttackObjectInfo attackObjectInfo { get; set; }
    IEnumerator Start()
    {
        while (attackObjectInfo == null)
            yield return null;

        GameObject go = Instantiate(RaidBossSkillPrefabManager.Ins.PF_Skill_A_O_224005) as GameObject;
        go.transform.parent = attackObjectInfo.go_Target.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        go.AddComponent<Skill_A_O_224005>().attackObjectInfo =  attackObjectInfo;

        // A destroyed effect compares equal to null. There is no battle-state exit, so this waits
        // only on the effect.
        while (go != null)
        {

            yield return null;
        }

        Destroy(gameObject);
    }
}
