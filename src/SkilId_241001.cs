/*
 * Fires a joint skill as six projectiles, one at each of the six positions on the opposing side,
 * in random order. GetTarget picks one target through the unit's own line and random-attack
 * helpers. ActiveJointSkillA works out a damage value from the caster team's average attack and
 * the skill level. It then spawns the projectiles 0.2 s apart, each aimed at a live enemy or an
 * empty slot position. It returns only after every projectile object has been destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SkilId_241001 : I_SkillInfo {

    /// <summary>
    /// 1.; 랜덤한열로 스킬 날라감  
    /// </summary>
    public override List<GameObject> GetTarget(GameObject go)
    {
        // Returns null, not an empty list, when the unit has no BattleUnitCtr or when no attack
        // target is found, so callers must check for null.
        BattleUnitCtr BattleUnitCtr = go.GetComponent<BattleUnitCtr>();
        if (BattleUnitCtr == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;
        }

        List<GameObject> GetTarget = new List<GameObject>();
        GameObject atkObject = BattleUnitCtr.RandomAttack(BattleUnitCtr.LineChoice());
        if (atkObject == null)
        {
            Debug.Log("battleUnitCtr == null");
            return null;

        }
        GetTarget.Add(atkObject);

        return GetTarget;
    }
    /// <summary>
    /// 랜덤한 위치에 스킬
    /// </summary>
    public override IEnumerator ActiveJointSkillA(State.UNIT_TEAM teamState, Model.ref_skill skillInfo)
    {
        int skillLevel = skillInfo.skill_lv;

        // Only living units on the caster's team count toward the average, so dead allies do not
        // lower it.
        var unitList = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam == teamState &&
            r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD).ToList();
        float atk = unitList.Select(r => r.GetComponent<BattleUnitCtr>()._cardInfo.atk).Sum() / unitList.Count;

        // rdIdx holds the positions 0 to 5 in a shuffled order, so each of the six projectiles
        // goes to a different position.
        int[] rdIdx = GenerateRandInt();

        List<GameObject> bulletList = new List<GameObject>();

        for (int i = 0; i < 6; i++)
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_241001) as GameObject;
            go.transform.parent = SceneManager.Ins.topPanel.transform;
            go.transform.localPosition = new Vector3(-1100, 500, 0);
            go.transform.localScale = Vector3.one;

            Skill_A_O_241001 sa = go.AddComponent<Skill_A_O_241001>();

            Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
            // skill_lv is 1-based, so level 1 reads entry 0. value1 is a percent, so an average
            // attack of 200 with value1 150 gives 200 × 1.5 = 300 per projectile.
            attackInfo.atk = atk * (skillInfo.skillLevelInfo[skillLevel - 1].value1 * 0.01f);
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.JOINT_ATTACK_SKILL;

            // SingleOrDefault expects at most one living enemy at a given position. When the
            // position is empty or its unit is dead, the projectile is aimed at that slot's
            // background position instead.
            GameObject goEnemy = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam != teamState &&
            r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD && (int)r.GetComponent<BattleUnitCtr>().unitPosition == rdIdx[i]).SingleOrDefault();
            if (goEnemy != null)
            {
                attackInfo.go_Target = goEnemy;
            }
            else
            {
                attackInfo.go_Target = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[rdIdx[i]];
            }

            sa.attackObjectInfo = attackInfo;
            bulletList.Add(go);
            // The projectiles launch one after another, and the pause also follows the sixth one,
            // so spawning takes 1.2 s in all.
            yield return new WaitForSeconds(0.2f);
        }


        // Destroyed Unity objects compare equal to null, so the count is rebuilt every frame until
        // all six entries read as null. That ends the coroutine.
        int bulletCnt = 0;
        while (true)
        {
            foreach (GameObject go in bulletList)
            {
                if (go == null)
                {
                    bulletCnt++;
                }
            }
            if (bulletList.Count == bulletCnt)
            {
                break;
            }
            else
            {
                bulletCnt = 0;
            }
            yield return null;
        } 

    }
    /// <summary>
    /// Starting from 0 to 5, six random pair swaps are made. A swap only reorders entries, so the
    /// result always holds each of the six positions exactly once. When randA equals randB, that
    /// swap changes nothing.
    /// </summary>
    private int[] GenerateRandInt()
    {
        int[] baseList = new int[] { 0, 1, 2, 3, 4, 5 };

        for (int i = 0; i < 6; i++)
        {
            int randA = Random.Range(0, 6);
            int randB = Random.Range(0, 6);

            int temp = baseList[randA];
            baseList[randA] = baseList[randB];
            baseList[randB] = temp;

        }

        return baseList;

    }
}
