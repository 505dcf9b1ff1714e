/*
 * Targets every living enemy and plays one shared effect over them, then lowers attack only on
 * enemies whose card attribute equals 130303. GetTarget keeps units from other teams that are not
 * DEAD. ActiveEffectA packs one AttackObjectInfo per target into a Skill_A_223023 component on a
 * single effect attached to the attacker, and finishes when that effect is destroyed.
 * ActiveEffectB pauses half a second, then debuffs the matching enemies, or shows FAIL on the
 * attacker if there are none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class SkilId_223023 : I_SkillInfo //반짝반짝 작은 별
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
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223023) as GameObject;
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_223023 sa = go.AddComponent<Skill_A_223023>();
        sa.attackObjectInfoList = aoiList;




        // The spawned effect becomes null once destroyed, so this per-frame loop holds the
        // coroutine until then.
        while (go != null)
        {
            yield return null;
        }
    }


    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        // An empty target list is not rejected here as it is in ActiveEffectA. It gives a count of
        // zero below, and the attacker shows FAIL.
        if (go_Attacker == null)
            yield break;

        // skill_lv is 1-based: level 1 reads skillLevelInfo[0].
        int skillLevel = aSkillInfo._skillInfo.skill_lv;

        // 디버프 부여
        yield return new WaitForSeconds(0.5f);

        // The count only decides between FAIL and the loop. Matching targets that turn out immune
        // still count here, so FAIL is not shown for them.
        int totalTarget = go_Target_List.Count(target => target.GetComponent<BattleUnitCtr>()._cardInfo.attribute == 130303);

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
                if (buc._cardInfo.attribute != 130303)
                {
                    continue;
                }

                // Immune matches receive only the cancel effect, started as its own coroutine that
                // this loop does not wait for.
                if (buc.NotifyDebuffImunity())
                {
                    StartCoroutine(ShowBuffCancelEffect(go_Target));
                    continue;
                }


                BuffAndStaters bas = new BuffAndStaters();
                bas.buffType = State.BUFF_TYPE.ATTACK_DOWN;
                // value2 = 10 gives attackPercentage -0.1 after the float cast, scaling and
                // negation. value1 becomes buffCount.
                bas.attackPercentage = -(float)aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f;
                bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
                bas.originSkill = aSkillInfo._skillInfo;

                buc.ShowBuffMessage(bas.buffType);
                buc.GetBuff(bas);
            }
        }
    }


    /// <summary>
    /// Places the buff-show prefab on the target and polls each frame until its child named Sub is
    /// destroyed. It then shows the IRON_CURTAIN message on that target.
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
