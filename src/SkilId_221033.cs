/*
 * Implements a line attack with a bleed. GetTarget returns every unit of LineChoice().
 * ActiveEffectA builds one single-shot AttackObjectInfo per unit from the value1 percentage of the
 * caster's attack, passes the list to Skill_A_221033, and waits until its prefab is destroyed.
 * ActiveEffectB rolls for each target separately and gives BLEEDING to those that pass. It skips
 * raid bosses and shows a cancel effect on units with debuff immunity.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using State;

public class SkilId_221033 : I_SkillInfo
{
    //스킬 A 발동시 적진의 대상을 고르는데 사용된다.
    public override List<GameObject> GetTarget(GameObject go)
    {
        //아군 정면에 있는 적을 타겟으로 한다.
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();

        if (battleUnitCtr == null)
            print("battleUnitCtr == null");

        return battleUnitCtr.LineChoice();
    }

    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;
            

        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        List<AttackObjectInfo> attackObjectInfoList = new List<AttackObjectInfo>();

        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];
            AttackObjectInfo attackInfo = new AttackObjectInfo();

            float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
            // Each entry is card atk × value1 / 100, then raised by bufAttackPercentage taken as a
            // fraction. For example, atk 800 with value1 75 gives 600 before the buff.
            attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
            attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

            attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
            attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
            attackInfo.shot_cnt = 1;

            attackInfo.attackType = ATTACK_TYPE.ATTACK_SKILL;
            attackInfo.tfAttackRandPos = Vector3.zero;
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;

            attackInfo.attributeType = (ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;

            attackInfo.skillInfo = aSkillInfo;
            attackObjectInfoList.Add(attackInfo);
        }

        var go = GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221033) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        var sa = go.AddComponent<Skill_A_221033>();
        sa.attackObjectInfoList = attackObjectInfoList;
        while (go != null)
            yield return null;
    }

    //스킬 B
    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];
            BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

            // Raid bosses are never rolled for; they only show the IMMUNITY message.
            if (buc.unitType == UNIT_TYPE.RAID_BOSS)
            {
                buc.ShowBuffMessage(BUFF_TYPE.IMMUNITY);
                continue;
            }

            // The roll runs from 0 to 99 and passes when it is <= value2, so each target gets its
            // own chance of (value2 + 1) in 100.
            int percentage = UnityEngine.Random.Range(0, 100);

            if (percentage > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2)
                continue;

            if (buc.NotifyDebuffImunity())
            {
                // The cancel effect runs as its own coroutine and is not awaited, so the loop
                // moves straight on to the next target.
                StartCoroutine(ShowBuffCancelEffect(go_Target));
            }
            else
            {
                BuffAndStaters buff = new BuffAndStaters();
                buff.buffType = BUFF_TYPE.BLEEDING;
                // The bleed lasts a fixed 6 counts at any skill level. Its damageOverTime is 1% of
                // the target's card hp, cut to an int: hp 12345 gives 123, and any hp under 100
                // gives 0.
                buff.buffCount = 6f;
                buff.damageOverTime = (int)(buc._cardInfo.hp * 0.01f);
                buff.originSkill = aSkillInfo._skillInfo;

                // The message is shown before GetBuff applies the buff.
                buc.ShowBuffMessage(buff.buffType);
                buc.GetBuff(buff);
            }

        }
    }



    private IEnumerator ShowBuffCancelEffect(GameObject go_Target)
    {
        // Spawns the buff show effect on the target, waits for its Sub child to be destroyed, then
        // shows IRON_CURTAIN. This is the same sequence that ActiveEffectB of SkilId_221031 runs
        // inline.
        BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();
        var bi = GameObject.Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
        var theEffect = bi.transform.FindChild("Sub").gameObject;
        bi.transform.parent = go_Target.transform;
        bi.transform.localScale = Vector3.one;
        bi.transform.localPosition = Vector3.zero;

        //Effect가 삭제될때 까지 대기한다.
        while (theEffect != null)
            yield return null;

        targetBUC.ShowBuffMessage(BUFF_TYPE.IRON_CURTAIN);
    }


}
