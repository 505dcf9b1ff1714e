using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Model;

/// <summary>
/// One row's sweeping strike: it runs from startPos to endPos in 0.5 s while one Skill_A_O_B_221047
/// explodes on each target of the row, 0.1 s apart, and carries its hit; it destroys itself when
/// they are gone. An empty row only ends.
/// </summary>
public class Skill_A_O_A_221047 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    public Vector3 startPos { get; set; }
    public Vector3 endPos { get; set; }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfoList))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfoList))
        {
            transform.position = startPos;
            HOTween.To(transform, 0.5f, new TweenParms().Prop("position", endPos).Ease(EaseType.Linear));
            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfoList, false, 0.1f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_B_221047, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_B_221047>().attackObjectInfo = aoi;
        return go;
    }
}
