using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Model;
using State;

/// <summary>
/// One unit on the battle field: its card, team, place and life, its buffs, its normal attack
/// (fired each time the reload gauge of BattleUnitBottomInfoCtr fills), its skills and the hits it
/// takes. BattleFieldManager adds it to each unit object and sets the fields; Awake wires the
/// reaction, buff and buff view components of the same object.
///
/// A hit (AttackObjectReceived) is one of shot_cnt deliveries of an AttackObjectInfo:
///   damage = max(1, (atk x critical x attribute - defence) / shot_cnt)
///   critical  = 1.5 when a roll of 0..100 falls under cri (the attacker's card cri, in percent)
///   attribute = 1 + r/100 when the attack's attribute beats the unit's, 1 - r/100 when it loses,
///               r being ref_battle_balance.battle_attribute_ratio; sword beats gun, gun beats
///               cannon, cannon beats sword; neutral neither
///   defence   = card def x (1 + defence buffs), 0 with isDefenceIgnore, else x (1 - defencePierce)
/// An iron curtain charge swallows the whole hit, a barrier soaks it before HP, a mirror wall sends
/// a share of it back to the attacker. A heal adds aoi.heal (x 1.5 on a critical roll) up to max
/// HP unless NEVER_HEAL holds.
/// </summary>
public class BattleUnitCtr : MonoBehaviour
{
	/// <summary>Damage multiplier of a critical hit.</summary>
	private const float CRITICAL_RATIO = 1.5f;

	/// <summary>Time between two shots of one normal attack.</summary>
	private const float SHOT_INTERVAL = 0.1f;

	/// <summary>Longest wait for the shots of one attack to land before the gauge restarts.</summary>
	private const float ATTACK_TIME_OUT = 3.0f;

	/// <summary>
	/// Attribute match-up ratio in percent. No table loads ref_battle_balance, so the battle uses
	/// this row.
	/// </summary>
	private static readonly ref_battle_balance battleBalance = new ref_battle_balance { battle_attribute_ratio = 20 };

	#region Properties

	public player_card _cardInfo { get; set; }
	public UNIT_TEAM unitTeam { get; set; }
	public UNIT_LIFE unitLife { get; set; }
	public UNIT_POSITION unitPosition { get; set; }
	public UNIT_TYPE unitType { get; set; }
	public UNIT_BEHAVIOR_STATE unitBehaviorState { get; set; }

	/// <summary>
	/// Reload speed read by the bottom gauge (600 / unitSpeed seconds a fill). The field sets the
	/// card speed; speed buffs scale it from that base.
	/// </summary>
	public float unitSpeed { get; set; }

	public bool isFriend { get; set; }

	public BattleUnitBottomInfoCtr battleUnitBottomInfoCtr { get; set; }
	public BattleUnitReaction battleUnitReaction { get; set; }
	public BattleUnitBuff battleUnitBuff { get; set; }
	public BattleNpcUnitDeadEffect battleNpcUnitDeadEffect { get; set; }

	/// <summary>Card speed before speed buffs.</summary>
	public float baseSpeed { get; private set; }

	#endregion

	#region Declare

	private bool isPause = false;
	private Coroutine attackCoroutine = null;
	private List<GameObject> shotPool = new List<GameObject>();

	#endregion

	#region Life cycle

	private void Awake()
	{
		unitLife = UNIT_LIFE.ALIVE;
		unitBehaviorState = UNIT_BEHAVIOR_STATE.IDLE;

		battleUnitReaction = GetComponent<BattleUnitReaction>();
		if (battleUnitReaction == null)
		{
			battleUnitReaction = gameObject.AddComponent<BattleUnitReaction>();
		}
		battleUnitReaction._battleUnitCtr = this;

		battleUnitBuff = GetComponent<BattleUnitBuff>();
		if (battleUnitBuff == null)
		{
			battleUnitBuff = gameObject.AddComponent<BattleUnitBuff>();
		}
		battleUnitBuff.battleUnitCtr = this;

		BattleBuffView buffView = GetComponent<BattleBuffView>();
		if (buffView == null)
		{
			buffView = gameObject.AddComponent<BattleBuffView>();
		}
		buffView.battleUnitBuff = battleUnitBuff;
		battleUnitBuff.battleBuffView = buffView;
	}

	private void Start()
	{
		baseSpeed = unitSpeed > 0 ? unitSpeed : (_cardInfo != null ? _cardInfo.speed : 0);
		unitSpeed = baseSpeed;

		if (_cardInfo != null)
		{
			// A raid boss carries the HP the server keeps for it; every other unit starts full.
			if (unitType == UNIT_TYPE.RAID_BOSS && BattleDataManager.Ins.raidBossMaxhp > 0)
			{
				_cardInfo.hp = BattleDataManager.Ins.raidBossMaxhp;
				_cardInfo.curhp = BattleDataManager.Ins.raidBossHp > 0 ? BattleDataManager.Ins.raidBossHp : _cardInfo.hp;
			}
			else
			{
				_cardInfo.curhp = _cardInfo.hp;
			}
		}

		if (battleUnitBottomInfoCtr == null)
		{
			battleUnitBottomInfoCtr = GetComponentInChildren<BattleUnitBottomInfoCtr>();
		}
	}

	#endregion

	#region State

	public void ChangeStateReady()
	{
		isPause = false;
		if (unitLife == UNIT_LIFE.DEAD)
		{
			return;
		}
		unitBehaviorState = UNIT_BEHAVIOR_STATE.IDLE;

		// The reaction tweens return the card to this world position, so it is taken once the
		// entry animation has placed the card.
		GameObject goActionCard = GetActionCard();
		if (goActionCard != null)
		{
			battleUnitReaction.originalPosition = goActionCard.transform.position;
		}

		if (battleUnitBottomInfoCtr != null)
		{
			battleUnitBottomInfoCtr.StartHpGageAni();
		}
	}

	public void ChangeStatePlay()
	{
		isPause = false;
		if (unitLife == UNIT_LIFE.DEAD)
		{
			return;
		}
		if (unitBehaviorState != UNIT_BEHAVIOR_STATE.ATTACK && unitBehaviorState != UNIT_BEHAVIOR_STATE.SKILL && battleUnitBottomInfoCtr != null)
		{
			battleUnitBottomInfoCtr.isReloadGaugeUpdate = true;
		}
	}

	public void ChangeStatePause()
	{
		isPause = true;
		if (battleUnitBottomInfoCtr != null)
		{
			battleUnitBottomInfoCtr.isReloadGaugeUpdate = false;
		}
		StartCoroutine(battleUnitReaction.UnitAnimaitionStop());
	}

	public bool isStun()
	{
		return battleUnitBuff != null && battleUnitBuff.isStun;
	}

	#endregion

	#region Target choice

	/// <summary>
	/// The living enemies this unit may hit. A TARGETTING mark on enemies draws every attack to the
	/// marked ones, a TAUNT on this unit draws it to the taunter; otherwise the front line (L1_*)
	/// while anyone stands in it, then the back line (L2_*).
	/// </summary>
	public List<GameObject> LineChoice()
	{
		List<GameObject> enemies = new List<GameObject>();
		if (BattleDataManager.Ins.all_Unit_List == null)
		{
			return enemies;
		}
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject go = BattleDataManager.Ins.all_Unit_List[i];
			if (go == null)
			{
				continue;
			}
			BattleUnitCtr buc = go.GetComponent<BattleUnitCtr>();
			if (buc != null && buc.unitTeam != unitTeam && buc.unitLife != UNIT_LIFE.DEAD)
			{
				enemies.Add(go);
			}
		}
		if (enemies.Count == 0)
		{
			return enemies;
		}

		List<GameObject> marked = enemies.Where(r => r.GetComponent<BattleUnitCtr>().battleUnitBuff.isTargetting).ToList();
		if (marked.Count > 0)
		{
			return marked;
		}

		GameObject taunter = battleUnitBuff.tauntUnit;
		if (taunter != null && enemies.Contains(taunter))
		{
			return new List<GameObject> { taunter };
		}

		List<GameObject> front = enemies.Where(r => IsFrontLine(r.GetComponent<BattleUnitCtr>().unitPosition)).ToList();
		if (front.Count > 0)
		{
			return front;
		}
		return enemies.Where(r => !IsFrontLine(r.GetComponent<BattleUnitCtr>().unitPosition)).ToList();
	}

	/// <summary>
	/// One living unit of the list at random, or null when the list holds none.
	/// </summary>
	public GameObject RandomAttack(List<GameObject> targetList)
	{
		if (targetList == null)
		{
			return null;
		}
		List<GameObject> alive = targetList.Where(r => r != null && r.GetComponent<BattleUnitCtr>() != null
		                                          && r.GetComponent<BattleUnitCtr>().unitLife != UNIT_LIFE.DEAD).ToList();
		if (alive.Count == 0)
		{
			return null;
		}
		return alive[UnityEngine.Random.Range(0, alive.Count)];
	}

	private static bool IsFrontLine(UNIT_POSITION position)
	{
		return position == UNIT_POSITION.L1_1 || position == UNIT_POSITION.L1_2 || position == UNIT_POSITION.L1_3;
	}

	#endregion

	#region Normal attack

	/// <summary>
	/// Called by the bottom gauge when it fills: starts one normal attack.
	/// </summary>
	public void ReloadFullAndAttackReady()
	{
		if (unitLife == UNIT_LIFE.DEAD)
		{
			return;
		}
		if (attackCoroutine != null)
		{
			StopCoroutine(attackCoroutine);
		}
		attackCoroutine = StartCoroutine(CoNormalAttack());
	}

	private IEnumerator CoNormalAttack()
	{
		// A stunned, paused or casting unit keeps its full gauge and fires when it is free again.
		while (unitLife != UNIT_LIFE.DEAD && BattleDataManager.Ins.battleState == BATTLE_STATE.GAMEPLAY
		       && (isStun() || isPause || BattleDataManager.Ins.battleTimeState == BATTLE_TIME_STATE.PAUSE
		           || unitBehaviorState == UNIT_BEHAVIOR_STATE.SKILL))
		{
			yield return null;
		}
		while (BattleDataManager.Ins.battleState == BATTLE_STATE.SKILLCAST)
		{
			yield return null;
		}

		if (unitLife == UNIT_LIFE.DEAD || BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
		{
			RestartReload();
			attackCoroutine = null;
			yield break;
		}

		GameObject goTarget = RandomAttack(LineChoice());
		if (goTarget == null)
		{
			RestartReload();
			attackCoroutine = null;
			yield break;
		}

		unitBehaviorState = UNIT_BEHAVIOR_STATE.ATTACK;

		switch ((ATTRIBUTE_TYPE)_cardInfo.attribute)
		{
		case ATTRIBUTE_TYPE.GUN:
			StartCoroutine(battleUnitReaction.NormalAttackReaction_TypeRiple());
			break;
		case ATTRIBUTE_TYPE.SWORD:
			StartCoroutine(battleUnitReaction.NormalAttackReactionWithOutFireEffect());
			break;
		default:
			StartCoroutine(battleUnitReaction.NormalAttackReaction());
			break;
		}

		ref_card refCard = InitGameManager.Ins.data_ref_card_list == null ? null
			: InitGameManager.Ins.data_ref_card_list.FirstOrDefault(r => r.card_id == _cardInfo.card_id);
		int weaponId = (refCard != null && refCard.weapon_id != 0) ? refCard.weapon_id : 630001;
		int shotCount = (refCard != null && refCard.weapon_shot_cnt > 0) ? refCard.weapon_shot_cnt : 1;

		float atk = _cardInfo.atk + _cardInfo.atk * battleUnitBuff.bufAttackPercentage;

		List<Component> shots = new List<Component>();
		for (int i = 0; i < shotCount; i++)
		{
			// A salvo stops when its target has fallen.
			if (goTarget == null || goTarget.GetComponent<BattleUnitCtr>().unitLife == UNIT_LIFE.DEAD
			    || BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY || unitLife == UNIT_LIFE.DEAD)
			{
				break;
			}
			AttackObjectInfo aoi = new AttackObjectInfo();
			aoi.atk = atk;
			aoi.cri = _cardInfo.cri;
			aoi.shot_cnt = shotCount;
			aoi.heal = 0;
			aoi.shot_image_id = weaponId;
			aoi.attackType = ATTACK_TYPE.NORMAL;
			aoi.attributeType = (ATTRIBUTE_TYPE)_cardInfo.attribute;
			aoi.defencePierce = battleUnitBuff.bufDeffencePierceRatio;
			aoi.go_Attacker = gameObject;
			aoi.go_Target = goTarget;
			aoi.tfAttackRandPos = new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), UnityEngine.Random.Range(-0.05f, 0.05f), 0f);
			shots.Add(FireShot(aoi));

			yield return new WaitForSeconds(SHOT_INTERVAL);
		}

		// Each shot component removes itself once its hit has landed.
		float waitTime = 0f;
		while (shots.Exists(r => r != null) && waitTime < ATTACK_TIME_OUT && BattleDataManager.Ins.battleState == BATTLE_STATE.GAMEPLAY)
		{
			waitTime += Time.deltaTime;
			yield return null;
		}

		if (unitLife != UNIT_LIFE.DEAD)
		{
			unitBehaviorState = UNIT_BEHAVIOR_STATE.IDLE;
		}
		RestartReload();
		attackCoroutine = null;
	}

	/// <summary>
	/// Sends one shot from a pooled child object: the weapon's own AttackObj component when the game
	/// has one for the weapon id, else BattleUnitAttackObj.
	/// </summary>
	private Component FireShot(AttackObjectInfo aoi)
	{
		string shotName = "Shot_" + aoi.shot_image_id;
		GameObject goShot = shotPool.FirstOrDefault(r => r != null && !r.activeSelf && r.name == shotName);
		if (goShot == null)
		{
			UnityEngine.Object prefab = Resources.Load("Prefabs/Bullet/PF_Bullet_" + aoi.shot_image_id);
			goShot = prefab != null ? Instantiate(prefab) as GameObject : new GameObject();
			goShot.name = shotName;
			shotPool.Add(goShot);
		}
		goShot.transform.parent = transform;
		goShot.transform.localPosition = Vector3.zero;
		goShot.transform.localScale = Vector3.one;
		goShot.SetActive(true);

		Type weaponType = Type.GetType("AttackObj" + aoi.shot_image_id);
		if (weaponType != null && typeof(MonoBehaviour).IsAssignableFrom(weaponType))
		{
			Component shot = goShot.AddComponent(weaponType);
			weaponType.GetProperty("aoi").SetValue(shot, aoi, null);
			return shot;
		}
		BattleUnitAttackObj attackObj = goShot.AddComponent<BattleUnitAttackObj>();
		attackObj.aoi = aoi;
		return attackObj;
	}

	private void RestartReload()
	{
		if (battleUnitBottomInfoCtr == null)
		{
			return;
		}
		battleUnitBottomInfoCtr.curSpeed = 0f;
		battleUnitBottomInfoCtr.reloadTimeRate = 0f;
		battleUnitBottomInfoCtr.isReloadGaugeUpdate = unitLife != UNIT_LIFE.DEAD;
	}

	/// <summary>
	/// End of a close-range skill move: the card is sent back to its place and the coroutine ends
	/// when it is there.
	/// </summary>
	public IEnumerator AttackEndAni()
	{
		yield return StartCoroutine(battleUnitReaction.UnitAnimaitionStop());
		yield return new WaitForSeconds(0.1f);
	}

	#endregion

	#region Skill

	/// <summary>
	/// Plays a skill of this unit: its definition picks the targets, then effect A and effect B run
	/// one after the other. The skill goes back to cooling when they end.
	/// </summary>
	public void CastSkill(A_SkillInfo aSkillInfo)
	{
		if (aSkillInfo == null)
		{
			return;
		}
		aSkillInfo.stateSkillCast = SKILL_STATE.SKILLCAST;
		StartCoroutine(CoCastSkill(aSkillInfo));
	}

	private IEnumerator CoCastSkill(A_SkillInfo aSkillInfo)
	{
		// A normal attack in flight is let finish before the skill starts.
		float waitTime = 0f;
		while (unitBehaviorState == UNIT_BEHAVIOR_STATE.ATTACK && waitTime < ATTACK_TIME_OUT)
		{
			waitTime += Time.deltaTime;
			yield return null;
		}

		if (unitLife != UNIT_LIFE.DEAD && BattleDataManager.Ins.battleState == BATTLE_STATE.GAMEPLAY && aSkillInfo.iSkillInfo != null)
		{
			unitBehaviorState = UNIT_BEHAVIOR_STATE.SKILL;

			List<GameObject> targets = aSkillInfo.iSkillInfo.GetTarget(gameObject);
			if (targets != null && targets.Count > 0)
			{
				aSkillInfo._skillInfo.curSkillCastTime = 0f;
				yield return StartCoroutine(aSkillInfo.iSkillInfo.ActiveEffectA(gameObject, targets, aSkillInfo));
				yield return StartCoroutine(aSkillInfo.iSkillInfo.ActiveEffectB(gameObject, targets, aSkillInfo));
			}
			else
			{
				ShowBuffMessage(BUFF_TYPE.FAIL);
			}

			if (unitLife != UNIT_LIFE.DEAD)
			{
				unitBehaviorState = UNIT_BEHAVIOR_STATE.IDLE;
			}
		}

		aSkillInfo.EndCast();
	}

	#endregion

	#region Hit

	public void AttackObjectReceived(AttackObjectInfo aoi)
	{
		float value = 0f;
		AttackObjectReceived(aoi, ref value);
	}

	/// <summary>
	/// Applies one delivery of a hit or heal; value gets the damage dealt (or HP healed).
	/// </summary>
	public void AttackObjectReceived(AttackObjectInfo aoi, ref float value)
	{
		value = 0f;
		if (aoi == null || _cardInfo == null || unitLife == UNIT_LIFE.DEAD)
		{
			return;
		}

		switch (aoi.attackType)
		{
		case ATTACK_TYPE.HEAL_SKILL:
			value = ReceiveHeal(aoi.heal, aoi.cri);
			break;
		case ATTACK_TYPE.BUFF:
			// A buff carrier only marks the moment the skill's effect lands on the unit; the buff
			// itself comes through GetBuff.
			StartCoroutine(ConvertColor(Color.white));
			break;
		default:
			value = ReceiveDamage(aoi);
			break;
		}
	}

	private float ReceiveDamage(AttackObjectInfo aoi)
	{
		int shotCount = Mathf.Max(1, aoi.shot_cnt);
		float atk = aoi.atk;

		bool isCritical = aoi.cri > 0 && UnityEngine.Random.Range(0f, 100f) < aoi.cri;
		aoi.isCritical = isCritical;
		if (isCritical)
		{
			atk *= CRITICAL_RATIO;
		}

		atk *= AttributeRatio(aoi.attributeType, (ATTRIBUTE_TYPE)_cardInfo.attribute);

		float def = _cardInfo.def * (1f + battleUnitBuff.bufDeffencePercentage);
		if (def < 0f)
		{
			def = 0f;
		}
		if (aoi.isDefenceIgnore)
		{
			def = 0f;
		}
		else
		{
			def *= 1f - Mathf.Clamp01(aoi.defencePierce);
		}

		float damage = Mathf.Floor((atk - def) / shotCount);
		if (damage < 1f)
		{
			damage = 1f;
		}

		// An iron curtain charge takes the whole hit.
		if (battleUnitBuff.UseIronCurtain())
		{
			ShowBuffMessage(BUFF_TYPE.IRON_CURTAIN);
			return 0f;
		}

		float hpDamage = battleUnitBuff.AbsorbByBarrier(damage);

		BattleUnitCtr attackerBuc = aoi.go_Attacker != null ? aoi.go_Attacker.GetComponent<BattleUnitCtr>() : null;
		ApplyDamage(hpDamage, damage, attackerBuc, isCritical);

		if (aoi.attackType == ATTACK_TYPE.NORMAL)
		{
			StartCoroutine(battleUnitReaction.DamageReaction());
		}
		else
		{
			StartCoroutine(battleUnitReaction.DamagedShakeObject());
		}

		// A mirror wall returns its share to a living attacker of the other side.
		float reflection = battleUnitBuff.bufDamageReflection;
		if (reflection > 0f && attackerBuc != null && attackerBuc != this && attackerBuc.unitLife != UNIT_LIFE.DEAD)
		{
			float reflected = Mathf.Floor(damage * reflection);
			if (reflected >= 1f)
			{
				attackerBuc.ApplyDamage(attackerBuc.battleUnitBuff.AbsorbByBarrier(reflected), reflected, this, false);
			}
		}

		return damage;
	}

	/// <summary>
	/// Attribute multiplier of an attack of attribute attack on a unit of attribute defence.
	/// </summary>
	private static float AttributeRatio(ATTRIBUTE_TYPE attack, ATTRIBUTE_TYPE defence)
	{
		if (attack == ATTRIBUTE_TYPE.NEUTRAL || defence == ATTRIBUTE_TYPE.NEUTRAL || attack == defence)
		{
			return 1f;
		}
		float ratio = battleBalance.battle_attribute_ratio * 0.01f;
		if (Beats(attack, defence))
		{
			return 1f + ratio;
		}
		if (Beats(defence, attack))
		{
			return 1f - ratio;
		}
		return 1f;
	}

	private static bool Beats(ATTRIBUTE_TYPE a, ATTRIBUTE_TYPE b)
	{
		return (a == ATTRIBUTE_TYPE.SWORD && b == ATTRIBUTE_TYPE.GUN)
			|| (a == ATTRIBUTE_TYPE.GUN && b == ATTRIBUTE_TYPE.CANNON)
			|| (a == ATTRIBUTE_TYPE.CANNON && b == ATTRIBUTE_TYPE.SWORD);
	}

	/// <summary>
	/// Takes hpDamage off the HP and shows shownDamage over the unit; a raid boss adds it to the
	/// raid's damage count. Death follows at zero HP.
	/// </summary>
	private void ApplyDamage(float hpDamage, float shownDamage, BattleUnitCtr attacker, bool isCritical)
	{
		if (unitLife == UNIT_LIFE.DEAD)
		{
			return;
		}
		_cardInfo.curhp -= hpDamage;

		if (unitType == UNIT_TYPE.RAID_BOSS)
		{
			BattleDataManager.Ins.totalDamage += hpDamage;
			BattleDataManager.Ins.raidBossHp = Mathf.Max(0, (int)_cardInfo.curhp);
		}

		ShowHUD("-" + ((int)shownDamage).ToString("N0"), isCritical ? new Color(1f, 0.85f, 0f) : Color.red, isCritical);

		if (_cardInfo.curhp <= 0f)
		{
			UnitDead(attacker);
		}
	}

	private float ReceiveHeal(float heal, float cri)
	{
		if (battleUnitBuff.isNeverHeal)
		{
			ShowBuffMessage(BUFF_TYPE.NEVER_HEAL);
			return 0f;
		}
		if (cri > 0 && UnityEngine.Random.Range(0f, 100f) < cri)
		{
			heal *= CRITICAL_RATIO;
		}
		heal = Mathf.Floor(Mathf.Min(heal, _cardInfo.hp - _cardInfo.curhp));
		if (heal < 0f)
		{
			heal = 0f;
		}
		_cardInfo.curhp += heal;
		if (unitType == UNIT_TYPE.RAID_BOSS)
		{
			BattleDataManager.Ins.raidBossHp = (int)_cardInfo.curhp;
		}
		ShowHUD("+" + ((int)heal).ToString("N0"), Color.green, false);
		return heal;
	}

	/// <summary>
	/// One tick of a damage-over-time buff; defence and shields do not stop it.
	/// </summary>
	public void ReceiveDotDamage(BuffAndStaters aBuff)
	{
		if (unitLife == UNIT_LIFE.DEAD || aBuff.damageOverTime <= 0)
		{
			return;
		}
		if (aBuff.buffType == BUFF_TYPE.DOT_DAMAGE)
		{
			battleUnitBuff.battleBuffView.DOT_BurnEffectEnable(aBuff);
		}
		else
		{
			StartCoroutine(battleUnitReaction.DotDamageReaction());
		}
		StartCoroutine(battleUnitReaction.DotDamageReactionColor());
		ApplyDamage(aBuff.damageOverTime, aBuff.damageOverTime, null, false);
	}

	/// <summary>
	/// One tick of a heal-over-time buff.
	/// </summary>
	public void ReceiveDotHeal(BuffAndStaters aBuff)
	{
		if (unitLife == UNIT_LIFE.DEAD || aBuff.healOverTime <= 0)
		{
			return;
		}
		battleUnitBuff.battleBuffView.HOTEffectEnable();
		ReceiveHeal(aBuff.healOverTime, 0f);
	}

	/// <summary>
	/// Shows the number of a hit the caller applies itself (aoi.displayValue, else aoi.atk).
	/// </summary>
	public void ShowDotDamageForHUD(AttackObjectInfo aoi)
	{
		if (aoi == null)
		{
			return;
		}
		int shown = aoi.displayValue != 0 ? aoi.displayValue : (int)aoi.atk;
		ShowHUD("-" + shown.ToString("N0"), Color.red, false);
		StartCoroutine(battleUnitReaction.DotDamageReactionColor());
	}

	/// <summary>
	/// A number that rises over the unit and fades out.
	/// </summary>
	private void ShowHUD(string text, Color color, bool isBig)
	{
		GameObject goHud = NGUITools.AddChild(gameObject);
		goHud.name = "HUD";
		goHud.transform.localPosition = new Vector3(UnityEngine.Random.Range(-15f, 15f), 30f, 0f);
		goHud.transform.localScale = Vector3.one * (isBig ? 1.5f : 1f);
		UILabel label = goHud.AddComponent<UILabel>();
		label.text = text;
		label.color = color;
		label.depth = 50;
		HOTween.To(goHud.transform, 0.8f, new TweenParms().Prop("localPosition", Vector3.up * 60f, true).Ease(EaseType.EaseOutQuad));
		HOTween.To(label, 0.8f, new TweenParms().Prop("alpha", 0f).Delay(0.4f));
		Destroy(goHud, 1.2f);
	}

	#endregion

	#region Death and rebirth

	private void UnitDead(BattleUnitCtr attacker)
	{
		_cardInfo.curhp = 0f;
		unitLife = UNIT_LIFE.DEAD;
		unitBehaviorState = UNIT_BEHAVIOR_STATE.IDLE;
		if (attackCoroutine != null)
		{
			StopCoroutine(attackCoroutine);
			attackCoroutine = null;
		}
		if (battleUnitBottomInfoCtr != null)
		{
			battleUnitBottomInfoCtr.isReloadGaugeUpdate = false;
		}
		StartCoroutine(battleUnitReaction.UnitAnimaitionStop());

		battleUnitBuff.ClearAllBuff();

		BattleManager battleManager = BattleDataManager.Ins.battleManager;
		if (battleManager != null && battleManager.battleSkillControl != null)
		{
			battleManager.battleSkillControl.UnitDead(this);
		}

		if (unitTeam == UNIT_TEAM.P2)
		{
			// The last enemy felled by a player card names the card shown between fields.
			if (attacker != null && attacker.unitTeam == UNIT_TEAM.P1 && attacker._cardInfo != null)
			{
				BattleDataManager.Ins.finishCharacterCardId = attacker._cardInfo.card_id;
			}
			if (battleNpcUnitDeadEffect != null)
			{
				battleNpcUnitDeadEffect.PlayerUnitDeadAnimation();
			}
			if (BattleDataManager.Ins.battleType != BATTLE_TYPE.PVP && BattleDataManager.Ins.battleType != BATTLE_TYPE.TUTORIAL_DEMO)
			{
				if (battleManager != null && battleManager.battleCoinAndBoxManager != null)
				{
					battleManager.battleCoinAndBoxManager.CoinGet(_cardInfo.card_level);
				}
				DropRewardBox();
			}
			TweenAlpha.Begin(gameObject, 0.5f, 0f);
		}
		else
		{
			StartCoroutine(ConvertColor(Color.gray));
			TweenAlpha.Begin(gameObject, 0.5f, 0.4f);
		}

		if (battleManager != null && battleManager.battleFieldManager != null)
		{
			battleManager.battleFieldManager.CheckUnitAlive();
		}
	}

	/// <summary>
	/// An enemy picked to carry a reward box ("field_slot" in npcInfoForDropRewardBox) drops it
	/// where it fell.
	/// </summary>
	private void DropRewardBox()
	{
		BattleManager battleManager = BattleDataManager.Ins.battleManager;
		if (battleManager == null || battleManager.battleFieldManager == null)
		{
			return;
		}
		string key = battleManager.battleFieldManager.cur_Field_id + "_" + (int)unitPosition;
		int boxIndex = Array.IndexOf(BattleDataManager.Ins.npcInfoForDropRewardBox, key);
		if (boxIndex < 0)
		{
			return;
		}
		switch (boxIndex)
		{
		case 0: RewardDataManager.Ins.beingBox1 = true; break;
		case 1: RewardDataManager.Ins.beingBox2 = true; break;
		default: RewardDataManager.Ins.beingBox3 = true; break;
		}
		RewardDataManager.Ins.boxOrder++;

		UnityEngine.Object prefab = Resources.Load("Prefabs/Battle/PF_RewardBox");
		GameObject goBox = prefab != null ? Instantiate(prefab) as GameObject : new GameObject();
		goBox.name = "RewardBox" + RewardDataManager.Ins.boxOrder;
		goBox.transform.parent = battleManager.battleBgManager.uiRoot.transform;
		goBox.transform.position = transform.position;
		goBox.transform.localScale = Vector3.one;
		goBox.AddComponent<RewardBoxCtr>();
		if (battleManager.battleCoinAndBoxManager != null)
		{
			battleManager.battleCoinAndBoxManager.getBox++;
		}
	}

	/// <summary>
	/// Field rebirth of a player unit: full HP, no buffs, gauge from zero.
	/// </summary>
	public IEnumerator UnitRebirth()
	{
		Revive(_cardInfo.hp);
		yield return null;
		if (battleUnitBottomInfoCtr != null)
		{
			battleUnitBottomInfoCtr.StartHpGageAni();
		}
	}

	/// <summary>
	/// A skill's rebirth: the unit stands again with 1 HP, and the skill's heal lands on it after.
	/// </summary>
	public void UnitRebirthForSkill()
	{
		if (unitLife != UNIT_LIFE.DEAD)
		{
			return;
		}
		Revive(1f);
	}

	private void Revive(float hp)
	{
		unitLife = UNIT_LIFE.ALIVE;
		unitBehaviorState = UNIT_BEHAVIOR_STATE.IDLE;
		isPause = false;
		_cardInfo.curhp = Mathf.Min(hp, _cardInfo.hp);
		battleUnitBuff.ClearAllBuff();
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = 1f;
		}
		StartCoroutine(ConvertColor(Color.white));
		RestartReload();
	}

	/// <summary>
	/// Fades the unit out at the end of a field; the next entry animation shows it again.
	/// </summary>
	public IEnumerator UnitHide()
	{
		StartCoroutine(battleUnitReaction.UnitAnimaitionStop());
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.5f, 0f);
		while (ta != null && ta.enabled)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Tints every sprite of the unit's card.
	/// </summary>
	public IEnumerator ConvertColor(Color color)
	{
		GameObject goCard = GetActionCard();
		if (goCard != null)
		{
			UISprite[] sprites = goCard.GetComponentsInChildren<UISprite>();
			for (int i = 0; i < sprites.Length; i++)
			{
				sprites[i].color = color;
			}
		}
		yield return null;
	}

	private GameObject GetActionCard()
	{
		if (unitType == UNIT_TYPE.RAID_BOSS)
		{
			RaidBossInfoCtr bossInfo = GetComponent<RaidBossInfoCtr>();
			return bossInfo != null ? bossInfo.goRaidBoss : gameObject;
		}
		Transform card = transform.FindChild("CardMini");
		return card != null ? card.gameObject : gameObject;
	}

	#endregion

	#region Buff

	public void ShowBuffMessage(BUFF_TYPE buffType)
	{
		if (battleUnitBuff != null && battleUnitBuff.battleBuffView != null)
		{
			battleUnitBuff.battleBuffView.ShowBuffMessage(buffType);
		}
	}

	public void GetBuff(BuffAndStaters aBuff)
	{
		if (aBuff == null || unitLife == UNIT_LIFE.DEAD)
		{
			return;
		}
		battleUnitBuff.AddBuff(aBuff);
		battleUnitBuff.battleBuffView.ShowAllBuffIcon();
	}

	/// <summary>
	/// True when the unit blocks the debuff about to land: an IMMUNITY buff, or a charge of its
	/// iron curtain, which is used up.
	/// </summary>
	public bool NotifyDebuffImunity()
	{
		return battleUnitBuff.UseDebuffImmunity();
	}

	public void UnitDeleteDebuff()
	{
		battleUnitBuff.RemoveBuffs(r => !BattleUnitBuff.IsBuff(r.buffType));
	}

	/// <summary>
	/// How many debuffs the unit carries.
	/// </summary>
	public int UnitDeBuffCnt()
	{
		return battleUnitBuff.buffList.Count(r => !BattleUnitBuff.IsBuff(r.buffType));
	}

	public void UnitDeleteBuff()
	{
		battleUnitBuff.RemoveBuffs(r => BattleUnitBuff.IsBuff(r.buffType));
	}

	public void UnitDeleteTaunt()
	{
		battleUnitBuff.RemoveBuffs(r => r.buffType == BUFF_TYPE.TAUNT);
	}

	public void UnitDeleteTargetting()
	{
		battleUnitBuff.RemoveBuffs(r => r.buffType == BUFF_TYPE.TARGETTING);
	}

	/// <summary>
	/// Battle end: buffs and their effects stop.
	/// </summary>
	public void ShutDownBuffEffect()
	{
		battleUnitBuff.ClearAllBuff();
		battleUnitBuff.battleBuffView.AllEffectClearForUnitDead();
	}

	#endregion

	#region Experience

	/// <summary>
	/// User experience for felling this enemy: its card level times its rarity.
	/// </summary>
	public int GetExperienceForUser()
	{
		if (_cardInfo == null || unitLife != UNIT_LIFE.DEAD)
		{
			return 0;
		}
		return _cardInfo.card_level * Mathf.Max(1, _cardInfo.rare_type);
	}

	/// <summary>
	/// After the last field: the card's share of the battle's experience, the sum over every
	/// enemy of the area's fields of level times rarity, goes to cardExp of its slot.
	/// </summary>
	public void LastFieldClearGiveExp()
	{
		if (_cardInfo == null || BattleDataManager.Ins.data_ref_field_list == null)
		{
			return;
		}
		float exp = 0f;
		for (int i = 0; i < BattleDataManager.Ins.data_ref_field_list.Count; i++)
		{
			ref_field field = BattleDataManager.Ins.data_ref_field_list[i];
			for (int j = 0; j < field.field_npc.Length; j++)
			{
				if (field.field_npc[j] == 0)
				{
					continue;
				}
				ref_card npc = InitGameManager.Ins.data_ref_card_list.FirstOrDefault(r => r.card_id == field.field_npc[j]);
				exp += field.field_npc_level[j] * Mathf.Max(1, npc != null ? npc.rare_type : 1);
			}
		}
		BattleDataManager.Ins.cardExp[(int)unitPosition] = exp;
	}

	/// <summary>
	/// Adds the slot's cardExp to the card; true when that lifts the card a level or more (a level
	/// takes 100 experience per card level).
	/// </summary>
	public bool GetExpAndIsLevelup()
	{
		if (_cardInfo == null)
		{
			return false;
		}
		int slot = (int)unitPosition;
		_cardInfo.cur_exp += (int)BattleDataManager.Ins.cardExp[slot];
		BattleDataManager.Ins.cardExp[slot] = 0f;

		bool isLevelUp = false;
		while (_cardInfo.cur_exp >= _cardInfo.card_level * 100)
		{
			_cardInfo.cur_exp -= _cardInfo.card_level * 100;
			_cardInfo.card_level++;
			isLevelUp = true;
		}
		if (isLevelUp)
		{
			CardDataManager.Ins.CalCulateCardStat(_cardInfo);
			if (battleUnitBottomInfoCtr != null)
			{
				battleUnitBottomInfoCtr.UpdateBottomInfo(_cardInfo);
			}
		}
		return isLevelUp;
	}

	#endregion
}
