/*
 * Targets every living enemy and plays one shared effect over them, then lowers attack only on
 * enemies whose card attribute equals 130301. GetTarget collects units on other teams that are not
 * DEAD. ActiveEffectA gives a single effect under the attacker a Skill_A_223024 component holding
 * one AttackObjectInfo per target, and returns when the effect is destroyed. ActiveEffectB waits
 * half a second, then debuffs matching enemies, or shows FAIL on the attacker when none match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class SkilId_223024 : I_SkillInfo //아득한 빛
{
    public override List<GameObject> GetTarget(GameObject go)
    {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr == null)
        {
            print("battleUnitCtr == null");
            return null;
        }


        List<GameObject> targetList = new List<GameObject>();

        for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
        {
            GameObject u = BattleDataManager.Ins.all_Unit_List[i];

            BattleUnitCtr thisBuc = u.GetComponent<BattleUnitCtr>();

            if (thisBuc.unitTeam != battleUnitCtr.unitTeam && thisBuc.unitLife != State.UNIT_LIFE.DEAD)
            {
                targetList.Add(u);
            }
        }

        return targetList;
    }


    public override IEnumerator ActiveEffectA(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        List<AttackObjectInfo> aoiList = new List<AttackObjectInfo>();

        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];
            AttackObjectInfo aoi = new AttackObjectInfo();
            aoi.go_Target = go_Target;
            aoi.go_Attacker = go_Attacker;
            aoi.attackType = State.ATTACK_TYPE.BUFF;
            aoi.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
            aoi.heal = 0;
            aoi.shot_cnt = 1;
            aoi.tfAttackRandPos = Vector3.zero;
            aoi.skillInfo = aSkillInfo;
            aoiList.Add(aoi);

        }


        //스킬 A준비
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223024) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_223024 sa = go.AddComponent<Skill_A_223024>();
        sa.attackObjectInfoList = aoiList;




        // A destroyed effect compares equal to null, so this loop yields each frame until the
        // effect no longer exists.
        while (go != null)
        {
            yield return null;
        }
    }


    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        // Unlike ActiveEffectA, an empty target list passes this check. It then produces a zero
        // count and the FAIL message.
        if (go_Attacker == null)
            yield break;

        // Entry skill_lv - 1 is read, so level 3 uses skillLevelInfo[2].
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        // 디버프 부여
        yield return new WaitForSeconds(0.5f);

        // This only chooses between FAIL and the debuff loop, and the loop checks the attribute
        // again. Immune matches count here, so they prevent FAIL.
        int totalTarget = go_Target_List.Count(target => target.GetComponent<BattleUnitCtr>()._cardInfo.attribute == 130301);

        if (totalTarget == 0)
        {
            go_Attacker.GetComponent<BattleUnitCtr>().ShowBuffMessage(State.BUFF_TYPE.FAIL);
        }
        else
        {
            for (int i = 0; i < go_Target_List.Count; i++)
            {
                GameObject go_Target = go_Target_List[i];
                BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
                if (buc._cardInfo.attribute != 130301)
                {
                    continue;
                }

                // An immune match gets the cancel effect in a separate coroutine and keeps its
                // attack unchanged. The loop moves on without waiting.
                if (buc.NotifyDebuffImunity())
                {
                    StartCoroutine(ShowBuffCancelEffect(go_Target));
                    continue;
                }


                BuffAndStaters bas = new BuffAndStaters();
                bas.buffType = State.BUFF_TYPE.ATTACK_DOWN;
                // value2 = 25 becomes attackPercentage -0.25 after the float cast, scaling and
                // negation. value1 gives buffCount.
                bas.attackPercentage = -(float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f;
                bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
                bas.originSkill = aSkillInfo._skillInfo;

                buc.ShowBuffMessage(bas.buffType);
                buc.GetBuff(bas);
            }
        }
    }


    /// <summary>
    /// Attaches the buff-show prefab to the target and waits until its child named Sub is
    /// destroyed. It then shows IRON_CURTAIN on that target.
    /// </summary>
    IEnumerator ShowBuffCancelEffect(GameObject go_Target)
    {
        BattleUnitCtr targetBUC = go_Target.GetComponent<BattleUnitCtr>();

        GameObject go = Instantiate(PrefabManager.Ins.PF_222012_BuffShow) as GameObject;
        GameObject goExplosion = go.transform.FindChild("Sub").gameObject;
        go.transform.parent = go_Target.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        while (goExplosion != null)
        {
            yield return null;
        }
        targetBUC.ShowBuffMessage(State.BUFF_TYPE.IRON_CURTAIN);
    }


}
