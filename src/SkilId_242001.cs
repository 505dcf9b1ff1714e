/*
 * Fires a joint skill as six projectiles of a different prefab, launched 0.3 s apart, one at each
 * of the six opposing positions in random order. GetTarget returns a single target chosen through
 * the unit's line choice and random attack, or null when there is none. ActiveJointSkillA averages
 * the attack of the caster team's living units and scales it by the level's percentage. It aims
 * each shot at a live enemy at the drawn position, or at the bare slot. It keeps running until all
 * spawned objects are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SkilId_242001 : I_SkillInfo
{

    /// <summary>
    /// 1.; 랜덤한열로 스킬 날라감  
    /// </summary>
    public override List<GameObject> GetTarget(GameObject go)
    {
        // Both failure paths return null instead of an empty list.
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

        // The average attack is taken over the living members of the caster's team only.
        var unitList = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam == teamState &&
            r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD).ToList();
        float atk = unitList.Select(r => r.GetComponent<BattleUnitCtr>()._cardInfo.atk).Sum() / unitList.Count;

        // The shuffled indices make sure no position is hit twice. Index i of the loop reads the
        // i-th shuffled position.
        int[] rdIdx = GenerateRandInt();

        List<GameObject> attackList = new List<GameObject>();

        for (int i = 0; i < 6; i++)
        {
            GameObject go = Instantiate(PrefabManager.Ins.PF_Skill_A_O_242001) as GameObject;
            go.transform.parent = SceneManager.Ins.topPanel.transform;
            // Every projectile starts from the same fixed local point on the top panel before its
            // attack object takes over its motion.
            go.transform.localPosition = new Vector3(-1100, 500, 0);
            go.transform.localScale = Vector3.one;

            Skill_A_O_242001 sa = go.AddComponent<Skill_A_O_242001>();

            Model.AttackObjectInfo attackInfo = new Model.AttackObjectInfo();
            // value1 is a percent here; skill_lv is 1-based, so level 1 reads entry 0.
            attackInfo.atk = atk * (skillInfo.skillLevelInfo[skillLevel - 1].value1 / 100f );
            attackInfo.shot_cnt = 1;
            attackInfo.attackType = State.ATTACK_TYPE.JOINT_ATTACK_SKILL;

            // At most one living enemy may match the drawn position, as SingleOrDefault requires.
            // With no match, the target becomes that slot's background transform, so the shot
            // still lands somewhere.
            GameObject goEnemy = BattleDataManager.Ins.all_Unit_List.Where(r => r.GetComponent<BattleUnitCtr>().unitTeam != teamState &&
            r.GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD && (int)r.GetComponent<BattleUnitCtr>().unitPosition == rdIdx[i]).SingleOrDefault();
            if (goEnemy != null)
                attackInfo.go_Target = goEnemy;
            else
                attackInfo.go_Target = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[rdIdx[i]];

            sa.attackObjectInfo = attackInfo;
            attackList.Add(go);

            // With six shots, launching takes 6 × 0.3 = 1.8 s before the wait for impacts begins.
            yield return new WaitForSeconds(0.3f);
        }


        // Each frame the destroyed entries are counted again from zero. The loop exits once every
        // entry in attackList reads as null.
        int attackCnt = 0;
        while (true)
        {
            foreach (GameObject attack in attackList)
            {
                if (attack == null)
                {
                    attackCnt++;
                }
            }
            if (attackCnt == attackList.Count)
            {
                break;
            }
            else
            {
                attackCnt = 0;
            }
            yield return null;

        }

    }

    /// <summary>
    /// Performs six random pair swaps on 0 to 5. The result is always a reordering of those six
    /// values, and a swap of an index with itself leaves the array as it was.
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
