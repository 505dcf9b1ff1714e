/*
 * Single-target skill attack. GetTarget asks the caster's BattleUnitCtr for a random target on the
 * line it chooses. ActiveEffectA builds two damage packages, an eight-shot volley from 80% of base
 * attack and a one-shot blast from 20%. It hands both to one effect object on the attacker and
 * waits for that object to be destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkilId_221098 : I_SkillInfo
{
    public SkilId_221098 ()
    {
    }

    public override List<GameObject> GetTarget (GameObject go)
    {
        BattleUnitCtr bUnitCtr = go.GetComponent<BattleUnitCtr> ();
        if (bUnitCtr == null) {
            Debug.Log ("battleUnitCtr == null");
            return null;
        }
        List<GameObject> tempList = new List<GameObject> ();
        // Null from RandomAttack means no target was found; the method then returns null rather
        // than an empty list.
        GameObject tempAttackTarget = bUnitCtr.RandomAttack (bUnitCtr.LineChoice ());//우선순위 전격
        if (tempAttackTarget == null) {
            Debug.Log ("battleUnitCtr == null");
            return null;
        }
        tempList.Add (tempAttackTarget);
        return tempList;
    }

    public override IEnumerator ActiveEffectA (GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY) {
            yield break;
        }
        if (go_Attacker == null || go_Target_List.Count == 0) {
            yield break;
        }

        GameObject go_Target = go_Target_List [0];
        int skillLevel = aSkillInfo._skillInfo.skill_lv;


        Model.AttackObjectInfo bulletAttackInfo = new Model.AttackObjectInfo ();//추가데미지 8발
        Model.AttackObjectInfo bombAttackInfo = new Model.AttackObjectInfo ();//추가데미지 1발

        // The card's base attack, read before any buff, is split 80/20 between the two packages;
        // level row value1 is a percent multiplier on each share.
        float bulletAtk = aSkillInfo._battleUnitCtr._cardInfo.atk * 0.8f;//버프 적용 전 원기본 공격력 8발
        float bombAtk = aSkillInfo._battleUnitCtr._cardInfo.atk * 0.2f;//버프 적용 전 원기본 공격력 1발

        // With atk 1000, value1 150 and a 0.2 attack buff, the volley gets 800 × 1.5 = 1200, then
        // 1200 + 240 = 1440. The blast gets 200 × 1.5 = 300, then 300 + 60 = 360. The buff is
        // applied to the already scaled value.
        bulletAttackInfo.atk = bulletAtk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);	
        bulletAttackInfo.atk += bulletAttackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;			
        // Pierce comes from the caster's current buff state, while crit and attribute come from
        // its card, so both packages share them.
        bulletAttackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        bulletAttackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        bulletAttackInfo.shot_cnt = 8;
        bulletAttackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        bulletAttackInfo.tfAttackRandPos = Vector3.zero;
        bulletAttackInfo.go_Attacker = go_Attacker;
        bulletAttackInfo.go_Target = go_Target;
        bulletAttackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        bulletAttackInfo.skillInfo = aSkillInfo;

        bombAttackInfo.atk = bombAtk * (aSkillInfo._skillInfo.skillLevelInfo [skillLevel - 1].value1 * 0.01f);	
        bombAttackInfo.atk += bombAttackInfo.atk * aSkillInfo._battleUnitCtr.battleUnitBuff.bufAttackPercentage;				
        bombAttackInfo.defencePierce = aSkillInfo._battleUnitCtr.battleUnitBuff.bufDeffencePierceRatio;
        bombAttackInfo.cri = aSkillInfo._battleUnitCtr._cardInfo.cri;
        bombAttackInfo.shot_cnt = 1;
        bombAttackInfo.attackType = State.ATTACK_TYPE.ATTACK_SKILL;
        bombAttackInfo.tfAttackRandPos = Vector3.zero;
        bombAttackInfo.go_Attacker = go_Attacker;
        bombAttackInfo.go_Target = go_Target;
        bombAttackInfo.attributeType = (State.ATTRIBUTE_TYPE)aSkillInfo._battleUnitCtr._cardInfo.attribute;
        bombAttackInfo.skillInfo = aSkillInfo;

        // Parented to the attacker, not the target; the target travels inside the two attack infos
        // passed to Init.
        GameObject goAttacker = GameObject.Instantiate (PrefabManager.Ins.PF_Skill_A_221098) as GameObject;
        goAttacker.transform.parent = go_Attacker.transform;
        goAttacker.transform.localPosition = Vector3.zero;
        goAttacker.transform.localScale = Vector3.one;

        goAttacker.AddComponent<Skill_A_221098> ().Init (bulletAttackInfo, bombAttackInfo);



        // The loop ends when Unity reports the effect destroyed, so the coroutine lasts as long as
        // the effect object.
        while (goAttacker != null)
            yield return null;
    }	
}
