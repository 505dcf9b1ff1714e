/*
 * Picks every living unit outside the caster's team, plays one shared effect over them, then
 * lowers their defence and may strip their buffs. GetTarget filters BattleDataManager's unit list.
 * ActiveEffectA wraps each target in an AttackObjectInfo and hands the whole list to a
 * Skill_A_223020 component on a single spawned effect, returning only once that object is
 * destroyed. ActiveEffectB applies the debuff, pauses one second, then rolls a buff removal for
 * each target. Both effect coroutines end at once outside GAMEPLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class SkilId_223020 : I_SkillInfo //화학가스
{
    public override List<GameObject> GetTarget(GameObject go)
    {
        BattleUnitCtr battleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (battleUnitCtr == null)
        {
            Debug.LogError("스킬 화학가스 사용자 BattleUnitCtr이 없습니다.");
        }

        List<GameObject> targetList = new List<GameObject>();

        // Every entry in all_Unit_List must carry a BattleUnitCtr, since team and life state are
        // read from it.
        foreach (GameObject u in BattleDataManager.Ins.all_Unit_List)
        {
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

        for(int i = 0; i < go_Target_List.Count; i++)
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





        //스킬 A준비(캐릭터 붉은기운 파티클)
        GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_223020) as GameObject;
        // Parenting with zero local position and unit scale centres the effect on the caster and
        // moves it with them.
        go.transform.parent = go_Attacker.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        Skill_A_223020 sa = go.AddComponent<Skill_A_223020>();
        sa.attackObjectInfoList = aoiList;



        // A destroyed Unity object compares equal to null, so this loop keeps the coroutine alive,
        // one frame at a time, until the effect is destroyed.
        while (go != null)
        {
            yield return null;
        }
    }




    public override IEnumerator ActiveEffectB(GameObject go_Attacker, List<GameObject> go_Target_List, A_SkillInfo aSkillInfo)
    {
        if (BattleDataManager.Ins.battleState != State.BATTLE_STATE.GAMEPLAY)
            yield break;

        if (go_Attacker == null || go_Target_List.Count == 0)
            yield break;

        // skill_lv indexes skillLevelInfo from 1, so level 1 reads entry 0.
        int skillLevel = aSkillInfo._skillInfo.skill_lv;



        for (int i = 0; i < go_Target_List.Count; i++)
        {
           GameObject go_Target = go_Target_List[i];
           BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();

           // Immune targets skip the debuff and get the cancel effect instead. It runs as a
           // separate coroutine that this loop does not wait for.
           if (buc.NotifyDebuffImunity())
           {
               StartCoroutine(ShowBuffCancelEffect(go_Target));
               continue;
           }

           BuffAndStaters bas = new BuffAndStaters();
           bas.buffType = State.BUFF_TYPE.DEFENCE_DOWN;
           // value2 is a percentage made negative, so value2 = 20 gives -0.2. value1 becomes
           // buffCount.
           bas.deffencePercentage = -(aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value2 * 0.01f);
           bas.buffCount = aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value1;
           bas.originSkill = aSkillInfo._skillInfo;


           buc.ShowBuffMessage(bas.buffType);
           buc.GetBuff(bas);
        }



        yield return new WaitForSeconds(1f);




        for (int i = 0; i < go_Target_List.Count; i++)
        {
            GameObject go_Target = go_Target_List[i];

            // The int overload of Range excludes its upper bound, so randomPoint is 0 to 98. With
            // value3 = 30, the values 0 to 29 pass, which is 30 of 99 outcomes. Each target rolls
            // separately, immune ones included.
            int randomPoint = Random.Range(0, 99);

            if (randomPoint < aSkillInfo._skillInfo.skillLevelInfo[skillLevel - 1].value3)
            {
                BattleUnitCtr buc = go_Target.GetComponent<BattleUnitCtr>();
                buc.ShowBuffMessage(State.BUFF_TYPE.BUFF_CANCELLATION);
                buc.UnitDeleteBuff();
            }
        }
    }


    /// <summary>
    /// Spawns the buff-show prefab on the target and waits until its child named Sub is destroyed.
    /// It then shows the IRON_CURTAIN message on that target.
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
