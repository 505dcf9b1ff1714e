using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

/// <summary>
/// Demon strike: the caster gives up hpDownRatio of its current HP (never below 1), then one
/// Skill_A_O_221073 a target leaves the caster, 0.1 s apart, and carries its hit; the skill ends
/// when all are gone.
/// </summary>
public class Skill_A_221073 : MonoBehaviour
{
    public List<AttackObjectInfo> attackObjectInfoList { get; set; }
    public float hpDownRatio { get; set; }

    IEnumerator Start()
    {
        while (SkillAnimation.IsWaiting(attackObjectInfoList))
        {
            yield return null;
        }
        if (!SkillAnimation.IsStopped(attackObjectInfoList))
        {
            // As in 221035: curhp 1000 with hpDownRatio 0.3 becomes 700, and the HUD shows 300.
            BattleUnitCtr attackerBuc = attackObjectInfoList[0].go_Attacker.GetComponent<BattleUnitCtr>();
            AttackObjectInfo aoiDot = new AttackObjectInfo();
            aoiDot.displayValue = Mathf.Max(1, (int)(attackerBuc._cardInfo.curhp * hpDownRatio));
            aoiDot.attackType = State.ATTACK_TYPE.NORMAL;
            aoiDot.shot_cnt = 1;
            attackerBuc.ShowDotDamageForHUD(aoiDot);
            attackerBuc._cardInfo.curhp = Mathf.Max(1f, attackerBuc._cardInfo.curhp * (1f - hpDownRatio));

            yield return StartCoroutine(SkillAnimation.HandOn(attackObjectInfoList, false, 0.1f, MakeHit));
        }
        Destroy(gameObject);
    }

    GameObject MakeHit(AttackObjectInfo aoi)
    {
        GameObject go = SkillAnimation.Place(PrefabManager.Ins.PF_Skill_A_O_221073, aoi.go_Target.transform);
        go.AddComponent<Skill_A_O_221073>().attackObjectInfo = aoi;
        return go;
    }
}
