/*
 * Implements a single-target skill. GetTarget returns a list holding one random enemy.
 * ActiveEffectA builds one AttackObjectInfo from the value1 percentage of the caster's attack,
 * hands it to a Skill_A_221031 component on a spawned prefab, and waits until that object is
 * destroyed. ActiveEffectB works on the same first target and gives it a TARGETTING buff lasting
 * value2, unless the target reports debuff immunity; in that case only an effect and a message are
 * shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;
using State;

public class SkilId_221031 : I_SkillInfo
{
    public SkilId_221031() : base() { }

    //스킬 A 발동시 적진의 대상을 고르는데 사용된다.
    public override List<GameObject> GetTarget(GameObject go)
    {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();

        if (battleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }

        List<GameObject> go_TargetList = new List<GameObject>();
        // If RandomAttack returns null, targeting ends with null rather than an empty list.
        GameObject go_Target = battleUnitCtr.RandomAttack(battleUnitCtr.LineChoice());

        if (go_Target == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }
        else
        {
            go_TargetList.Add(go_Target);
        }


        return go_TargetList;
    }


    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List[0] == null)
            yield break;

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];

        AttackObjectInfo attackInfo = new AttackObjectInfo();

        float atk = aSkillInfo._battleUnitCtr._cardInfo.atk;

        // This uses the same damage rule as the other skill A code: card atk times value1 percent,
        // then raised by bufAttackPercentage. For example, value1 200 on atk 500 gives 1000 before
        // buffs.
        attackInfo.atk = atk * (aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
        attackInfo.atk += attackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;

        attackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        attackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        attackInfo.shot_cnt = 1;

        attackInfo.attackType = ATTACK_TYPE.ATTACK_SKILL;
        attackInfo.tfAttackRandPos = Vector3.zero;
        attackInfo.go_Target = go_Target;
        attackInfo.go_Attacker = go_Attacker;

        attackInfo.skillInfo = aSkillInfo;

        attackInfo.attributeType = (ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;

        // The prefab is parented at the attacker's origin, and the loop below holds the coroutine
        // until this object is destroyed.
        var go = GameObject.Instantiate(PrefabManager.Ins.PF_Skill_A_221031) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        var sa = go.AddComponent<Skill_A_221031>();
        sa.attackObjectInfo = attackInfo;

        while (go != null)
            yield return null;
    }


    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List[0] == null)
            yield break;

        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        GameObject go_Target = go_Target_List[0];
        BattleUnitCtr bc_Target = go_Target.GetComponent<BattleUnitCtr>();

        // An immune target gets no buff. The effect prefab is spawned on it, the coroutine waits
        // for its child named Sub to be destroyed, and only then is the IRON_CURTAIN message shown
        // before the coroutine ends.
        if (bc_Target.NotifyDebuffImunity())
        {
            var bi = GameObject.Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
            var theEffect = bi.transform.FindChild("Sub").gameObject;
            bi.transform.parent = go_Target.transform;
            bi.transform.localScale = Vector3.one;
            bi.transform.localPosition = Vector3.zero;

            //Effect가 삭제될때 까지 대기한다.
            while (theEffect != null)
                yield return null;

            bc_Target.ShowBuffMessage(BUFF_TYPE.IRON_CURTAIN);
            yield break;
        }

        //적의 타대상 버프(타게팅)를 초기화 한다.
        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
        {
            // Before the new buff is given, UnitDeleteTaunt is called on every living unit of the
            // other team and UnitDeleteTargetting on every living unit of the target's own team,
            // the target included. Dead units are left alone.
            GameObject go_Unit = BattleDataManager.Ins.all_Unit_List[i];
            BattleUnitCtr unitBUC = go_Unit.GetComponent<BattleUnitCtr>();

            if (unitBUC.unitTeam != bc_Target.unitTeam && unitBUC.unitLife != UNIT_LIFE.DEAD)
                unitBUC.UnitDeleteTaunt();

            if (unitBUC.unitTeam == bc_Target.unitTeam && unitBUC.unitLife != UNIT_LIFE.DEAD)
                unitBUC.UnitDeleteTargetting();
        }



        BuffAndStaters buff = new BuffAndStaters();
        buff.buffType = BUFF_TYPE.TARGETTING;
        buff.isTargetting = true;
        // buffCount comes from value2 of the current level, indexed one-based as in ActiveEffectA.
        buff.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2;
        buff.originSkill = aSkillInfo._skillInfo;
        bc_Target.GetBuff(buff);

        bc_Target.ShowBuffMessage(BUFF_TYPE.TARGETTING);


    }


}
