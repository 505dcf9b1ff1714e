/*
 * Implements a line attack. GetTarget returns LineChoice() as it is, so every unit in the chosen
 * line is a target. ActiveEffectA gives each of them an AttackObjectInfo with value1 percent of
 * the caster's attack and nine shots. It tells Skill_A_221032 which row and team to use, then
 * waits for the spawned prefab to be destroyed. ActiveEffectB waits a quarter second and may then
 * lower the first target's reload gauge by value3 percent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_221032 : I_SkillInfo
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

    // 스킬의 능력이 발동한다.
    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        BattleUnitCtr attackerBuc = go_Attacker.GetComponent<BattleUnitCtr>();
        // The row is read from the first target alone. Any L1_* position counts as the front row
        // (lineNum 0), and anything else counts as the back row.
        State.UNIT_POSITION targetLine = go_Target_List[0].GetComponent<BattleUnitCtr>().unitPosition;

        int lineNum;

        //1열이면 0 아니면 1
        if (targetLine == State.UNIT_POSITION.L1_1 || targetLine == State.UNIT_POSITION.L1_2 || targetLine == State.UNIT_POSITION.L1_3)
            lineNum = 0;
        else
            lineNum = 1;

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        List<AttackObjectInfo> attackObjectInfoList = new List<AttackObjectInfo>();

        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];
            AttackObjectInfo attackInfo = new AttackObjectInfo();

            float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;
            attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
            attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

            attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
            attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
            // shot_cnt is 9 here, against 1 in the single-hit skills, while atk per entry uses the
            // same formula.
            attackInfo.shot_cnt = 9;

            attackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
            attackInfo.tfAttackRandPos = Vector3.zero;
            attackInfo.go_Target = go_Target;
            attackInfo.go_Attacker = go_Attacker;

            attackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;

            attackInfo.skillInfo = aSkillInfo;
            attackObjectInfoList.Add(attackInfo);
        }

        var go = GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221032) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        // The effect is spawned at 80% scale.
        go.transform.localScale = Vector3.one * 0.8f;

        var sa = go.AddComponent<Skill_A_221032>();
        sa.attackObjectInfoList = attackObjectInfoList;
        sa.team = attackerBuc.unitTeam;
        // lineNumber is one-based: the front row gives 1 and the back row gives 2.
        if (lineNum == 0)
            sa.lineNumber = 1;
        else
            sa.lineNumber = 2;
        // isReady is set only after the list, the team and the line have been filled in.
        sa.isReady = true;

        while (go != null)
            yield return null;
    }

    // 스킬의 능력이 발동한다. (스킬 B)
    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;


        yield return new WaitForSeconds(0.25f);

        int skillLevel = aSkillInfo._skillInfo.skill_lv;
        // Random.Range with ints leaves out the upper bound, so ratio runs from 0 to 99. The
        // effect proceeds when ratio <= value2, so value2 30 succeeds on 31 of 100 rolls.
        int ratio = UnityEngine.Random.Range(0, 100);

        //확률 계산
        if (ratio > aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2)
            yield break;

        GameObject go_Target = go_Target_List[0];
        BattleUnitCtr targetBuc = go_Target.GetComponent<BattleUnitCtr>();
        // value3 becomes a negative fraction: value3 20 gives -0.2. That value goes to
        // ReloadGaugeControll of the first target only.
        float reloadRatio = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3 * -0.01f;

        go_Target.GetComponent<BattleUnitCtr>().battleUnitBottomInfoCtr.ReloadGaugeControll(reloadRatio);

        targetBuc.ShowBuffMessage(State.BUFF_TYPE.GAUGE_DOWN);
    }


}
