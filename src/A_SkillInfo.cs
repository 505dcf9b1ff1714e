using UnityEngine;
using System;
using System.Collections;
using Model;
using State;

/// <summary>
/// A skill in use in a battle. It holds its own copy of the ref_skill (with the cool and cast
/// timers), the unit that owns it, and the skill's definition, the SkilId_ component named after
/// the skill id, which picks the targets and plays the effects. For team P1 it sits on the skill
/// icon; for team P2 on a holder object under the enemy unit.
///
/// stateSkillCast: COOLTIME while the timer runs (paused while the owner is stunned), IDLE when
/// ready (the skill then waits in its team's stack), SKILLCAST while it plays, STUN after SetStun
/// until the owner is free, SLEEP while the owner is dead.
/// </summary>
public class A_SkillInfo : MonoBehaviour
{
	public ref_skill _skillInfo { get; set; }
	public BattleUnitCtr _battleUnitCtr { get; set; }
	public SKILL_STATE stateSkillCast { get; set; }
	public SKILL_STACK_STATE stateStackState { get; set; }

	/// <summary>The icon of a P1 skill; null for enemy skills.</summary>
	public SkillIconBattleCtr skillIconBattleCtr { get; set; }

	/// <summary>The skill's definition (SkilId_xxxxxx).</summary>
	public I_SkillInfo iSkillInfo { get; private set; }

	/// <summary>
	/// Sets the skill up for its owner: a copy of the reference row at the card's skill level and
	/// its cool time (shortened for P1 by a SKILL_COOL_TIME_REDUCE leader skill).
	/// </summary>
	public void Init(BattleUnitCtr owner, ref_skill refSkill, int skillLevel)
	{
		_battleUnitCtr = owner;
		_skillInfo = CopySkill(refSkill);

		int maxLevel = _skillInfo.skillLevelInfo != null ? _skillInfo.skillLevelInfo.Length : 0;
		_skillInfo.skill_lv = Mathf.Clamp(skillLevel, 1, Mathf.Max(1, maxLevel));

		if (_skillInfo.gl_cool_time <= 0f && maxLevel > 0)
		{
			_skillInfo.gl_cool_time = _skillInfo.skillLevelInfo[_skillInfo.skill_lv - 1].coolTime;
		}
		float coolTime = _skillInfo.gl_cool_time;
		if (owner.unitTeam == UNIT_TEAM.P1 && BattleDataManager.Ins.leaderSkillType == LEADER_SKILL_TYPE.SKILL_COOL_TIME_REDUCE
		    && BattleDataManager.Ins.leaderSkillInfo != null)
		{
			coolTime *= 1f - BattleDataManager.Ins.leaderSkillInfo.value1 * 0.01f;
		}
		_skillInfo.maxCoolTime = Mathf.Max(1f, coolTime);
		_skillInfo.curCoolTime = 0f;

		stateSkillCast = SKILL_STATE.COOLTIME;
		stateStackState = SKILL_STACK_STATE.IDLE;

		Type definition = Type.GetType("SkilId_" + _skillInfo.skill_id);
		if (definition == null)
		{
			definition = Type.GetType("SkilID_" + _skillInfo.skill_id);
		}
		if (definition != null && typeof(I_SkillInfo).IsAssignableFrom(definition))
		{
			iSkillInfo = gameObject.AddComponent(definition) as I_SkillInfo;
		}
		else
		{
			Debug.LogWarning("No definition for skill " + _skillInfo.skill_id);
			iSkillInfo = gameObject.AddComponent<I_SkillInfo>();
		}
	}

	private static ref_skill CopySkill(ref_skill refSkill)
	{
		if (refSkill.max_Skill_lv > 0 && refSkill.skillLevelInfo != null && refSkill.skillLevelInfo.Length >= refSkill.max_Skill_lv
		    && Array.TrueForAll(refSkill.skillLevelInfo, r => r != null))
		{
			ref_skill copy = new ref_skill(refSkill);
			copy.maxCoolTime = refSkill.maxCoolTime;
			return copy;
		}
		ref_skill skill = new ref_skill();
		skill.skill_id = refSkill.skill_id;
		skill.skill_type = refSkill.skill_type;
		skill.image_id = refSkill.image_id;
		skill.skill_lv = refSkill.skill_lv;
		skill.max_Skill_lv = refSkill.max_Skill_lv;
		skill.skill_name = refSkill.skill_name;
		skill.explanation = refSkill.explanation;
		skill.skillLevelInfo = refSkill.skillLevelInfo;
		skill.gl_cool_time = refSkill.gl_cool_time;
		return skill;
	}

	private void Update()
	{
		if (_skillInfo == null || _battleUnitCtr == null)
		{
			return;
		}

		if (_battleUnitCtr.unitLife == UNIT_LIFE.DEAD)
		{
			if (stateSkillCast != SKILL_STATE.SLEEP && stateSkillCast != SKILL_STATE.SKILLCAST)
			{
				Sleep();
			}
			return;
		}
		if (stateSkillCast == SKILL_STATE.SLEEP)
		{
			WakeUp();
		}

		if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY || BattleDataManager.Ins.battleTimeState == BATTLE_TIME_STATE.PAUSE)
		{
			return;
		}

		switch (stateSkillCast)
		{
		case SKILL_STATE.STUN:
			if (!_battleUnitCtr.isStun())
			{
				stateSkillCast = SKILL_STATE.COOLTIME;
			}
			break;
		case SKILL_STATE.COOLTIME:
			if (_battleUnitCtr.isStun())
			{
				break;
			}
			_skillInfo.curCoolTime += Time.deltaTime;
			if (_skillInfo.curCoolTime >= _skillInfo.maxCoolTime)
			{
				_skillInfo.curCoolTime = _skillInfo.maxCoolTime;
				stateSkillCast = SKILL_STATE.IDLE;
				Ready();
			}
			break;
		case SKILL_STATE.IDLE:
			if (stateStackState == SKILL_STACK_STATE.IDLE)
			{
				Ready();
			}
			break;
		case SKILL_STATE.SKILLCAST:
			_skillInfo.curSkillCastTime += Time.deltaTime;
			break;
		}
	}

	/// <summary>
	/// The skill is ready: it goes to the end of its team's stack.
	/// </summary>
	private void Ready()
	{
		BattleManager battleManager = BattleDataManager.Ins.battleManager;
		if (battleManager == null || battleManager.battleSkillControl == null)
		{
			return;
		}
		battleManager.battleSkillControl.PushSkillInStack(this);
	}

	/// <summary>
	/// The owner was stunned or silenced by a skill: the skill loses its turn and cools again from
	/// zero once the owner is free.
	/// </summary>
	public void SetStun()
	{
		stateSkillCast = SKILL_STATE.STUN;
		_skillInfo.curCoolTime = 0f;
		BattleManager battleManager = BattleDataManager.Ins.battleManager;
		if (battleManager != null && battleManager.battleSkillControl != null
		    && battleManager.battleSkillControl.reservationSkillInfo == this)
		{
			battleManager.battleSkillControl.DestroyReservationSkill();
		}
	}

	/// <summary>
	/// The cast has ended: back to cooling from zero (or asleep when the owner died meanwhile).
	/// </summary>
	public void EndCast()
	{
		_skillInfo.curCoolTime = 0f;
		_skillInfo.curSkillCastTime = 0f;
		if (_battleUnitCtr.unitLife == UNIT_LIFE.DEAD)
		{
			Sleep();
			return;
		}
		stateSkillCast = SKILL_STATE.COOLTIME;
	}

	private void Sleep()
	{
		stateSkillCast = SKILL_STATE.SLEEP;
		BattleManager battleManager = BattleDataManager.Ins.battleManager;
		if (battleManager != null && battleManager.battleSkillControl != null)
		{
			battleManager.battleSkillControl.RemoveSkillInStack(this);
		}
		stateStackState = SKILL_STACK_STATE.IDLE;
		// A hidden icon (its unit's slot put away) plays no animation.
		if (skillIconBattleCtr != null && skillIconBattleCtr.labelCoolTime != null && gameObject.activeInHierarchy)
		{
			StartCoroutine(skillIconBattleCtr.SleepSkillIconAni());
		}
	}

	private void WakeUp()
	{
		stateSkillCast = SKILL_STATE.COOLTIME;
		_skillInfo.curCoolTime = 0f;
		if (skillIconBattleCtr != null && skillIconBattleCtr.labelCoolTime != null)
		{
			skillIconBattleCtr.InitIconForRebirth(this);
		}
	}

	/// <summary>
	/// A tap on a P1 icon in the stack reserves the skill for the next turn and shows its tooltip.
	/// </summary>
	public void OnClickSkillIcon(GameObject go)
	{
		BattleManager battleManager = BattleDataManager.Ins.battleManager;
		if (battleManager == null)
		{
			return;
		}
		battleManager.ShowToolTip(this);
		if (BattleDataManager.Ins.battleState == BATTLE_STATE.GAMEPLAY && stateStackState == SKILL_STACK_STATE.INSTACK)
		{
			battleManager.battleSkillControl.reservationSkillInfo = this;
		}
	}
}
