using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using State;

/// <summary>
/// The buffs and debuffs on one unit and the totals the battle reads from them. buffCount is a
/// duration in seconds that runs down while the battle is in GAMEPLAY (0 lasts until removed),
/// except for IRON_CURTAIN and GIANT_SHIELD, whose count is the number of hits or debuffs they
/// stop. Damage and heal over time tick once a second.
/// </summary>
public class BattleUnitBuff : MonoBehaviour
{
	public BattleUnitCtr battleUnitCtr { get; set; }
	public BattleBuffView battleBuffView { get; set; }
	public List<BuffAndStaters> buffList { get; set; }

	/// <summary>Attack change as a fraction (0.2 = +20%), buffs and the raid passive together.</summary>
	public float bufAttackPercentage { get; private set; }
	public float bufDeffencePercentage { get; private set; }
	public float bufSpeedPercentage { get; private set; }
	/// <summary>Share of the target's defence this unit's attacks ignore.</summary>
	public float bufDeffencePierceRatio { get; private set; }
	/// <summary>Share of each hit a mirror wall sends back.</summary>
	public float bufDamageReflection { get; private set; }

	public bool isReloadDisturb { get; private set; }
	public bool isStun { get; private set; }
	public bool isSilence { get; private set; }
	public bool isNeverHeal { get; private set; }
	public bool isTargetting { get; private set; }
	public GameObject tauntUnit { get; private set; }

	private Dictionary<BuffAndStaters, float> tickTime = new Dictionary<BuffAndStaters, float>();

	private void Awake()
	{
		buffList = new List<BuffAndStaters>();
	}

	private void Start()
	{
		// The raid passive counts from the first frame, buffs or none.
		Refresh();
	}

	private void Update()
	{
		if (buffList.Count == 0 || battleUnitCtr == null || battleUnitCtr.unitLife == UNIT_LIFE.DEAD)
		{
			return;
		}
		if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY || BattleDataManager.Ins.battleTimeState == BATTLE_TIME_STATE.PAUSE)
		{
			return;
		}

		float dt = Time.deltaTime;
		bool isChanged = false;
		List<BuffAndStaters> current = new List<BuffAndStaters>(buffList);
		for (int i = 0; i < current.Count; i++)
		{
			BuffAndStaters buff = current[i];
			if (!buffList.Contains(buff))
			{
				continue;
			}

			if (buff.buffType == BUFF_TYPE.DOT_DAMAGE || buff.buffType == BUFF_TYPE.BLEEDING || buff.buffType == BUFF_TYPE.DOT_HEAL)
			{
				float elapsed = (tickTime.ContainsKey(buff) ? tickTime[buff] : 0f) + dt;
				while (elapsed >= 1f && buffList.Contains(buff))
				{
					elapsed -= 1f;
					if (buff.buffType == BUFF_TYPE.DOT_HEAL)
					{
						battleUnitCtr.ReceiveDotHeal(buff);
					}
					else
					{
						battleUnitCtr.ReceiveDotDamage(buff);
					}
					if (battleUnitCtr.unitLife == UNIT_LIFE.DEAD)
					{
						return;
					}
				}
				tickTime[buff] = elapsed;
			}

			if (IsChargeBuff(buff.buffType) || buff.buffCount <= 0f)
			{
				continue;
			}
			buff.buffCount -= dt;
			if (buff.buffCount <= 0f)
			{
				buffList.Remove(buff);
				tickTime.Remove(buff);
				isChanged = true;
			}
		}

		if (isChanged)
		{
			Refresh();
		}
	}

	/// <summary>
	/// Buffs (as opposed to debuffs): the types BattleBuffView shows with the buff message.
	/// </summary>
	public static bool IsBuff(BUFF_TYPE buffType)
	{
		switch (buffType)
		{
		case BUFF_TYPE.ATTACK_UP:
		case BUFF_TYPE.DEFENCE_UP:
		case BUFF_TYPE.BARRIER:
		case BUFF_TYPE.IRON_CURTAIN:
		case BUFF_TYPE.GIANT_SHIELD:
		case BUFF_TYPE.DEBUFF_CANCELLATION:
		case BUFF_TYPE.ATTACK_AND_DEFENCE:
		case BUFF_TYPE.SPEED_UP:
		case BUFF_TYPE.GAUGE_UP:
		case BUFF_TYPE.MIRROR_WALL:
		case BUFF_TYPE.DEFENCE_IGNORE:
		case BUFF_TYPE.DOT_HEAL:
		case BUFF_TYPE.SKILL_COOLTIME_DOWN:
		case BUFF_TYPE.DEFENCE_PIERCE:
		case BUFF_TYPE.IMMUNITY:
			return true;
		default:
			return false;
		}
	}

	private static bool IsChargeBuff(BUFF_TYPE buffType)
	{
		return buffType == BUFF_TYPE.IRON_CURTAIN || buffType == BUFF_TYPE.GIANT_SHIELD;
	}

	/// <summary>
	/// A buff from the same skill and of the same type renews the one already held (the longer
	/// count, the larger share); damage and heal over time add up, as BuffAndStaters asks.
	/// </summary>
	public void AddBuff(BuffAndStaters aBuff)
	{
		// Cool-time changes act on the unit's skills at once.
		if (aBuff.buffType == BUFF_TYPE.SKILL_COOLTIME_UP || aBuff.buffType == BUFF_TYPE.SKILL_COOLTIME_DOWN)
		{
			BattleManager battleManager = BattleDataManager.Ins.battleManager;
			if (battleManager != null && battleManager.battleSkillControl != null)
			{
				battleManager.battleSkillControl.SkillCoolTimeIncrease(battleUnitCtr, -aBuff.skillCoolTimeRatio);
			}
			if (aBuff.buffCount <= 0f)
			{
				return;
			}
		}

		BuffAndStaters held = buffList.FirstOrDefault(r => r.buffType == aBuff.buffType
		                                              && r.originSkill != null && aBuff.originSkill != null
		                                              && r.originSkill.skill_id == aBuff.originSkill.skill_id);
		if (held == null)
		{
			buffList.Add(aBuff);
		}
		else
		{
			held.buffCount = Mathf.Max(held.buffCount, aBuff.buffCount);
			held.damageOverTime += aBuff.damageOverTime;
			held.healOverTime += aBuff.healOverTime;
			held.attackPercentage = Stronger(held.attackPercentage, aBuff.attackPercentage);
			held.deffencePercentage = Stronger(held.deffencePercentage, aBuff.deffencePercentage);
			held.speedPercentage = Stronger(held.speedPercentage, aBuff.speedPercentage);
			held.damageReflection = Mathf.Max(held.damageReflection, aBuff.damageReflection);
			held.deffencePierce = Mathf.Max(held.deffencePierce, aBuff.deffencePierce);
			held.barrier = Mathf.Max(held.barrier, aBuff.barrier);
			held.tauntUnit = aBuff.tauntUnit != null ? aBuff.tauntUnit : held.tauntUnit;
		}
		Refresh();
	}

	private static float Stronger(float a, float b)
	{
		return Mathf.Abs(b) > Mathf.Abs(a) ? b : a;
	}

	public void RemoveBuffs(Predicate<BuffAndStaters> match)
	{
		List<BuffAndStaters> removed = buffList.FindAll(match);
		if (removed.Count == 0)
		{
			return;
		}
		for (int i = 0; i < removed.Count; i++)
		{
			buffList.Remove(removed[i]);
			tickTime.Remove(removed[i]);
		}
		Refresh();
	}

	public void ClearAllBuff()
	{
		buffList.Clear();
		tickTime.Clear();
		Refresh();
	}

	/// <summary>
	/// Uses one iron-curtain charge against a hit; false when the unit has none.
	/// </summary>
	public bool UseIronCurtain()
	{
		BuffAndStaters curtain = buffList.FirstOrDefault(r => IsChargeBuff(r.buffType));
		if (curtain == null)
		{
			return false;
		}
		curtain.buffCount -= 1f;
		if (curtain.buffCount <= 0f)
		{
			buffList.Remove(curtain);
			Refresh();
		}
		return true;
	}

	/// <summary>
	/// True when a debuff is stopped: IMMUNITY holds, or an iron-curtain charge is used up.
	/// </summary>
	public bool UseDebuffImmunity()
	{
		if (buffList.Exists(r => r.buffType == BUFF_TYPE.IMMUNITY))
		{
			return true;
		}
		return UseIronCurtain();
	}

	/// <summary>
	/// Lets barriers soak the damage; returns what is left for the HP. A spent barrier goes.
	/// </summary>
	public float AbsorbByBarrier(float damage)
	{
		List<BuffAndStaters> barriers = buffList.FindAll(r => r.buffType == BUFF_TYPE.BARRIER && r.barrier > 0f);
		if (barriers.Count == 0)
		{
			return damage;
		}
		for (int i = 0; i < barriers.Count && damage > 0f; i++)
		{
			float absorbed = Mathf.Min(barriers[i].barrier, damage);
			barriers[i].barrier -= absorbed;
			damage -= absorbed;
			if (barriers[i].barrier <= 0f)
			{
				buffList.Remove(barriers[i]);
			}
		}
		Refresh();
		return damage;
	}

	/// <summary>
	/// Works the stun and silence flags and the totals out again from buffList, and lets the
	/// unit's stunned skills cool again once the stun is gone.
	/// </summary>
	public void UpdateStunAndSilence()
	{
		Refresh();
		if (isStun)
		{
			return;
		}
		BattleManager battleManager = BattleDataManager.Ins.battleManager;
		if (battleManager == null || battleManager.battleSkillControl == null)
		{
			return;
		}
		List<GameObject> skills = battleUnitCtr.unitTeam == UNIT_TEAM.P1
			? battleManager.battleSkillControl.goActiveSkillInfoListP1
			: battleManager.battleSkillControl.goActiveSkillInfoListP2;
		for (int i = 0; i < skills.Count; i++)
		{
			A_SkillInfo aSkillInfo = skills[i] != null ? skills[i].GetComponent<A_SkillInfo>() : null;
			if (aSkillInfo != null && aSkillInfo._battleUnitCtr == battleUnitCtr && aSkillInfo.stateSkillCast == SKILL_STATE.STUN)
			{
				aSkillInfo.stateSkillCast = SKILL_STATE.COOLTIME;
			}
		}
	}

	/// <summary>
	/// Sums the list into the totals and flags, and sets the unit's speed from them.
	/// </summary>
	private void Refresh()
	{
		float attack = 0f, defence = 0f, speed = 0f, pierce = 0f, reflection = 0f;
		bool stun = false, silence = false, neverHeal = false, disturb = false, targetting = false;
		GameObject taunt = null;

		for (int i = 0; i < buffList.Count; i++)
		{
			BuffAndStaters buff = buffList[i];
			attack += buff.attackPercentage;
			defence += buff.deffencePercentage;
			speed += buff.speedPercentage;
			pierce += buff.deffencePierce;
			reflection += buff.damageReflection;
			// The skills raise the stun flag for freezes, shocks and silences alike.
			if (buff.isStun)
			{
				stun = true;
			}
			if (buff.isTargetting)
			{
				targetting = true;
			}
			if ((buff.isTaunt || buff.buffType == BUFF_TYPE.TAUNT) && buff.tauntUnit != null)
			{
				taunt = buff.tauntUnit;
			}
			switch (buff.buffType)
			{
			case BUFF_TYPE.STUN:
				stun = true;
				break;
			case BUFF_TYPE.SILENCE:
				silence = true;
				break;
			case BUFF_TYPE.NEVER_HEAL:
				neverHeal = true;
				break;
			case BUFF_TYPE.RELOAD_DISTURB:
				disturb = true;
				break;
			case BUFF_TYPE.TARGETTING:
				targetting = true;
				break;
			}
		}

		attack += PassiveAttackPercentage();

		bufAttackPercentage = attack;
		bufDeffencePercentage = defence;
		bufSpeedPercentage = speed;
		bufDeffencePierceRatio = Mathf.Clamp01(pierce);
		bufDamageReflection = reflection;
		isStun = stun;
		isSilence = silence;
		isNeverHeal = neverHeal;
		isReloadDisturb = disturb;
		isTargetting = targetting;
		tauntUnit = taunt;

		if (battleUnitCtr != null && battleUnitCtr.baseSpeed > 0f)
		{
			battleUnitCtr.unitSpeed = Mathf.Max(0f, battleUnitCtr.baseSpeed * (1f + speed));
		}
	}

	/// <summary>
	/// Passives 244001 to 244003 raise attack by value1 percent in raid battles, as the field shows
	/// with its ATTACK_UP message.
	/// </summary>
	private float PassiveAttackPercentage()
	{
		if (BattleDataManager.Ins.battleType != BATTLE_TYPE.RAID || battleUnitCtr == null || battleUnitCtr._cardInfo == null
		    || battleUnitCtr._cardInfo.leader_skill == 0 || InitGameManager.Ins.data_ref_leaderskill == null)
		{
			return 0f;
		}
		ref_leaderskill passive = InitGameManager.Ins.data_ref_leaderskill.FirstOrDefault(
			x => x.skill_id == battleUnitCtr._cardInfo.leader_skill && x.skill_type == 250003);
		if (passive == null || passive.skill_id < 244001 || passive.skill_id > 244003)
		{
			return 0f;
		}
		return passive.value1 * 0.01f;
	}
}
