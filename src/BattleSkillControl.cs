using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Model;
using State;

/// <summary>
/// The skills of a battle. Each active skill of a unit becomes an A_SkillInfo: for team P1 on an
/// icon in the SkillControl panel (bottom right), for team P2 on a holder under the enemy with a
/// cool-time label. A skill whose cool time has run out waits in its team's stack
/// (goStackSkillListP1/P2, in the order they became ready). BattleAttackOrder casts the P1 stack:
/// the first castable skill when auto battle is on, or the skill the player reserved by tapping
/// its icon; this component casts the P2 stack itself, raid boss skills after their warning.
/// With skill cut-ins on, the battle waits in SKILLCAST while the banner plays.
/// </summary>
public class BattleSkillControl : MonoBehaviour
{
	private const int MAX_STACK = 12;
	private const float SLOT_SPACING = 95f;
	private const float STACK_MOVE_TIME = 0.15f;

	public List<GameObject> goActiveSkillInfoListP1 { get; set; }
	public List<GameObject> goActiveSkillInfoListP2 { get; set; }
	public GameObject[] goStackSkillListP1 { get; set; }
	public GameObject[] goStackSkillListP2 { get; set; }

	/// <summary>The P1 skill the player tapped, cast on the next turn.</summary>
	public A_SkillInfo reservationSkillInfo { get; set; }

	public RaidBossSkillActiveEffect raidBossSkillActiveEffect { get; set; }
	public GameObject goRaidBossSkillProgressbar { get; set; }

	private Transform skillControlRoot;
	private GameObject goFriendPortrait;
	private UISlider raidBossProgress;
	private List<GameObject> enemyCoolTimeLabels = new List<GameObject>();
	private bool isP2Casting = false;

	private void Awake()
	{
		goActiveSkillInfoListP1 = new List<GameObject>();
		goActiveSkillInfoListP2 = new List<GameObject>();
		goStackSkillListP1 = new GameObject[MAX_STACK];
		goStackSkillListP2 = new GameObject[MAX_STACK];

		Transform uiRoot = transform.parent != null ? transform.parent.FindChild("UIRoot") : null;
		if (uiRoot == null)
		{
			uiRoot = GameObject.Find("UIRoot").transform;
		}

		skillControlRoot = FindOrCreate(FindOrCreate(uiRoot, "AnchorBottomRight"), "SkillControl");
		goFriendPortrait = FindOrCreate(skillControlRoot, "FriendPortrait").gameObject;
		goFriendPortrait.SetActive(false);

		Transform anchorCenter = FindOrCreate(uiRoot, "AnchorCenter");
		Transform effect = anchorCenter.FindChild("RaidBossSkillActiveEffect");
		GameObject goEffect;
		if (effect != null)
		{
			goEffect = effect.gameObject;
		}
		else
		{
			Object prefab = Resources.Load("Prefabs/Battle/PF_RaidBossSkillActiveEffect");
			goEffect = prefab != null ? Instantiate(prefab) as GameObject : new GameObject();
			goEffect.name = "RaidBossSkillActiveEffect";
			goEffect.transform.parent = anchorCenter;
			goEffect.transform.localPosition = Vector3.zero;
			goEffect.transform.localScale = Vector3.one;
		}
		raidBossSkillActiveEffect = goEffect.GetComponent<RaidBossSkillActiveEffect>();
		if (raidBossSkillActiveEffect == null)
		{
			raidBossSkillActiveEffect = goEffect.AddComponent<RaidBossSkillActiveEffect>();
		}

		goRaidBossSkillProgressbar = FindOrCreate(FindOrCreate(uiRoot, "AnchorTop"), "RaidBossSkillProgressbar").gameObject;
		raidBossProgress = goRaidBossSkillProgressbar.GetComponent<UISlider>();
		if (raidBossProgress == null)
		{
			raidBossProgress = goRaidBossSkillProgressbar.AddComponent<UISlider>();
		}
		goRaidBossSkillProgressbar.SetActive(false);
	}

	private static Transform FindOrCreate(Transform parent, string name)
	{
		Transform child = parent.FindChild(name);
		if (child == null)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			child = go.transform;
		}
		return child;
	}

	private void Update()
	{
		if (BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY || BattleDataManager.Ins.battleTimeState == BATTLE_TIME_STATE.PAUSE)
		{
			return;
		}

		if (!isP2Casting)
		{
			A_SkillInfo next = StackSkills(goStackSkillListP2).FirstOrDefault(CanCast);
			if (next != null)
			{
				StartCoroutine(CoCastP2(next));
			}
		}

		if (goRaidBossSkillProgressbar.activeSelf)
		{
			// The bar shows how close the boss's next skill is.
			float progress = 0f;
			for (int i = 0; i < goActiveSkillInfoListP2.Count; i++)
			{
				A_SkillInfo aSkillInfo = SkillOf(goActiveSkillInfoListP2[i]);
				if (aSkillInfo != null && aSkillInfo._battleUnitCtr.unitType == UNIT_TYPE.RAID_BOSS)
				{
					progress = Mathf.Max(progress, aSkillInfo._skillInfo.curCoolTime / aSkillInfo._skillInfo.maxCoolTime);
				}
			}
			raidBossProgress.value = progress;
		}
	}

	#region Skill objects

	private static A_SkillInfo SkillOf(GameObject go)
	{
		return go != null ? go.GetComponent<A_SkillInfo>() : null;
	}

	private static IEnumerable<A_SkillInfo> StackSkills(GameObject[] stack)
	{
		return stack.Where(r => r != null).Select(r => r.GetComponent<A_SkillInfo>()).Where(r => r != null);
	}

	/// <summary>
	/// The active skills (skill1 and skill2) of a card, as reference rows with the card's levels.
	/// </summary>
	private static List<KeyValuePair<ref_skill, int>> ActiveSkillsOf(player_card card)
	{
		List<KeyValuePair<ref_skill, int>> skills = new List<KeyValuePair<ref_skill, int>>();
		if (card == null || InitGameManager.Ins.data_ref_skill == null)
		{
			return skills;
		}
		int[,] ids = { { card.skill1_id, card.skill1_level }, { card.skill2_id, card.skill2_level } };
		for (int i = 0; i < 2; i++)
		{
			if (ids[i, 0] == 0)
			{
				continue;
			}
			int skillId = ids[i, 0];
			ref_skill refSkill = InitGameManager.Ins.data_ref_skill.FirstOrDefault(r => r.skill_id == skillId);
			if (refSkill == null || refSkill.skill_type == (int)SKILL_TYPE.PASSIVE || refSkill.skill_type == (int)SKILL_TYPE.UNITE)
			{
				continue;
			}
			skills.Add(new KeyValuePair<ref_skill, int>(refSkill, ids[i, 1]));
		}
		return skills;
	}

	private static bool HasSkills(List<GameObject> list, BattleUnitCtr buc)
	{
		return list.Exists(r => SkillOf(r) != null && SkillOf(r)._battleUnitCtr == buc);
	}

	/// <summary>
	/// Builds an icon in the SkillControl panel for each active skill of the living P1 units that
	/// have none yet.
	/// </summary>
	public void UpdateActiveSkillControlP1()
	{
		goActiveSkillInfoListP1.RemoveAll(r => r == null);
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject goUnit = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buc = goUnit != null ? goUnit.GetComponent<BattleUnitCtr>() : null;
			if (buc == null || buc.unitTeam != UNIT_TEAM.P1 || HasSkills(goActiveSkillInfoListP1, buc))
			{
				continue;
			}
			if (buc.isFriend)
			{
				goFriendPortrait.SetActive(true);
			}
			foreach (KeyValuePair<ref_skill, int> skill in ActiveSkillsOf(buc._cardInfo))
			{
				GameObject goHolder = NGUITools.AddChild(skillControlRoot.gameObject);
				goHolder.name = "SkillSlot_" + goActiveSkillInfoListP1.Count;
				GameObject goIcon = NGUITools.AddChild(goHolder, PrefabManager.Ins.PF_SkillIcon);
				goIcon.name = "SkillIcon_" + skill.Key.skill_id;

				A_SkillInfo aSkillInfo = goIcon.AddComponent<A_SkillInfo>();
				aSkillInfo.Init(buc, skill.Key, skill.Value);

				SkillIconViewCtr viewCtr = goIcon.GetComponent<SkillIconViewCtr>();
				if (viewCtr == null)
				{
					viewCtr = goIcon.AddComponent<SkillIconViewCtr>();
				}
				viewCtr._aSkillInfo = aSkillInfo;
				viewCtr._skillInfo = aSkillInfo._skillInfo;

				SkillIconBattleCtr iconCtr = goIcon.GetComponent<SkillIconBattleCtr>();
				if (iconCtr == null)
				{
					iconCtr = goIcon.AddComponent<SkillIconBattleCtr>();
				}
				Transform labelCoolTime = goIcon.transform.FindChild("LabelCoolTime");
				if (labelCoolTime == null)
				{
					GameObject goLabel = NGUITools.AddChild(goIcon);
					goLabel.name = "LabelCoolTime";
					goLabel.AddComponent<UILabel>();
					labelCoolTime = goLabel.transform;
				}
				iconCtr.labelCoolTime = labelCoolTime.GetComponent<UILabel>();
				aSkillInfo.skillIconBattleCtr = iconCtr;

				UIEventListener.Get(goIcon).onClick = aSkillInfo.OnClickSkillIcon;
				goActiveSkillInfoListP1.Add(goIcon);
			}
		}
		LayoutP1();
	}

	/// <summary>
	/// Gives each enemy unit without skills its skills and a cool-time label over its card.
	/// </summary>
	public void UpdateSkillControlP2()
	{
		goActiveSkillInfoListP2.RemoveAll(r => r == null);
		enemyCoolTimeLabels.RemoveAll(r => r == null);
		for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject goUnit = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buc = goUnit != null ? goUnit.GetComponent<BattleUnitCtr>() : null;
			if (buc == null || buc.unitTeam != UNIT_TEAM.P2 || buc.unitLife == UNIT_LIFE.DEAD || HasSkills(goActiveSkillInfoListP2, buc))
			{
				continue;
			}
			int index = 0;
			foreach (KeyValuePair<ref_skill, int> skill in ActiveSkillsOf(buc._cardInfo))
			{
				GameObject goHolder = new GameObject("Skill_" + skill.Key.skill_id);
				goHolder.transform.parent = goUnit.transform;
				goHolder.transform.localPosition = Vector3.zero;
				goHolder.transform.localScale = Vector3.one;
				A_SkillInfo aSkillInfo = goHolder.AddComponent<A_SkillInfo>();
				aSkillInfo.Init(buc, skill.Key, skill.Value);
				goActiveSkillInfoListP2.Add(goHolder);

				GameObject goLabel = NGUITools.AddChild(goUnit);
				goLabel.name = "SkillCoolTime_" + index;
				goLabel.transform.localPosition = new Vector3(0f, 62f + index * 18f, 0f);
				UILabel label = goLabel.AddComponent<UILabel>();
				label.depth = 40;
				BattleEnemySkillCoolTimeShow coolTimeShow = goLabel.AddComponent<BattleEnemySkillCoolTimeShow>();
				coolTimeShow.Init(aSkillInfo, buc._cardInfo, aSkillInfo._skillInfo);
				enemyCoolTimeLabels.Add(goLabel);
				index++;
			}
		}
	}

	/// <summary>
	/// Enemy skills for the raid boss; its progress bar shows when the next one comes.
	/// </summary>
	public void UpdateSkillControlRaidBoss()
	{
		UpdateSkillControlP2();
		bool hasBossSkill = goActiveSkillInfoListP2.Exists(r => SkillOf(r) != null && SkillOf(r)._battleUnitCtr.unitType == UNIT_TYPE.RAID_BOSS);
		goRaidBossSkillProgressbar.SetActive(hasBossSkill);
		raidBossProgress.value = 0f;
	}

	/// <summary>
	/// Removes every P1 skill (rebirth and reinforcement build them again).
	/// </summary>
	public void DestroyP1Skill()
	{
		for (int i = 0; i < goActiveSkillInfoListP1.Count; i++)
		{
			GameObject goIcon = goActiveSkillInfoListP1[i];
			if (goIcon != null)
			{
				Destroy(goIcon.transform.parent != null && goIcon.transform.parent != skillControlRoot ? goIcon.transform.parent.gameObject : goIcon);
			}
		}
		goActiveSkillInfoListP1.Clear();
		goStackSkillListP1 = new GameObject[MAX_STACK];
		reservationSkillInfo = null;
	}

	/// <summary>
	/// A field is won: the enemy skills and their cool-time labels go with the enemies.
	/// </summary>
	public void DeleteSkillCoolTime()
	{
		for (int i = 0; i < goActiveSkillInfoListP2.Count; i++)
		{
			if (goActiveSkillInfoListP2[i] != null)
			{
				Destroy(goActiveSkillInfoListP2[i]);
			}
		}
		for (int i = 0; i < enemyCoolTimeLabels.Count; i++)
		{
			if (enemyCoolTimeLabels[i] != null)
			{
				Destroy(enemyCoolTimeLabels[i]);
			}
		}
		goActiveSkillInfoListP2.Clear();
		enemyCoolTimeLabels.Clear();
		goStackSkillListP2 = new GameObject[MAX_STACK];
		isP2Casting = false;
		goRaidBossSkillProgressbar.SetActive(false);
	}

	#endregion

	#region Stack

	/// <summary>
	/// A ready skill joins the end of its team's stack; a P1 icon plays its ready pulse.
	/// </summary>
	public void PushSkillInStack(A_SkillInfo aSkillInfo)
	{
		GameObject[] stack = aSkillInfo._battleUnitCtr.unitTeam == UNIT_TEAM.P1 ? goStackSkillListP1 : goStackSkillListP2;
		if (System.Array.IndexOf(stack, aSkillInfo.gameObject) >= 0)
		{
			aSkillInfo.stateStackState = SKILL_STACK_STATE.INSTACK;
			return;
		}
		int slot = System.Array.IndexOf(stack, null);
		if (slot < 0)
		{
			return;
		}
		stack[slot] = aSkillInfo.gameObject;
		aSkillInfo.stateStackState = SKILL_STACK_STATE.INSTACK;

		if (aSkillInfo.skillIconBattleCtr != null)
		{
			StartCoroutine(aSkillInfo.skillIconBattleCtr.SkillReadyEffect());
			StartCoroutine(UpdateSkillStackP1());
		}
	}

	public void RemoveSkillInStack(A_SkillInfo aSkillInfo)
	{
		if (aSkillInfo._battleUnitCtr.unitTeam == UNIT_TEAM.P1)
		{
			DestroyP1SkillInStack(aSkillInfo);
		}
		else
		{
			DestroyP2SkillInStack(aSkillInfo);
		}
		aSkillInfo.stateStackState = SKILL_STACK_STATE.IDLE;
	}

	public void DestroyP1SkillInStack(A_SkillInfo aSkillInfo)
	{
		goStackSkillListP1 = Compact(goStackSkillListP1, aSkillInfo.gameObject);
		if (reservationSkillInfo == aSkillInfo)
		{
			reservationSkillInfo = null;
		}
	}

	public void DestroyP2SkillInStack(A_SkillInfo aSkillInfo)
	{
		goStackSkillListP2 = Compact(goStackSkillListP2, aSkillInfo.gameObject);
	}

	/// <summary>
	/// The stack without the given object (and without destroyed ones), in the same order.
	/// </summary>
	private static GameObject[] Compact(GameObject[] stack, GameObject removed)
	{
		GameObject[] result = new GameObject[MAX_STACK];
		int count = 0;
		for (int i = 0; i < stack.Length; i++)
		{
			if (stack[i] != null && stack[i] != removed)
			{
				result[count++] = stack[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Closes the gaps of the P1 stack and slides the icons to their places.
	/// </summary>
	public IEnumerator UpdateSkillStackP1()
	{
		goStackSkillListP1 = Compact(goStackSkillListP1, null);
		LayoutP1();
		yield return new WaitForSeconds(STACK_MOVE_TIME);
	}

	public void UpdateSkillStack()
	{
		goStackSkillListP2 = Compact(goStackSkillListP2, null);
		StartCoroutine(UpdateSkillStackP1());
	}

	/// <summary>
	/// Orders the skills for the start of play: the one with the least cool time left first.
	/// </summary>
	public void CalculateSkillAttackOrder()
	{
		goActiveSkillInfoListP1.RemoveAll(r => r == null);
		goActiveSkillInfoListP2.RemoveAll(r => r == null);
		goActiveSkillInfoListP1 = goActiveSkillInfoListP1.OrderBy(r => RemainingCoolTime(SkillOf(r))).ToList();
		goActiveSkillInfoListP2 = goActiveSkillInfoListP2.OrderBy(r => RemainingCoolTime(SkillOf(r))).ToList();
		LayoutP1();
	}

	private static float RemainingCoolTime(A_SkillInfo aSkillInfo)
	{
		if (aSkillInfo == null || aSkillInfo._skillInfo == null)
		{
			return float.MaxValue;
		}
		return aSkillInfo._skillInfo.maxCoolTime - aSkillInfo._skillInfo.curCoolTime;
	}

	/// <summary>
	/// Places the P1 icons in one row from the right: the stack in its order, then the cooling
	/// skills by cool time left.
	/// </summary>
	private void LayoutP1()
	{
		List<GameObject> order = goStackSkillListP1.Where(r => r != null).ToList();
		order.AddRange(goActiveSkillInfoListP1.Where(r => r != null && !order.Contains(r)).OrderBy(r => RemainingCoolTime(SkillOf(r))));
		for (int i = 0; i < order.Count; i++)
		{
			Transform holder = order[i].transform.parent;
			if (holder == null || holder == skillControlRoot)
			{
				continue;
			}
			HOTween.To(holder, STACK_MOVE_TIME, new TweenParms().Prop("localPosition", new Vector3(-i * SLOT_SPACING, 0f, 0f)).Ease(EaseType.Linear));
		}
	}

	public void ShowSkillSlot()
	{
		SetSlotsActive(true);
		LayoutP1();
	}

	public void HideSkillSlot()
	{
		SetSlotsActive(false);
	}

	private void SetSlotsActive(bool isActive)
	{
		for (int i = 0; i < goActiveSkillInfoListP1.Count; i++)
		{
			GameObject goIcon = goActiveSkillInfoListP1[i];
			if (goIcon != null && goIcon.transform.parent != null)
			{
				goIcon.transform.parent.gameObject.SetActive(isActive);
			}
		}
	}

	/// <summary>
	/// After a rebirth every P1 skill starts cooling from zero with a fresh icon.
	/// </summary>
	public void SkillIconP1Reset()
	{
		goStackSkillListP1 = new GameObject[MAX_STACK];
		reservationSkillInfo = null;
		for (int i = 0; i < goActiveSkillInfoListP1.Count; i++)
		{
			A_SkillInfo aSkillInfo = SkillOf(goActiveSkillInfoListP1[i]);
			if (aSkillInfo == null)
			{
				continue;
			}
			aSkillInfo.stateStackState = SKILL_STACK_STATE.IDLE;
			aSkillInfo.stateSkillCast = SKILL_STATE.COOLTIME;
			if (aSkillInfo.skillIconBattleCtr != null)
			{
				aSkillInfo.skillIconBattleCtr.InitIconForRebirth(aSkillInfo);
			}
			else
			{
				aSkillInfo._skillInfo.curCoolTime = 0f;
			}
		}
		LayoutP1();
	}

	/// <summary>
	/// A reinforcement replaces the team, so the helper's portrait is taken down.
	/// </summary>
	public void ResetFriendPortrait()
	{
		goFriendPortrait.SetActive(false);
	}

	/// <summary>
	/// A dead unit's skills leave the stacks (A_SkillInfo puts them to sleep).
	/// </summary>
	public void UnitDead(BattleUnitCtr buc)
	{
		List<GameObject> list = buc.unitTeam == UNIT_TEAM.P1 ? goActiveSkillInfoListP1 : goActiveSkillInfoListP2;
		for (int i = 0; i < list.Count; i++)
		{
			A_SkillInfo aSkillInfo = SkillOf(list[i]);
			if (aSkillInfo != null && aSkillInfo._battleUnitCtr == buc)
			{
				RemoveSkillInStack(aSkillInfo);
			}
		}
		if (buc.unitTeam == UNIT_TEAM.P1)
		{
			StartCoroutine(UpdateSkillStackP1());
		}
	}

	#endregion

	#region Cool time

	/// <summary>
	/// Brings the other skills of the team forward by value1 percent of their cool time.
	/// </summary>
	public void SkillCoolTimeReduce(UNIT_TEAM team, A_SkillInfo caster)
	{
		int level = Mathf.Clamp(caster._skillInfo.skill_lv, 1, caster._skillInfo.skillLevelInfo.Length);
		float ratio = caster._skillInfo.skillLevelInfo[level - 1].value1 * 0.01f;
		List<GameObject> list = team == UNIT_TEAM.P1 ? goActiveSkillInfoListP1 : goActiveSkillInfoListP2;
		for (int i = 0; i < list.Count; i++)
		{
			A_SkillInfo aSkillInfo = SkillOf(list[i]);
			if (aSkillInfo == null || aSkillInfo == caster || aSkillInfo.stateSkillCast != SKILL_STATE.COOLTIME)
			{
				continue;
			}
			aSkillInfo._skillInfo.curCoolTime = Mathf.Min(aSkillInfo._skillInfo.maxCoolTime,
			                                              aSkillInfo._skillInfo.curCoolTime + aSkillInfo._skillInfo.maxCoolTime * ratio);
		}
	}

	/// <summary>
	/// Sets the target's skills back by ratio of their cool time (a negative ratio brings them
	/// forward). A ready skill set back leaves the stack and cools again.
	/// </summary>
	public void SkillCoolTimeIncrease(BattleUnitCtr target, float ratio)
	{
		List<GameObject> list = target.unitTeam == UNIT_TEAM.P1 ? goActiveSkillInfoListP1 : goActiveSkillInfoListP2;
		for (int i = 0; i < list.Count; i++)
		{
			A_SkillInfo aSkillInfo = SkillOf(list[i]);
			if (aSkillInfo == null || aSkillInfo._battleUnitCtr != target
			    || (aSkillInfo.stateSkillCast != SKILL_STATE.COOLTIME && aSkillInfo.stateSkillCast != SKILL_STATE.IDLE))
			{
				continue;
			}
			ref_skill skill = aSkillInfo._skillInfo;
			skill.curCoolTime = Mathf.Clamp(skill.curCoolTime - skill.maxCoolTime * ratio, 0f, skill.maxCoolTime);
			if (skill.curCoolTime < skill.maxCoolTime && aSkillInfo.stateSkillCast == SKILL_STATE.IDLE)
			{
				RemoveSkillInStack(aSkillInfo);
				aSkillInfo.stateSkillCast = SKILL_STATE.COOLTIME;
			}
		}
		if (target.unitTeam == UNIT_TEAM.P1)
		{
			StartCoroutine(UpdateSkillStackP1());
		}
	}

	#endregion

	#region Cast

	private static bool CanCast(A_SkillInfo aSkillInfo)
	{
		if (aSkillInfo == null || aSkillInfo._battleUnitCtr == null || aSkillInfo.stateSkillCast != SKILL_STATE.IDLE)
		{
			return false;
		}
		BattleUnitCtr buc = aSkillInfo._battleUnitCtr;
		return buc.unitLife != UNIT_LIFE.DEAD && !buc.isStun() && !buc.battleUnitBuff.isSilence
			&& buc.unitBehaviorState != UNIT_BEHAVIOR_STATE.SKILL
			&& BattleDataManager.Ins.battleState == BATTLE_STATE.GAMEPLAY;
	}

	/// <summary>
	/// Auto battle: casts the first skill of the team's stack that can go.
	/// </summary>
	public IEnumerator AutoCastingSkillForPlayer(UNIT_TEAM team)
	{
		A_SkillInfo next = StackSkills(team == UNIT_TEAM.P1 ? goStackSkillListP1 : goStackSkillListP2).FirstOrDefault(CanCast);
		if (next == null)
		{
			yield break;
		}
		yield return StartCoroutine(CoCast(next));
	}

	/// <summary>
	/// Casts the skill the player reserved, once its unit can; a reservation whose skill has left
	/// the stack is dropped.
	/// </summary>
	public IEnumerator ReservationSkillUse()
	{
		A_SkillInfo reserved = reservationSkillInfo;
		if (reserved == null)
		{
			yield break;
		}
		if (reserved._battleUnitCtr == null || reserved._battleUnitCtr.unitLife == UNIT_LIFE.DEAD
		    || reserved.stateStackState != SKILL_STACK_STATE.INSTACK)
		{
			reservationSkillInfo = null;
			yield break;
		}
		if (!CanCast(reserved))
		{
			yield break;
		}
		reservationSkillInfo = null;
		yield return StartCoroutine(CoCast(reserved));
	}

	public void DestroyReservationSkill()
	{
		reservationSkillInfo = null;
	}

	private IEnumerator CoCastP2(A_SkillInfo aSkillInfo)
	{
		isP2Casting = true;
		if (aSkillInfo._battleUnitCtr.unitType == UNIT_TYPE.RAID_BOSS)
		{
			RemoveSkillInStack(aSkillInfo);
			aSkillInfo.stateSkillCast = SKILL_STATE.SKILLCAST;
			raidBossSkillActiveEffect.Active(aSkillInfo._battleUnitCtr, aSkillInfo);
			while (aSkillInfo != null && aSkillInfo.stateSkillCast == SKILL_STATE.SKILLCAST
			       && aSkillInfo._battleUnitCtr.unitLife != UNIT_LIFE.DEAD
			       && (BattleDataManager.Ins.battleState == BATTLE_STATE.GAMEPLAY || BattleDataManager.Ins.battleState == BATTLE_STATE.SKILLCAST))
			{
				yield return null;
			}
		}
		else
		{
			yield return StartCoroutine(CoCast(aSkillInfo));
		}
		isP2Casting = false;
	}

	/// <summary>
	/// One cast: the skill leaves the stack, the cut-in banner plays (when skill cut-ins are on),
	/// then its unit plays it; the coroutine ends with the skill.
	/// </summary>
	private IEnumerator CoCast(A_SkillInfo aSkillInfo)
	{
		aSkillInfo.stateSkillCast = SKILL_STATE.SKILLCAST;
		RemoveSkillInStack(aSkillInfo);
		if (aSkillInfo.skillIconBattleCtr != null)
		{
			// On the icon itself, so that the animation ends with the icon (a rebirth rebuilds the icons).
			aSkillInfo.skillIconBattleCtr.StartCoroutine(aSkillInfo.skillIconBattleCtr.UseSkillIconAni());
			StartCoroutine(UpdateSkillStackP1());
		}

		BattleManager battleManager = BattleDataManager.Ins.battleManager;
		if (battleManager.SKILL_CUTSCENE_ACTIVE && battleManager.battleSkillActiveAnimation != null)
		{
			BattleDataManager.Ins.battleState = BATTLE_STATE.SKILLCAST;
			if (battleManager.SKILL_CUTSCENE_REALTIME)
			{
				Time.timeScale = battleManager.SKILL_CUTSCENE_TIMESCALE;
			}
			yield return StartCoroutine(battleManager.battleSkillActiveAnimation.PlaySkillAnimation(aSkillInfo));
			if (battleManager.SKILL_CUTSCENE_REALTIME)
			{
				Time.timeScale = battleManager.BATTLE_TIME_SCALE;
			}
			if (BattleDataManager.Ins.battleState == BATTLE_STATE.SKILLCAST)
			{
				BattleDataManager.Ins.battleState = BATTLE_STATE.GAMEPLAY;
			}
		}

		if (aSkillInfo._battleUnitCtr.unitLife == UNIT_LIFE.DEAD || BattleDataManager.Ins.battleState != BATTLE_STATE.GAMEPLAY)
		{
			aSkillInfo.EndCast();
			yield break;
		}

		aSkillInfo._battleUnitCtr.CastSkill(aSkillInfo);
		while (aSkillInfo != null && aSkillInfo.stateSkillCast == SKILL_STATE.SKILLCAST)
		{
			yield return null;
		}
	}

	#endregion
}
