using System.Collections.Generic;
using Model;
using State;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The battle rules of BattleUnitCtr and BattleUnitBuff, and one skill played on the frame loop,
    /// on the smallest battle the code allows: two bare units on the engine stand-in.
    /// </summary>
    public class BattleTests
    {
        private BattleUnitCtr attacker;
        private BattleUnitCtr target;

        public BattleTests()
        {
            Engine.Reset();
            InitGameManager.Ins.data_ref_leaderskill = new List<ref_leaderskill>(); // the buff icons read it
            BattleDataManager.Ins.all_Unit_List = new List<GameObject>();
            attacker = Unit(UNIT_TEAM.P1, 1000f, 0f, 5000f, ATTRIBUTE_TYPE.NEUTRAL);
            target = Unit(UNIT_TEAM.P2, 0f, 200f, 5000f, ATTRIBUTE_TYPE.NEUTRAL);
            Engine.Step(1);
            BattleDataManager.Ins.battleState = BATTLE_STATE.GAMEPLAY;
        }

        private static BattleUnitCtr Unit(UNIT_TEAM team, float atk, float def, float hp, ATTRIBUTE_TYPE attribute)
        {
            GameObject go = new GameObject("Unit" + team);
            BattleUnitCtr buc = go.AddComponent<BattleUnitCtr>();
            buc.unitTeam = team;
            buc.unitPosition = UNIT_POSITION.L1_1;
            buc._cardInfo = new player_card { card_id = 110000 + (int)team, atk = atk, def = def, hp = hp, speed = 100f, attribute = (int)attribute };
            BattleDataManager.Ins.all_Unit_List.Add(go);
            return buc;
        }

        private AttackObjectInfo Hit(float cri, ATTRIBUTE_TYPE attribute = ATTRIBUTE_TYPE.NEUTRAL, int shotCount = 1)
        {
            return new AttackObjectInfo
            {
                atk = attacker._cardInfo.atk, cri = cri, shot_cnt = shotCount, attributeType = attribute,
                attackType = ATTACK_TYPE.NORMAL, go_Attacker = attacker.gameObject, go_Target = target.gameObject,
            };
        }

        // atk 1000 on def 200: max(1, floor((1000 x critical x attribute - 200) / shot_cnt)).
        [Theory]
        [InlineData(0f, ATTRIBUTE_TYPE.NEUTRAL, ATTRIBUTE_TYPE.NEUTRAL, 1, 0f, 800f)]   // plain hit
        [InlineData(100f, ATTRIBUTE_TYPE.NEUTRAL, ATTRIBUTE_TYPE.NEUTRAL, 1, 0f, 1300f)] // critical x1.5
        [InlineData(0f, ATTRIBUTE_TYPE.SWORD, ATTRIBUTE_TYPE.GUN, 1, 0f, 1000f)]        // sword beats gun x1.2
        [InlineData(0f, ATTRIBUTE_TYPE.GUN, ATTRIBUTE_TYPE.SWORD, 1, 0f, 600f)]         // gun loses to sword x0.8
        [InlineData(0f, ATTRIBUTE_TYPE.NEUTRAL, ATTRIBUTE_TYPE.NEUTRAL, 3, 0f, 266f)]   // one of three shots
        [InlineData(0f, ATTRIBUTE_TYPE.NEUTRAL, ATTRIBUTE_TYPE.NEUTRAL, 1, 5000f, 1f)]  // defence over atk: 1
        public void AHitTakesTheDamageOfTheRules(float cri, ATTRIBUTE_TYPE attack, ATTRIBUTE_TYPE defence, int shotCount, float def, float expected)
        {
            target._cardInfo.attribute = (int)defence;
            if (def > 0f)
            {
                target._cardInfo.def = def;
            }
            AttackObjectInfo aoi = Hit(cri, attack, shotCount);
            float dealt = 0f;

            target.AttackObjectReceived(aoi, ref dealt);

            Assert.Equal(expected, dealt);
            Assert.Equal(5000f - expected, target._cardInfo.curhp);
            Assert.Equal(cri > 0f, aoi.isCritical);
            Assert.Equal(UNIT_LIFE.ALIVE, target.unitLife);
        }

        [Fact]
        public void AHitThatTakesTheLastHpKillsTheUnit()
        {
            target._cardInfo.curhp = 500f;

            target.AttackObjectReceived(Hit(0f));

            Assert.Equal(UNIT_LIFE.DEAD, target.unitLife);
            Assert.Equal(0f, target._cardInfo.curhp);
            Assert.Equal(attacker._cardInfo.card_id, BattleDataManager.Ins.finishCharacterCardId);
        }

        [Fact]
        public void ADefenceUpBuffLowersTheDamageUntilItRunsOut()
        {
            target.GetBuff(new BuffAndStaters { buffType = BUFF_TYPE.DEFENCE_UP, deffencePercentage = 1f, buffCount = 1f });
            float dealt = 0f;

            target.AttackObjectReceived(Hit(0f), ref dealt);
            Assert.Equal(600f, dealt); // 1000 - 200 x (1 + 1)

            Engine.Step(40); // the one-second buff runs out
            target.AttackObjectReceived(Hit(0f), ref dealt);
            Assert.Equal(800f, dealt);
            Assert.Equal(5000f - 600f - 800f, target._cardInfo.curhp);
        }

        // SkilId_221001: three shots of value1 % of the caster's atk on one enemy, played by
        // CastSkill as BattleSkillControl plays it, through Skill_A_221001 on the placeholder prefab.
        [Fact]
        public void ASkillCastRunsToItsEndAndItsHitsLand()
        {
            A_SkillInfo aSkillInfo = Skill(221001);
            Assert.IsType<SkilId_221001>(aSkillInfo.iSkillInfo);

            attacker.CastSkill(aSkillInfo);
            Assert.Equal(SKILL_STATE.SKILLCAST, aSkillInfo.stateSkillCast);
            Assert.True(Engine.RunUntil(() => aSkillInfo.stateSkillCast != SKILL_STATE.SKILLCAST, 60), "the cast ended");

            // 1500 - 200 over three shots: 433 a shot.
            Assert.Equal(5000f - 3 * 433f, target._cardInfo.curhp);
            Assert.Equal(SKILL_STATE.COOLTIME, aSkillInfo.stateSkillCast);
            Assert.Equal(UNIT_BEHAVIOR_STATE.IDLE, attacker.unitBehaviorState);
        }

        // An attack skill hits with the caster's critical rate (SkilID_221003: 1500 x 1.5 - 200), and
        // its hits are skill attacks (those SkilId_221030 hands its effect).
        [Fact]
        public void SkillHitsTakeTheCastersCriticalRateAndAreSkillAttacks()
        {
            attacker._cardInfo.cri = 100f;
            A_SkillInfo critical = Skill(221003);
            attacker.CastSkill(critical);
            Assert.True(Engine.RunUntil(() => critical.stateSkillCast != SKILL_STATE.SKILLCAST, 120), "the cast ended");
            Assert.Equal(5000f - 2050f, target._cardInfo.curhp);

            attacker.CastSkill(Skill(221030));
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<Skill_A_221030>() != null, 60), "the effect started");
            Assert.All(Object.FindObjectOfType<Skill_A_221030>().attackObjectInfoList, aoi => Assert.Equal(ATTACK_TYPE.ATTACK_SKILL, aoi.attackType));
        }

        // A heal skill chooses no dead ally (SkilId_223009).
        [Fact]
        public void AHealChoosesNoDeadAlly()
        {
            BattleUnitCtr dead = Unit(UNIT_TEAM.P1, 0f, 0f, 5000f, ATTRIBUTE_TYPE.NEUTRAL);
            dead.unitLife = UNIT_LIFE.DEAD;
            List<GameObject> targets = Skill(223009).iSkillInfo.GetTarget(attacker.gameObject);
            Assert.Equal(new[] { attacker.gameObject }, targets);
        }

        // value2 -1: SkilID_221003's gauge cut, a chance of value2 %, never comes (the bare units have no gauge).
        private A_SkillInfo Skill(int skillId)
        {
            ref_skill_level level = new ref_skill_level { skillId = skillId, skillLevel = 1, value1 = 150, value2 = -1, coolTime = 10 };
            ref_skill skill = new ref_skill { skill_id = skillId, max_Skill_lv = 1, skillLevelInfo = new[] { level } };
            A_SkillInfo aSkillInfo = new GameObject("SkillIcon_" + skillId).AddComponent<A_SkillInfo>();
            aSkillInfo.Init(attacker, skill, 1);
            return aSkillInfo;
        }
    }
}
