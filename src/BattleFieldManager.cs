/*
 * Runs one battle from field to field. It places the unit cards for both teams, plays the start,
 * win, lose and draw banners, and watches for a side being wiped out. It then either moves on to
 * the next field of the area or ends the area with rewards, story dialogue or a PvP result. Start
 * resolves the area and its ordered field list. GameReady builds the units for cur_Field_id and
 * hands control to the battle manager's GamePlay, ending with CheckUnitAlive, which starts
 * WinNextField or LoseNextField. Nearly all shared state (all_Unit_List, battleState, battleType)
 * lives on the BattleDataManager singleton, and _IsBattleFinish keeps a second finish sequence
 * from starting while one runs.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Model;

/// <summary>
/// MonoBehaviour on the battle UI object. It expects the children NextFieldInfo and
/// Label_FieldInfoInBattle, and scene objects named AnchorLeft and AnchorRight, to exist when Awake
/// runs.
/// </summary>
public class BattleFieldManager : MonoBehaviour
{
	/// <summary>
	/// Panel faded in between fields. It holds the area/field label, the progress slider and the
	/// finishing character's portrait and speech line, and WinNextField fades it from 0 to 1 and
	/// back.
	/// </summary>
	private GameObject go_NextFieldInfo;

	private UILabel label_FieldInfo;
	/// <summary>
	/// In normal battles this shows "current / total" fields. In PvP the timer coroutine overwrites
	/// it every tick with the remaining time as m:ss and recolours it near the end.
	/// </summary>
	public UILabel labelFieldInfoInBattle { get; set; }
	/// <summary>
	/// Holds cur/max as a fraction. Between fields it is stepped from the old field to the new one
	/// in 0.05 increments.
	/// </summary>
	private UISlider slider_Field_Progress;

	/// <summary>
	/// Parent for every P1 card object; units are named Unit_p1_&lt;slot&gt;, which the PvP loss
	/// code looks up again by name.
	/// </summary>
	private GameObject go_CardLeft;
	/// <summary>
	/// Parent for P2 units. Its first six children are the per-slot dead-effect objects that the
	/// NPC and PvP builders take with GetChild(slot), so new units must be appended after them.
	/// </summary>
	private GameObject go_CardRight;

	/// <summary>
	/// Instance of the reward popup created by ShowRewardBox. Its click is routed to
	/// ShowBattleResult, which destroys it.
	/// </summary>
	private GameObject PF_ShowRewardBox;
	/// <summary>
	/// The box objects actually shown. Boxes fill the lowest free scene slot, so rewardBox2 or
	/// rewardBox3 can refer to the object named RewardBox1 or RewardBox2.
	/// </summary>
	private GameObject rewardBox1;
	private GameObject rewardBox2;
	private GameObject rewardBox3;

	/// <summary>
	/// 1-based position in currentFieldList, not a field_id; the current field is
	/// currentFieldList[cur_Field_id - 1]. WinNextField increments it before building the next
	/// field, and the P1 builders treat any value above 1 as "units already exist".
	/// </summary>
	public int cur_Field_id = 1;
    /// <summary>
    /// Fields of the current area, in the order they appear in data_ref_field_list, which is
    /// therefore the play order.
    /// </summary>
    private List<ref_field> currentFieldList;
	/// <summary>
	/// Area record for the selected mission or tutorial demo. Its area_type, fortress_id and
	/// quest_id choose the end-of-area path in WinNextField and the star rules in ShowRewardBox.
	/// </summary>
	private ref_area refArea;
	private pl_dialogue _currentDialogue;

	/// <summary>
	/// Number of fields in the area; the last field is reached when cur_Field_id equals it. It
	/// stays 0 until one frame into Start, and SetFieldInfo fills it if it is still 0.
	/// </summary>
	private int max_Field_id = 0;
	/// <summary>
	/// Set to 1 when the player's dialogue records already contain the area's second dialogue. The
	/// end-of-area code then shows rewards directly instead of playing the story.
	/// </summary>
	private int readOK = 0;
	/// <summary>
	/// Counts of non-dead P1 and P2 units, recomputed from scratch on every CheckUnitAlive call.
	/// </summary>
	private int p1_cnt = 0;
	private int p2_cnt = 0;

	/// <summary>
	/// True while a win or lose sequence is in progress. CheckUnitAlive, WinNextField and
	/// LoseNextField all return early while it is set. It is cleared when the next field starts and
	/// when a rebirth or reinforcement resumes play.
	/// </summary>
	private bool _IsBattleFinish = false;

    /// <summary>
    /// Portrait and speech label on the NextFieldInfo panel, filled for the card in
    /// finishCharacterCardId while moving to the next field.
    /// </summary>
    private UISprite finishAttackCharacter;
    private UILabel finishAttackCharacterText;

    /// <summary>
    /// Tick counter of the PvP timer: one tick per 1.5 s wait, with each tick taken off
    /// pvpRemainTime as one second.
    /// </summary>
    private int battle_time = 0;

    /// <summary>
    /// Set once when the PvP timer passes its limit. It makes LoseNextField play the draw banner
    /// and report 0 instead of -1, and stops the timer from starting a second finish.
    /// </summary>
    private bool drawEnd = false;

    /// <summary>
    /// Total PvP time; the arguments are days, hours, minutes and seconds, so this is three
    /// minutes.
    /// </summary>
    public TimeSpan pvpRemainTime = new TimeSpan(0, 0, 3, 0);
	
	/// <summary>
	/// Caches UI references by child path. Each lookup assumes the path exists; a missing child
	/// makes the chained .gameObject or GetComponent call fail with a null reference.
	/// </summary>
	private void Awake()
	{
		go_NextFieldInfo = this.transform.FindChild ("NextFieldInfo").gameObject;
		label_FieldInfo = go_NextFieldInfo.transform.FindChild("Label_FieldInfo").GetComponent<UILabel>();
		labelFieldInfoInBattle = this.transform.FindChild("Label_FieldInfoInBattle").GetComponent<UILabel>();
		slider_Field_Progress = go_NextFieldInfo.transform.FindChild ("Field_Progress").GetComponent<UISlider> ();
	
		// AnchorLeft and AnchorRight are found by global name, so those objects must already be
		// active in the scene when this component wakes.
		go_CardLeft = GameObject.Find("AnchorLeft").transform.FindChild("CardLeft").gameObject;
		go_CardRight = GameObject.Find("AnchorRight").transform.FindChild("CardRight").gameObject;
        finishAttackCharacter = transform.FindChild("NextFieldInfo").FindChild("CharacterImageAnchor").FindChild("CharacterImage").GetComponent<UISprite>();
        finishAttackCharacterText = transform.FindChild("NextFieldInfo").FindChild("CharacterSpeechAnchor").FindChild("Label_SpeechText").GetComponent<UILabel>();
    }

	/// <summary>
	/// Unity runs this as a coroutine. It resets the per-battle counters, resolves the area and its
	/// field list, writes the first field label and starts the PvP timer when needed.
	/// </summary>
	private IEnumerator Start()
	{
		// Resets the counters used for the three stars. SetP1Unit increments numberOfStartUnit, a
		// P2 wipe sets numberOfEndUnit, and ShowRewardBox compares the two for the all-live star.
		BattleDataManager.Ins.numberOfStartUnit = 0;
		BattleDataManager.Ins.numberOfEndUnit = 0;
		BattleDataManager.Ins.star_victory = 0;
		BattleDataManager.Ins.star_my_friend = 0;
		BattleDataManager.Ins.star_all_live = 0;

		// Tutorial demos take their area from TutorialDataManager instead of the selected mission;
		// every other battle type uses the mission's area_id.
		if(BattleDataManager.Ins.battleType != State.BATTLE_TYPE.TUTORIAL_DEMO)
		{
			// Single throws if no area, or more than one area, has the selected id.
			refArea = InitGameManager.Ins.data_ref_area_list
				.Where(r=>r.area_id == MissionDataManager.Ins.selectMissonInfo.area_id).Single();
		}
		else
		{
			refArea = InitGameManager.Ins.data_ref_area_list
				.Where(r=>r.area_id == TutorialDataManager.Ins.tutorialDamoAreaId).Single();
		}

		if(BattleDataManager.Ins.battleType != State.BATTLE_TYPE.TUTORIAL_DEMO)
		{
			// Keeps every field whose area_id matches, in source-list order, so field N of the
			// area is element N-1.
			currentFieldList = BattleDataManager.Ins.data_ref_field_list.Where(r=>r.area_id == refArea.area_id).ToList();
		}
		else
		{
			currentFieldList = BattleDataManager.Ins.data_ref_field_list.Where(r=>r.area_id == TutorialDataManager.Ins.tutorialDamoAreaId).ToList();
		}
		// Waits one frame before reading the count and writing the label, so everything below runs
		// on the next frame.
		yield return null;

		// For an area with 3 fields this is 3, and the label below reads "1 / 3".
		max_Field_id = currentFieldList.Count;

		StringBuilder targetString = new StringBuilder();
		targetString.Append(this.cur_Field_id);
		targetString.Append(" / ");
		targetString.Append(max_Field_id);
		labelFieldInfoInBattle.text = targetString.ToString();

		if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.PVP) 
		{
			// The timer restarts itself after each tick, so one start here keeps it running for
			// the life of this component.
			StartCoroutine(PVPBattleTiemCheck());
		}

		InitGameManager.Ins.backKeyWork = true;
	}

    /// <summary>
    /// Writes the remaining PvP time into the field label, waits 1.5 s, counts one tick, forces a
    /// draw once more than 180 ticks have passed, then starts a fresh copy of itself. Example: at
    /// battle_time 175 the remaining span is 5 s, so the label turns red and reads "0:05"; at 155
    /// it is 25 s, yellow, "0:25".
    /// </summary>
    private IEnumerator PVPBattleTiemCheck()
    {
        TimeSpan passtime = new TimeSpan(0, 0, battle_time);
        TimeSpan pvpRemainTimeSpan = pvpRemainTime - passtime;

        // The colour is only moved towards warning: at 30 s or less it turns yellow and at 10 s or
        // less red. Nothing here sets it back.
        if (pvpRemainTimeSpan.TotalSeconds <= 10)
        {
            labelFieldInfoInBattle.color = new Color32(255, 49, 54, 255);
        }
        else if (pvpRemainTimeSpan.TotalSeconds <= 30)
        {
            labelFieldInfoInBattle.color = new Color32(255, 247, 37, 255);
        }

        // Once the span reaches zero or below, a fixed end text replaces the time.
        if (pvpRemainTimeSpan.TotalSeconds <= 0)
        { 
            labelFieldInfoInBattle.text = "전투 종료";
        }
        else if (pvpRemainTimeSpan.Seconds < 10)
        { 
            labelFieldInfoInBattle.text = pvpRemainTimeSpan.Minutes.ToString() + ":0" + pvpRemainTimeSpan.Seconds.ToString();
        }
        else
        {
            labelFieldInfoInBattle.text = pvpRemainTimeSpan.Minutes.ToString() + ":" + pvpRemainTimeSpan.Seconds.ToString();
        }

        yield return new WaitForSeconds(1.5f);

        battle_time++;

        // After more than 180 ticks the battle ends as a draw. Setting drawEnd first keeps later
        // ticks from starting LoseNextField again, and LoseNextField reads the flag to choose the
        // draw path.
        if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.PVP && battle_time > 180 && !drawEnd)
        { 
            drawEnd = true;
            StartCoroutine(this.LoseNextField());
        }

        // A new coroutine is started rather than looping, so each tick is a separate coroutine and
        // the chain has no exit condition of its own.
        this.StartCoroutine(this.PVPBattleTiemCheck());
    }

	/// <summary>
	/// Counts living units per team and starts the matching finish sequence when one side has none
	/// left. GameReady and the rebirth and reinforce resumes all call this right after play starts,
	/// so a field that opens with an empty side ends at once.
	/// </summary>
	public void CheckUnitAlive()
	{
		// Ignored while a finish sequence runs, so the counts cannot start a second win or lose.
		if(_IsBattleFinish) return;
		p1_cnt = 0;
		p2_cnt = 0;
		
		// Units whose team is neither P1 nor P2 fall to the default case and are not counted.
		for(int i = BattleDataManager.Ins.all_Unit_List.Count-1;i>=0;i--)
		{
			switch(BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>().unitTeam)
			{
			case State.UNIT_TEAM.P1:
				if(BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD)
				{
					p1_cnt++;
				}
				break;
			case State.UNIT_TEAM.P2:
				if(BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>().unitLife != State.UNIT_LIFE.DEAD)
				{
					p2_cnt++;
				}
				break;
			default:
				break;
			}
		}
		
		// P1 is tested first, so if both teams reach zero in the same check the result is a loss.
		if(p1_cnt == 0)
		{
			// Clears skills already queued before the finish sequence starts.
			BattleDataManager.Ins.battleManager.battleSkillControl.DestroyReservationSkill();
			StartCoroutine(LoseNextField());
		}
		else if(p2_cnt == 0)
		{
			BattleDataManager.Ins.battleManager.battleSkillControl.DestroyReservationSkill();
            // Stores the number of surviving P1 units. ShowRewardBox awards the all-live star only
            // when this equals numberOfStartUnit, for example 5 deployed and 5 alive.
            BattleDataManager.Ins.numberOfEndUnit = p1_cnt;
			StartCoroutine(WinNextField());
		}
	}

	/// <summary>
	/// Runs the loss path: it hides battle UI and may offer a second chance through the lose
	/// dialogue. If play does not resume, it settles raid boss damage, plays the lose or draw
	/// banner, then either reports a PvP result or calls GameOverLOSE. It is also used for the PvP
	/// draw and for leaving PvP early.
	/// </summary>
	private IEnumerator LoseNextField()
	{
		// if is Already Finish Battle Field
		if(_IsBattleFinish) yield break;
		_IsBattleFinish = true;

        // The friend label, boss skill effect and booster positions are reset before the state
        // check, so they are undone even when the state is already LOSE.
        BattleDataManager.Ins.battleManager.battleBgManager.friendLabel.alpha = 0f;
		BattleDataManager.Ins.battleManager.battleSkillControl.raidBossSkillActiveEffect.EffectOff();
		BattleDataManager.Ins.battleManager.boosterCtr.RePosition();
		// If another path already set LOSE, the coroutine ends here and _IsBattleFinish stays
		// true.
		if(BattleDataManager.Ins.battleState == State.BATTLE_STATE.LOSE) { yield break; }
		
		BattleDataManager.Ins.battleState = State.BATTLE_STATE.LOSE;
		
		// set raidboss bg setting
		if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID && BattleDataManager.Ins.raidAreaType != State.RAID_AREA_TYPE.NORMAL)
		{
			BattleDataManager.Ins.battleManager.battleBgManager.SetRaidBossBgEffectOff();
			BattleDataManager.Ins.battleManager.battleSkillControl.goRaidBossSkillProgressbar.SetActive(false);
		}

		BattleDataManager.Ins.battleManager.battleSkillControl.HideSkillSlot();

		// The second-chance dialogue is offered only when neither rebirth nor reinforcement has
		// been used yet, and never in RAID, LAB or PVP battles.
		if( BattleDataManager.Ins.isRebirth == false && 
		    BattleDataManager.Ins.isReinforceArrive == false &&
		    BattleDataManager.Ins.battleType != State.BATTLE_TYPE.RAID &&
		    BattleDataManager.Ins.battleType != State.BATTLE_TYPE.LAB && 
		    BattleDataManager.Ins.battleType != State.BATTLE_TYPE.PVP
		)
		{
			// Vibrates unless the stored vibration setting is exactly 1; a missing key reads as 0
			// and vibrates.
			if(PlayerPrefs.GetInt("vibration") != 1)
			{
				Handheld.Vibrate();
			}
			// load prefab
			GameObject goLose = Instantiate(PrefabManager.Ins.PF_BattleLoseDialogue) as GameObject;
			goLose.transform.parent = SceneManager.Ins.topPanel.transform;
			goLose.transform.localPosition = Vector3.zero;
			goLose.transform.localScale = Vector3.one;
			goLose.AddComponent<BattleLoseDialogue>();
			// wait battle lose dialogue close
			while( goLose != null )
			{
				yield return null;
			}
			// if click replay choice (2nd life)
			if( BattleDataManager.Ins.isReinforceArrive )
			{
				BattleDataManager.Ins.battleManager.battleSkillControl.ShowSkillSlot();
				// Stops every HOTween tween before the P1 units are rebuilt. The state goes back
				// to READY, and StartReinforceAnimation later moves it to GAMEPLAY.
				HOTween.Kill();
				// Clearing the finish flag lets CheckUnitAlive act again once the new units are in
				// play.
				_IsBattleFinish = false;
				BattleDataManager.Ins.battleState = State.BATTLE_STATE.READY;	
				SetP1Reinforce( BattleDataManager.Ins.reinforceCarddeck , BattleDataManager.Ins.reinforceCardList);
				BattleDataManager.Ins.battleManager.boosterCtr.SetPosition();
				yield break;
			}
			else if( BattleDataManager.Ins.isRebirth )
			{
				BattleDataManager.Ins.battleManager.battleSkillControl.ShowSkillSlot();
				// Revives the existing P1 units and starts the rebirth animation, which returns
				// the state to GAMEPLAY when it ends.
				SetP1Rebirth();
				_IsBattleFinish = false;
				BattleDataManager.Ins.battleManager.boosterCtr.SetPosition();
				yield break;
			}
		}
		
        // Settles raid boss damage on a loss. If help has not been asked for and at least one
        // friend is available, a help dialogue is shown first.
        if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID && BattleDataManager.Ins.raidAreaType != State.RAID_AREA_TYPE.NORMAL)
		{
			BattleDataManager.Ins.battleManager.battleBgManager.SetRaidBossBgEffectOff();
			// Stays 0 when no help dialogue is shown; otherwise it takes the dialogue's choice. A
			// raid win passes -1 instead.
			int helpFlag = 0;
			if( BattleDataManager.Ins.isHelp == false && BattleDataManager.Ins.currentFriend >= 1)
			{
				GameObject goDlg = Instantiate(PrefabManager.Ins.PF_RaidHelpDialogue) as GameObject;
				goDlg.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
				goDlg.transform.localPosition = Vector3.zero;
				goDlg.transform.localScale = Vector3.one;
				RaidHelpDialogue rhd = goDlg.AddComponent<RaidHelpDialogue>();
				// Polls every frame until the dialogue reports a choice, then reads the choice
				// before destroying the dialogue.
				while(rhd.isChoice == false)
				{
					yield return null;
				}
				helpFlag = rhd.helpFlag;
				Destroy(goDlg);
			}
			// Waits for the damage update to finish, so the popup below can rely on
			// raidBossBattleResult.
			yield return StartCoroutine(RaidBossDataManager.Ins.RaidBossDamageUpdate(helpFlag));
			// raid boss already died....
			if(RaidBossDataManager.Ins.raidBossBattleResult == State.RAID_BOSS_BATTLE_RESULT.RAID_BOSS_ALREADY_DIED)
			{
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_BOSS_AREADY_DIED,null);
			}
		}

		// effect
        if (this.drawEnd && BattleDataManager.Ins.battleType == State.BATTLE_TYPE.PVP)
        {
            yield return StartCoroutine(this.Effect_Draw());
        }
        else {
		    yield return StartCoroutine(this.Effect_Lose());
        }

		// Stops buff effects on every unit in the list, dead or alive, once the banner has
		// finished.
		for( int i = 0 ; i < BattleDataManager.Ins.all_Unit_List.Count ; i++ )
		{
			GameObject go = BattleDataManager.Ins.all_Unit_List [i] ;
			go.GetComponent<BattleUnitCtr> ().ShutDownBuffEffect () ;
		}
		
		// In PvP the loss is reported to the battle manager instead of ending the game here.
		// Surviving P1 units are hidden and every P1 slot is marked DEAD first.
		if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.PVP)
		{
            BattleDataManager.Ins.battleManager.battleBgManager.friendLabel.alpha = 0f;
			BattleDataManager.Ins.battleManager.ButtonSetActiveFalse();

			if(BattleDataManager.Ins.battleManager.battleBgManager.normalBackgroundEffect != null)
			{
				BattleDataManager.Ins.battleManager.battleBgManager.normalBackgroundEffect.SetActive(false);
			}
			for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count;i++)
			{
				BattleUnitCtr targetBattleUnitCtr = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
				if(targetBattleUnitCtr.unitTeam == State.UNIT_TEAM.P1 && targetBattleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
				{
					StartCoroutine(BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>().UnitHide());
				}
			}

			// P1 slots are found by name, Unit_p1_1 to Unit_p1_6. The scan stops at the first name
			// that does not exist.
			Transform tmptrans = GameObject.Find("UIRoot").transform.FindChild("AnchorLeft").FindChild("CardLeft").transform;
			for(int i = 1; i <= 6;i++)
			{
				if(tmptrans.FindChild("Unit_p1_"+i) == null)
					break;
				tmptrans.FindChild("Unit_p1_"+i).GetComponent<BattleUnitCtr>().unitLife = State.UNIT_LIFE.DEAD;
			}

            // PVPBattleResult gets 0 for a timer draw and -1 for a loss; WinNextField passes 1 for
            // a win.
            if (this.drawEnd)
            {
                BattleDataManager.Ins.battleManager.PVPBattleResult(0);
            }
            else
            { 
                BattleDataManager.Ins.battleManager.PVPBattleResult(-1);
            }
		}
		else
		{
			// if is not pvp mode, game is over
		    BattleDataManager.Ins.battleManager.GameOverLOSE();
		}
	}
	
	/// <summary>
	/// Runs the win path after a P2 wipe. It lets P1 skills finish, grants experience and updates
	/// raid progress, then plays the win banner. On a non-final field it clears the enemies,
	/// optionally heals, animates the field counter and sets up the next field. On the final field
	/// it goes to dialogue, rewards or the PvP result.
	/// </summary>
	private IEnumerator WinNextField()
	{
		// if is Already Finish Battle Field
		if(_IsBattleFinish) yield break;
		_IsBattleFinish = true;
		// Battle buttons are disabled before the WIN check, so they are turned off even if the
		// coroutine exits there.
		BattleDataManager.Ins.battleManager.ButtonSetActiveFalse();
		// if win
		if(BattleDataManager.Ins.battleState == State.BATTLE_STATE.WIN) { yield break; }

		// NONE acts as an in-between state while the win sequence runs. It becomes NEXTFIELD,
		// READY or ALLFIELDWIN/WIN later.
		BattleDataManager.Ins.battleState = State.BATTLE_STATE.NONE;

        BattleDataManager.Ins.battleManager.battleSkillControl.raidBossSkillActiveEffect.EffectOff();
        if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID && BattleDataManager.Ins.raidAreaType != State.RAID_AREA_TYPE.NORMAL)
        {
            BattleDataManager.Ins.battleManager.battleBgManager.SetRaidBossBgEffectOff();
            BattleDataManager.Ins.battleManager.battleSkillControl.goRaidBossSkillProgressbar.SetActive(false);
            // A boss raid waits a fixed 3 s after switching off the boss effects.
            yield return new WaitForSeconds(3f);
        }

		// Polls each frame until no P1 unit is in the SKILL state, giving up after about 3 s of
		// wall-clock time so a stuck skill cannot block the win.
		DateTime waitTime = DateTime.Now;
		bool isFinishSkill = false;
		while(isFinishSkill == false)
		{
			isFinishSkill = true;
			for(int i = 0; i< BattleDataManager.Ins.all_Unit_List.Count; i++)
			{
				GameObject goUnit = BattleDataManager.Ins.all_Unit_List[i];
				BattleUnitCtr buc = goUnit.GetComponent<BattleUnitCtr>();
				if(buc.unitTeam == State.UNIT_TEAM.P1 && buc.unitBehaviorState == State.UNIT_BEHAVIOR_STATE.SKILL)
				{
					isFinishSkill = false;
				}
			}
			if((DateTime.Now-waitTime).TotalSeconds > 3)
			{
				isFinishSkill = true;
			}
			yield return null;
		}
		// Float copy of the finished field's index. It is used for the last-field test below and
		// later as the slider's moving position.
		float tempCurFieldid = cur_Field_id;

        BattleDataManager.Ins.battleManager.battleSkillControl.DeleteSkillCoolTime();
		BattleDataManager.Ins.battleManager.boosterCtr.RePosition();

		if(BattleDataManager.Ins.battleType != State.BATTLE_TYPE.PVP)
		{
			// Outside PvP, every P2 unit still in the list gives experience to the user, including
			// dead ones.
			for(int j = 0; j< BattleDataManager.Ins.all_Unit_List.Count; j++)
			{
				BattleUnitCtr buc = BattleDataManager.Ins.all_Unit_List[j].GetComponent<BattleUnitCtr>();
				if(buc.unitTeam == State.UNIT_TEAM.P2)
				{
					UserDataManager.Ins.userData.userExperienceData += buc.GetExperienceForUser();
				}
				// On the final field buffs are shut down on every unit, dead ones included.
				// Example: max 3 and field 3 gives !(3 < 3), which is true.
				if(! (tempCurFieldid < max_Field_id)) // 해당 Field 가 마지막 Field 일 경우, 죽어있는 유닛도 포함해서 해줌
				{
					buc.ShutDownBuffEffect();
					buc.battleUnitBuff.battleBuffView.AllEffectShutDown();
				}
			}
		}

		// A normal raid area entered from the map records the area clear; boss raid areas instead
		// send the damage update with -1, not the help flag used on a loss.
		if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID && BattleDataManager.Ins.isFromMap == true && BattleDataManager.Ins.raidAreaType == State.RAID_AREA_TYPE.NORMAL)
		{
			yield return StartCoroutine(RaidBossDataManager.Ins.UpdateRaidAreaClear());
		}
		if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID && BattleDataManager.Ins.raidAreaType != State.RAID_AREA_TYPE.NORMAL)
		{
			yield return StartCoroutine(RaidBossDataManager.Ins.RaidBossDamageUpdate(-1));
		}
		// Skill slots are hidden before the banner; on a non-final field ShowSkillSlot brings them
		// back once the next field's units are hidden.
		BattleDataManager.Ins.battleManager.battleSkillControl.HideSkillSlot();

		yield return StartCoroutine(Effect_Win());


		// The camera returns to its normal position before the field transition or the end-of-area
		// handling starts.
		yield return StartCoroutine(BattleDataManager.Ins.battleManager.cameraLookAndScaleControll.ToNormalPositionCamera());

        BattleDataManager.Ins.battleManager.battleBgManager.friendLabel.alpha = 0f;
        // There are more fields in the area, so the transition to the next field runs.
        if (cur_Field_id < max_Field_id)
		{
            int finishCard = BattleDataManager.Ins.finishCharacterCardId;
            // A card id of 0 means there is no finishing character, so the portrait and speech are
            // left unchanged.
            if (finishCard != 0)
            {
                // 화면 아래 부분에 캐릭터 이미지 출현
                this.FinishCharacterSpeach(finishCard);

                // 다음 필드로 넘어가는동안 finishCharcter의 Atlas Load
                // Effect_SubReward 뒤로 가면서 Resource.UnLoad가 실행되기 때문에 그 호출되기 전에 Load함
                this.FinishCharacterLoadAtlas(finishCard);
            }

			// Unit Dead 제거
			for(int i = 0; i< BattleDataManager.Ins.all_Unit_List.Count; i++)
			{
				// Every P2 unit is removed from the list and destroyed. The index steps back after
				// each removal so the element that slid into slot i is not skipped.
				BattleUnitCtr buc = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
				if(buc.unitTeam == State.UNIT_TEAM.P2)
				{
					GameObject deadUnit = BattleDataManager.Ins.all_Unit_List[i];
					BattleDataManager.Ins.all_Unit_List.Remove(deadUnit);
					Destroy(deadUnit);
					i--;
				}
			}

			// 스펠 "LEADER_SKILL_TYPE.HEAL_BY_NEXT_FIELD" 발동된 상태라면 P1 카드 회복
			if(BattleDataManager.Ins.leaderSkillType == State.LEADER_SKILL_TYPE.HEAL_BY_NEXT_FIELD )
			{
				for(int l = 0; l< BattleDataManager.Ins.all_Unit_List.Count; l++)
				{
					BattleUnitCtr healTargetBattleUnitCtr = BattleDataManager.Ins.all_Unit_List[l].GetComponent<BattleUnitCtr>();
					if(healTargetBattleUnitCtr.unitTeam == State.UNIT_TEAM.P1 && healTargetBattleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
					{
						// Skill information
						ref_leaderskill leaderSkillInfo = BattleDataManager.Ins.leaderSkillInfo;
						// get target info
						player_card targetCard = healTargetBattleUnitCtr._cardInfo;

						// show Buff Effect
						healTargetBattleUnitCtr.battleUnitBuff.battleBuffView.HOTEffectEnable();					
						// do Heal
						AttackObjectInfo healInfo = new AttackObjectInfo();
						// Heals a percentage of the card's hp. Example: hp 2000 with value1 15
						// gives 2000 × 15 × 0.01 = 300. The result is truncated to int on the next
						// line.
						float healValue = targetCard.hp * leaderSkillInfo.value1 * 0.01f;
						healInfo.heal = (int)healValue;
						healInfo.shot_cnt = 1;
						healInfo.attackType = State.ATTACK_TYPE.HEAL_SKILL;
						healInfo.tfAttackRandPos = Vector3.zero;
						// The attack source is set to this manager's object, not to another unit.
						healInfo.go_Target = this.gameObject;
						healInfo.attributeType = State.ATTRIBUTE_TYPE.NEUTRAL;
						healTargetBattleUnitCtr.AttackObjectReceived(healInfo);
					}
				}
				// A single 0.3 s pause follows the heal pass, so the heal effects start before the
				// transition continues.
				yield return new WaitForSeconds(0.3f);
			}

			// NEXTFIELD is set before GameNextField and the move effect, so the battle manager
			// sees the transition state.
			BattleDataManager.Ins.battleState = State.BATTLE_STATE.NEXTFIELD;
			BattleDataManager.Ins.battleManager.GameNextField();

			StartCoroutine(BattleDataManager.Ins.battleManager.battleBgManager.SetMoveNextFieldEffect(true));
			
			// First label pass shows the field just cleared, before the increment. Example:
			// leaving field 1 of 3 gives "< 1 / 3 >" under the area name, in NGUI colour markup.
			StringBuilder fieldInfoString = new StringBuilder();
			fieldInfoString.Append("[21EAEE]");
			fieldInfoString.Append(MissionDataManager.Ins.selectMissonInfo.area_name);
			fieldInfoString.Append("\n\n< ");
			fieldInfoString.Append(cur_Field_id);
			fieldInfoString.Append(" / ");
			fieldInfoString.Append(max_Field_id);
			fieldInfoString.Append(" >");
			label_FieldInfo.text = fieldInfoString.ToString();
			// The builder is emptied after each use so the next label starts from a blank string.
			fieldInfoString.Remove(0,fieldInfoString.Length);

			// Both sides are cast to float; integer division would give 0 for every field before
			// the last.
			slider_Field_Progress.value = (float)cur_Field_id/(float)max_Field_id;
			
			fieldInfoString.Append(cur_Field_id);
			fieldInfoString.Append(" / ");
			fieldInfoString.Append(max_Field_id);
			labelFieldInfoInBattle.text = fieldInfoString.ToString();
			fieldInfoString.Remove(0,fieldInfoString.Length);
			
			// After the increment, currentFieldList[cur_Field_id - 1] is the next field's record.
			cur_Field_id ++;
			yield return StartCoroutine(SetFieldInfo(currentFieldList[cur_Field_id-1].field_id));

            // Fades the panel in over 0.3 s and waits, frame by frame, until the tween disables
            // itself.
            TweenAlpha ta = TweenAlpha.Begin(go_NextFieldInfo, 0.3f, 1f);
            while (ta.enabled)
            {
                yield return null;
            }

            // Moves the slider from the old field to the new one in 0.05 steps, one step per
            // frame. Example: from 1 to 2 with max 3 takes about 20 frames and moves the bar from
            // 0.333 to 0.667.
            while (tempCurFieldid < cur_Field_id)
			{
				tempCurFieldid += 0.05f;
				slider_Field_Progress.value = tempCurFieldid/max_Field_id;
				yield return null;
			}
			
			// Second label pass shows the incremented number, for example "< 2 / 3 >".
			fieldInfoString.Append("[21EAEE]");
			fieldInfoString.Append(MissionDataManager.Ins.selectMissonInfo.area_name);
			fieldInfoString.Append("\n\n< ");
			fieldInfoString.Append(cur_Field_id);
			fieldInfoString.Append(" / ");
			fieldInfoString.Append(max_Field_id);
			fieldInfoString.Append(" >");
			
			label_FieldInfo.text = fieldInfoString.ToString();
			fieldInfoString.Remove(0,fieldInfoString.Length);
			
			fieldInfoString.Append(cur_Field_id);
			fieldInfoString.Append(" / ");
			fieldInfoString.Append(max_Field_id);
			labelFieldInfoInBattle.text = fieldInfoString.ToString();
			fieldInfoString.Remove(0,fieldInfoString.Length);

			yield return new WaitForSeconds(1.5f);

			// Fades the panel back out over 0.3 s before the units are hidden.
			TweenAlpha ta_2 = TweenAlpha.Begin(go_NextFieldInfo, 0.3f, 0f); 
            while (ta_2.enabled)
			{
				yield return null;
			}

			for(int i = 0; i< BattleDataManager.Ins.all_Unit_List.Count; i++)
			{
				BattleUnitCtr buc = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
				if(buc.unitTeam == State.UNIT_TEAM.P1 && buc.unitLife != State.UNIT_LIFE.DEAD)
				{
					// Hides each living P1 unit; the fixed 0.7 s wait below gives the hide
					// coroutines time to run.
					StartCoroutine(buc.UnitHide());
				}
			}
			yield return new WaitForSeconds(0.7f);;

			BattleDataManager.Ins.battleManager.battleSkillControl.ShowSkillSlot();

			for(int k = 0; k < BattleDataManager.Ins.all_Unit_List.Count; k++)
			{
				BattleUnitCtr buc = BattleDataManager.Ins.all_Unit_List[k].GetComponent<BattleUnitCtr>();
				if(buc.unitTeam == State.UNIT_TEAM.P1)
				{
					// Stun and silence are refreshed on every P1 unit, dead or alive, before the
					// next field begins.
					buc.GetComponent<BattleUnitBuff>().UpdateStunAndSilence();

				}
			}

			// The finish flag is cleared before the next field starts, so the CheckUnitAlive call
			// at the end of GameReady can end the new field.
			_IsBattleFinish = false;
			yield return StartCoroutine(BattleDataManager.Ins.battleManager.battleBgManager.SetMoveNextFieldEffect(false));

            // The friend label fades back in over 0.6 s, then the state becomes READY and the
            // battle manager is told to set up the next field.
            TweenAlpha.Begin(BattleDataManager.Ins.battleManager.battleBgManager.friendLabel.gameObject, 0.6f, 1f);
			BattleDataManager.Ins.battleState = State.BATTLE_STATE.READY;
			BattleDataManager.Ins.battleManager.GameReady();
		}
		else
		{
            // Final field of the area: the finishing character is cleared so it does not carry
            // over.
            BattleDataManager.Ins.finishCharacterCardId = 0;

            // A tutorial demo skips rewards and dialogue. It turns auto battle off, both in memory
            // and in the stored setting, then ends with WIN.
            if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.TUTORIAL_DEMO)
            {
                TutorialDataManager.Ins.tutorialCtr.gameObject.SetActive(true);
                BattleDataManager.Ins.battlePlayerAutoSkill = false;
                PlayerPrefs.SetInt("autoBattle", 0);
                BattleDataManager.Ins.battleState = State.BATTLE_STATE.WIN;
                BattleDataManager.Ins.battleManager.GameOverWIN();
            
                yield break;
            }    

            // The friend label object is destroyed outright here rather than faded, and the state
            // becomes ALLFIELDWIN.
            Destroy(BattleDataManager.Ins.battleManager.battleBgManager.friendLabel.gameObject);
			BattleDataManager.Ins.battleState = State.BATTLE_STATE.ALLFIELDWIN;

            if (BattleDataManager.Ins.battleManager.battleBgManager.normalBackgroundEffect != null)
            {
                BattleDataManager.Ins.battleManager.battleBgManager.normalBackgroundEffect.SetActive(false);
            }
            for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
			{
				BattleUnitCtr targetBattleUnitCtr = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
				if(targetBattleUnitCtr.unitTeam == State.UNIT_TEAM.P1 && targetBattleUnitCtr.unitLife != State.UNIT_LIFE.DEAD)
				{
					StartCoroutine(BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>().UnitHide());
				}

				if(targetBattleUnitCtr.unitTeam == State.UNIT_TEAM.P1)
				{
					// Last-field experience goes to every P1 unit, including dead ones. Only the
					// living ones are hidden.
					targetBattleUnitCtr.LastFieldClearGiveExp();

				}
			}
			
			if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.TUTORIAL_DEMO)
			{
				StartCoroutine(ShowRewardBox());
			}
			else if (refArea.area_type != 3 && BattleDataManager.Ins.battleType != State.BATTLE_TYPE.PVP)
			{
				
				// Dialogue records of the current player, and the area's reference dialogues, both
				// in list order.
				List<pl_dialogue> _myDialogueList = MissionDataManager.Ins.playerDialogueInfo.Where(r=>r.player_uid == UserDataManager.Ins.player_uid).ToList();
				
				List<ref_dialogue> refDialogueList = InitGameManager.Ins.data_ref_dialogue_list.Where(r=>r.area_id == refArea.area_id).ToList();

				// The story path applies only to areas with a nonzero fortress_id and exactly two
				// reference dialogues. Raids qualify only when entered from the map, through the
				// next branch.
				if(refArea.fortress_id != 0
				   && refDialogueList.Count() == 2
				   && BattleDataManager.Ins.battleType != State.BATTLE_TYPE.RAID
				   )
				{
					// 이벤트 처리 List중에서 마지막 에리어의 대사에 도달하지 않았는지 검사
					for(int i = 0; i<_myDialogueList.Count; i ++)
					{
						pl_dialogue temp = _myDialogueList[i];
						// If the player has already seen the area's second dialogue, rewards are
						// shown at once and readOK stops the story from playing.
						if(temp.dialogue_id == refDialogueList[1].dialogue_id)
						{
							readOK = 1;
							StartCoroutine(ShowRewardBox());
						}
					}
					
					if(readOK != 1 && cur_Field_id == max_Field_id)
					{
						// Marks that every field is cleared, waits 1 s, then builds the dialogue
						// and polls once a second until it reports all lines done before showing
						// rewards.
						MissionDataManager.Ins.selectDialogueInfo.isAllFieldClear = 1;
						yield return new WaitForSeconds(1f);
						
						yield return StartCoroutine (createDialogue(refArea));
						
						while(true)
						{
							yield return new WaitForSeconds(1f);
							if(MissionDataManager.Ins.selectDialogueInfo.isAllDialogueDone){
								break;
							}
						}
						
						StartCoroutine(ShowRewardBox());
					}
				}
				else if(refArea.fortress_id != 0
				        && refDialogueList.Count() == 2
				        && BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID
				        && BattleDataManager.Ins.isFromMap == true
				        )
				{
					// 이벤트 처리 List중에서 마지막 에리어의 대사에 도달하지 않았는지 검사
					for(int i = 0; i<_myDialogueList.Count; i ++)
					{
						pl_dialogue temp = _myDialogueList[i];
						if(temp.dialogue_id == refDialogueList[1].dialogue_id)
						{
							readOK = 1;
							StartCoroutine(ShowRewardBox());
						}
					}
					
					if(readOK != 1 && cur_Field_id == max_Field_id)
					{
						MissionDataManager.Ins.selectDialogueInfo.isAllFieldClear = 1;
						yield return new WaitForSeconds(1f);
						
						yield return StartCoroutine (createDialogue(refArea));
						
						while(true)
						{
							yield return new WaitForSeconds(1f);
							if(MissionDataManager.Ins.selectDialogueInfo.isAllDialogueDone){
								break;
							}
						}
						
						StartCoroutine(ShowRewardBox());
					}
				}
				else
				{
					// 카드 스토리 이벤트가 없는 지역이면 단순 리스트만 출력.
					StartCoroutine(ShowRewardBox());
				}
			}
			else if(refArea.area_type == 3 && BattleDataManager.Ins.battleType == State.BATTLE_TYPE.CARDSTORY)
			{
				// Takes the last area in list order that shares this area's quest. refArea comes
				// from the same list, so the list is never empty.
				ref_area tempArea = InitGameManager.Ins.data_ref_area_list.Where(r=>r.quest_id == refArea.quest_id).ToList().Last();
				//마지막 카드 스토리 일 경우에 대사를 출력함
				if(refArea.area_id == tempArea.area_id)
				{
					MissionDataManager.Ins.selectDialogueInfo.isAllFieldClear = 1;
					yield return StartCoroutine (createDialogue(refArea));
					
					while(true)
					{
						yield return new WaitForSeconds(1f);
						if(MissionDataManager.Ins.selectDialogueInfo.isAllDialogueDone){
							break;
						}
					}
					StartCoroutine(ShowRewardBox());
				}
				else
				{
					StartCoroutine(ShowRewardBox());
				}
			}else if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.PVP)
			{
				// A PvP win reports 1 to the battle manager; no reward box is shown here.
				BattleDataManager.Ins.battleManager.PVPBattleResult(1);
			}
			else
			{
				StartCoroutine(ShowRewardBox());
			}
		}
	}

	/// <summary>
	/// Settles the area stars, then plays the reward box animations one after another. If there is
	/// no box to show, or this is a tutorial demo, it ends straight away with WIN. Touch input on
	/// the popup is enabled only after the last box animation finishes.
	/// </summary>
	private IEnumerator ShowRewardBox()
	{
		if( PlayerPrefs.GetInt("vibration") != 1) 
		{
			Handheld.Vibrate();
		}
		// Null when the player has no record for this area, in which case no stars are set.
		// SingleOrDefault throws if there are several records.
		PlayerAreaInfo tempPlayerAreaInfo = MissionDataManager.Ins.playerAreaInfo.Where(r=>r.area_id == MissionDataManager.Ins.selectMissonInfo.area_id).SingleOrDefault();
		
		// Stars are awarded only for area types 1, 6 and 7, and each star only if the stored
		// record still has it at 0.
		if(tempPlayerAreaInfo != null && (refArea.area_type == 1 || refArea.area_type == 6 || refArea.area_type == 7))
		{
			if(tempPlayerAreaInfo.star_victory.Equals(0))
			{
				BattleDataManager.Ins.star_victory = 1; 
			}
			if(tempPlayerAreaInfo.star_my_friend.Equals(0))
			{
				//아군부대일때, 플레이어 캐릭터가 이긴다
				if(BattleDataManager.Ins.isFriendWith.Equals(FRIEND_TYPE.CURRENT_FRIEND) || BattleDataManager.Ins.isFriendWith.Equals(FRIEND_TYPE.RECOMMEND_FRIEND))
				{
					BattleDataManager.Ins.star_my_friend = 1;
				}
			}
			if(tempPlayerAreaInfo.star_all_live == 0)
			{
				if(BattleDataManager.Ins.numberOfStartUnit == BattleDataManager.Ins.numberOfEndUnit)
				{
					BattleDataManager.Ins.star_all_live = 1;
				}
			}
		}
		
		
		// A boxOrder of 0 means no boxes to show; the else branch then finishes the battle
		// directly.
		if(RewardDataManager.Ins.boxOrder != 0 && BattleDataManager.Ins.battleType != State.BATTLE_TYPE.TUTORIAL_DEMO)
		{
			PF_ShowRewardBox = Instantiate(PrefabManager.Ins.PF_ShowRewardBox) as GameObject;
			PF_ShowRewardBox.transform.parent = GameObject.Find ("UIRoot").gameObject.transform;
			PF_ShowRewardBox.transform.localPosition = Vector3.zero;
			PF_ShowRewardBox.transform.localScale = Vector3.one;
			// The touch prompt is hidden while the boxes animate; it and the collider are switched
			// on after the last animation.
			PF_ShowRewardBox.transform.FindChild("labelTouch").gameObject.SetActive(false);
			UIEventListener.Get(PF_ShowRewardBox).onClick = ShowBattleResult;

			// Boxes fill scene slots from RewardBox1 upwards. Example: with box 1 absent and boxes
			// 2 and 3 present, box 2 uses RewardBox1 and box 3 uses RewardBox2. The reward type
			// and count arrays are still read at indexes 1 and 2.
			if(RewardDataManager.Ins.beingBox1)
			{
				rewardBox1 = GameObject.Find("RewardBox1").gameObject;
				
				// Each box animation is awaited in turn, so boxes open one at a time.
				yield return StartCoroutine(rewardBox1.GetComponent<RewardBoxCtr>().AnimationEnd(RewardDataManager.Ins.battleResultRewardType[0],RewardDataManager.Ins.battleResultRewardCount[0]));
			}
			if(RewardDataManager.Ins.beingBox2)
			{
				if(RewardDataManager.Ins.beingBox1 == false)
				{
					rewardBox2 = GameObject.Find("RewardBox1").gameObject;
				}
				else
				{
					rewardBox2 = GameObject.Find("RewardBox2").gameObject;
				}
				yield return StartCoroutine(rewardBox2.GetComponent<RewardBoxCtr>().AnimationEnd(RewardDataManager.Ins.battleResultRewardType[1],RewardDataManager.Ins.battleResultRewardCount[1]));
			}
			if(RewardDataManager.Ins.beingBox3)
			{
				if(RewardDataManager.Ins.beingBox1 == false)
				{
					if(RewardDataManager.Ins.beingBox2 == false)
					{
						rewardBox3 = GameObject.Find("RewardBox1").gameObject;
					}
					else
					{
						rewardBox3 = GameObject.Find("RewardBox2").gameObject;
					}
				}
				else if(RewardDataManager.Ins.beingBox2 == false)
				{
					rewardBox3 = GameObject.Find("RewardBox2").gameObject;
				}
				
				else
				{
					rewardBox3 = GameObject.Find("RewardBox3").gameObject;
				}
				yield return StartCoroutine(rewardBox3.GetComponent<RewardBoxCtr>().AnimationEnd(RewardDataManager.Ins.battleResultRewardType[2],RewardDataManager.Ins.battleResultRewardCount[2]));
			}

			// With auto replay, the result is closed 2 s after the last box without waiting for a
			// tap.
			if(BattleDataManager.Ins.isAutoReplay > 0)
			{
				yield return new WaitForSeconds(2f);
				ShowBattleResult(PF_ShowRewardBox);
			}
			
		}
		else
		{
			BattleDataManager.Ins.battleState = State.BATTLE_STATE.WIN;
			BattleDataManager.Ins.battleManager.GameOverWIN();
		}

		// Null only when the no-box branch ran. Otherwise the popup becomes tappable here.
		if(PF_ShowRewardBox != null)
		{
			PF_ShowRewardBox.transform.FindChild("labelTouch").gameObject.SetActive(true);
			PF_ShowRewardBox.GetComponent<BoxCollider>().enabled = true;
		}
		
		// ========================================================================================
		// tutorial for battle result
		if(UserDataManager.Ins.userData.tutorial2 == 4)
		{
			// The tutorial step runs only when tutorial2 is 4. It finds its controller by the
			// clone name of the tutorial button under the top panel.
			StartCoroutine(SceneManager.Ins.topPanel.transform.FindChild("PF_TutorialButton(Clone)").GetComponent<TutorialCtr>().CoTutorial_4());
		}
		
	}
	
	/// <summary>
	/// Click handler for the reward popup. Each tap either grants one pending reward card or, when
	/// none remain, destroys the popup and boxes and finishes with WIN. The collider is switched
	/// off first so a second tap is ignored while this runs.
	/// </summary>
	public void ShowBattleResult(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// if get reward unit card, touch reward card
		if(RewardDataManager.Ins.showCardCount > 0)
		{
			// Single throws if the gacha table does not contain exactly one entry with this fixed
			// id.
			ref_gacha targetGachaInfo = InitGameManager.Ins.data_ref_gacha.Where(r=>r.gacha_id == 791001).Single();
			GachaDataManager.Ins.BuyGachaForReward(targetGachaInfo,RewardDataManager.Ins.showCardID[RewardDataManager.Ins.showCardCount]);
			
			// dec animationed card count
			RewardDataManager.Ins.showCardCount --;
			// The collider is switched back on so the next tap can take the next card.
			go.GetComponent<BoxCollider>().enabled = true;
			// With auto replay there is no further tap, so the popup and boxes are cleared and the
			// battle ends after granting this single card.
			if(BattleDataManager.Ins.isAutoReplay > 0)
			{
				Destroy(go);
				if(RewardDataManager.Ins.beingBox1)
				{
					Destroy(rewardBox1);
				}
				if(RewardDataManager.Ins.beingBox2)
				{
					Destroy(rewardBox2);
				}
				if(RewardDataManager.Ins.beingBox3)
				{
					Destroy(rewardBox3);
				}
				BattleDataManager.Ins.battleState = State.BATTLE_STATE.WIN;
				BattleDataManager.Ins.battleManager.GameOverWIN();
			}
		}
		// touch end
		else if(RewardDataManager.Ins.showCardCount == 0)
		{
			// if result show, destroy(resultObj)
			if(GameObject.Find("PF_RewardCardResult(Clone)") != null)
			{
				Destroy(GameObject.Find("PF_RewardCardResult(Clone)").gameObject);
			}
			// destroy reward popup
			Destroy(go);
			// destroy reward box
			if(RewardDataManager.Ins.beingBox1)
			{
				Destroy(rewardBox1);
			}
			if(RewardDataManager.Ins.beingBox2)
			{
				Destroy(rewardBox2);
			}
			if(RewardDataManager.Ins.beingBox3)
			{
				Destroy(rewardBox3);
			}
			
			// Go Next
			BattleDataManager.Ins.battleState = State.BATTLE_STATE.WIN;
			BattleDataManager.Ins.battleManager.GameOverWIN();
		}
	}
	
	/// <summary>
	/// Creates a new empty GameObject holding a DialogueCtr and waits until its createDialogue
	/// coroutine finishes. Completion of the whole dialogue is signalled separately through
	/// selectDialogueInfo.isAllDialogueDone. The object is not destroyed here.
	/// </summary>
	private IEnumerator createDialogue(ref_area area)
	{
		GameObject go = new GameObject();
		
		DialogueCtr dialogueCtr = go.AddComponent<DialogueCtr>() as DialogueCtr;
		
		yield return StartCoroutine(dialogueCtr.createDialogue(area));
	}
	
	/// <summary>
	/// Sets up the current field. It waits a frame, builds both teams, plays the card entry spin,
	/// readies every unit, plays the start banner, then switches to GAMEPLAY. The CheckUnitAlive at
	/// the end catches a field that begins with one side empty; for example, a field whose NPC ids
	/// are all zero or below leaves p2_cnt at 0 and goes straight to the win path.
	/// </summary>
	public IEnumerator GameReady()
	{
		yield return null;

		// Passes the real field_id of the current position; SetFieldInfo only makes sure
		// max_Field_id is set.
		yield return StartCoroutine(SetFieldInfo(currentFieldList[cur_Field_id-1].field_id));
		yield return StartCoroutine(SetUnit());
        yield return StartCoroutine(CoUnitEnterAnimation());
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			BattleUnitCtr buc = BattleDataManager.Ins.all_Unit_List[i].GetComponent<BattleUnitCtr>();
 			if( buc != null)
			{
				buc.ChangeStateReady();
			}
			if(BattleDataManager.Ins.leaderSkillType != State.LEADER_SKILL_TYPE.NONE && buc.unitTeam == State.UNIT_TEAM.P1)
			{
				// Buff icons are shown only for P1 units, and only when a leader skill is active.
				buc.battleUnitBuff.battleBuffView.ShowAllBuffIcon();
			}
		}
		yield return StartCoroutine(Effect_StartText());
		
		BattleDataManager.Ins.battleState = State.BATTLE_STATE.GAMEPLAY;
		BattleDataManager.Ins.battleManager.GamePlay();
		CheckUnitAlive();
	}

	/// <summary>
	/// Waits a frame, then fills max_Field_id from the field list if Start has not done so yet.
	/// </summary>
	private IEnumerator SetFieldInfo(int field_id)
	{
		yield return null;

		if(max_Field_id == 0)
		{
            max_Field_id = currentFieldList.Count;
        }
	}
	
	/// <summary>
	/// Spins each living, non-boss card three full turns about Y over 1 s, starting a new card
	/// every 0.1 s, then waits for the last card's tween. With isOnlyPlayerOne set, P2 units are
	/// skipped. It then checks P1 and P2 passive leader skills and waits 1.5 s instead of 1 s when
	/// one of them fires.
	/// </summary>
	private IEnumerator CoUnitEnterAnimation(bool isOnlyPlayerOne = false)
	{
        // Keeps only the most recently created tweener. Since that card starts last, waiting on it
        // covers all the earlier spins.
        Holoville.HOTween.Tweener tweener = null;
		float animationTime = 1f;

		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
        {
			GameObject goTargetUnit = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buc = goTargetUnit.GetComponent<BattleUnitCtr>();

			if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				continue;
			}
			if(buc.unitLife == State.UNIT_LIFE.DEAD)
			{
				continue;
			}
			if(isOnlyPlayerOne && buc.unitTeam == State.UNIT_TEAM.P2)
			{
				continue;
			}
			GameObject goCard = goTargetUnit.transform.FindChild("CardMini").gameObject;

            UISprite targetCardBack = null;
            UISprite targetEffect = null;
			GameObject cardShowEffect = null;
			Transform tmp = null;
            TweenParms parms = new TweenParms();

			// Each unit's flash sprite, card back and particle effect are optional and stay null
			// when missing. SpinEnd and SpinShowBackCard skip the null ones.
			tmp = goTargetUnit.transform.FindChild("whiteEffect");
			if(tmp != null)
			{
                targetEffect = tmp.GetComponent<UISprite>();
			}
			tmp = goCard.transform.FindChild("CardBack");
			if(tmp != null)
			{
                targetCardBack = tmp.GetComponent<UISprite>();
			}
			tmp = goTargetUnit.transform.FindChild("cardShowEffect");
			if(tmp != null)
			{
				cardShowEffect = tmp.gameObject;
			}
			// Restores full opacity, since SetP1Unit and SetNpcUnit create units with alpha 0 so
			// they stay hidden until this point.
			goTargetUnit.GetComponent<UIWidget>().alpha = 1f;

            // 1080 degrees is three full turns. The back sprite is activated only when it exists,
            // because the update callback toggles it.
            parms.Prop("localEulerAngles", Vector3.up * 1080f);

            if (targetCardBack != null)
            {
                targetCardBack.gameObject.SetActive(true);

                // The back card comes first and the card second; SpinShowBackCard reads the parms
                // array in that order.
                parms.OnUpdate(SpinShowBackCard, targetCardBack, goCard);
            }

            // The argument order here, flash, back, particle and card, is the order SpinEnd reads
            // from parms.
            parms.OnComplete(SpinEnd, targetEffect, targetCardBack, cardShowEffect, goCard);
            tweener = HOTween.To(goCard.transform, animationTime, parms);

            StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BATTLE_CARD_INTRO));
            // 0.1 s stagger between cards. With six cards the last one starts 0.5 s after the
            // first.
            yield return new WaitForSeconds(0.1f);
		}

        yield return StartCoroutine(tweener.WaitForCompletion());

		bool isPassiveSkillActive = false;
		for(int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
		{
			GameObject goTargetUnit = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buc = goTargetUnit.GetComponent<BattleUnitCtr>();

			if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				continue;
			}
			if(buc.unitLife == State.UNIT_LIFE.DEAD)
			{
				continue;
			}
			if(isOnlyPlayerOne && buc.unitTeam == State.UNIT_TEAM.P2)
			{
				continue;
			}
			
			// A passive fires only if the card has a leader skill whose record also has skill_type
			// 250003. SingleOrDefault throws if more than one record matches.
			if(buc._cardInfo.leader_skill != 0)
			{
				ref_leaderskill passiveSkill = null;
				passiveSkill = InitGameManager.Ins.data_ref_leaderskill.SingleOrDefault(x=> x.skill_id == buc._cardInfo.leader_skill && x.skill_type == 250003);
				
				if(passiveSkill != null)
				{
					switch(passiveSkill.skill_id)
					{
					case 244001:
					case 244002:
					case 244003:
						
						// These three skill ids show the ATTACK_UP message, and only in RAID
						// battles; every other match is ignored.
						if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.RAID)
						{
							isPassiveSkillActive = true;
							buc.battleUnitBuff.battleBuffView.ShowBuffMessage(State.BUFF_TYPE.ATTACK_UP);
						}
						break;
					}
				}
			}
		}
		if(isPassiveSkillActive == false)
		{
			yield return new WaitForSeconds(1f);
		}
		else
		{
			yield return new WaitForSeconds(1.5f);
		}
	}


	/// <summary>
	/// Called when a card's spin ends. It sizes the white flash to the card frame and pulses it,
	/// hides the back sprite and plays the reveal particles. Example: a 106×118 frame gives a
	/// 107×126 flash (×1.01 and ×1.07, truncated).
	/// </summary>
	private void SpinEnd(TweenEvent aData)
	{
        UISprite spriteEffect = ((object[])aData.parms)[0] as UISprite;
        UISprite spriteBackCard = ((object[])aData.parms)[1] as UISprite;
		GameObject cardShowEffect = ((object[])aData.parms)[2] as GameObject;
		GameObject goCardFrame = ((object[])aData.parms)[3] as GameObject;
		UISprite sprFrame = goCardFrame.transform.FindChild("Spr_Frame").GetComponent<UISprite>();
		int width = (int)(sprFrame.width * 1.01f);
		int height = (int)(sprFrame.height * 1.07f);

        if (spriteEffect != null)
        {
            spriteEffect.width = width;
            spriteEffect.height = height;
            // Two yoyo loops of 0.3 s take the flash alpha up to 1 and back to its starting value.
            HOTween.To(spriteEffect, 0.3f, new TweenParms().Prop("alpha", 1f).Loops(2, LoopType.Yoyo));
            spriteEffect.transform.position = goCardFrame.transform.position;
        }
        if (spriteBackCard != null)
        {
            spriteBackCard.gameObject.SetActive(false);
        }
		if(cardShowEffect != null)
		{
			// Uses the legacy particleSystem shortcut on the effect object, which assumes a
			// ParticleSystem component on its root.
			cardShowEffect.particleSystem.Play();
		}
	}

	/// <summary>
	/// Per-frame callback during the spin. It shows the back and hides the front while the card
	/// faces away.
	/// </summary>
	private void SpinShowBackCard(TweenEvent aData)
	{
		GameObject goUnit = ((object[])aData.parms)[1] as GameObject;
        UISprite spriteBackCard = ((object[])aData.parms)[0] as UISprite;
		UISprite sprFrame = goUnit.transform.FindChild("Spr_Frame").GetComponent<UISprite>();

        // Unity reports localEulerAngles.y in 0 to 360, so the 1080-degree spin passes through the
        // back-facing range three times.
        float yValue = goUnit.transform.localEulerAngles.y;

        // Strictly between 90 and 270 degrees the card faces away from the camera. At 180 the back
        // is shown; exactly at 90 or 270 the front is shown.
        if (yValue > 90f && yValue < 270f)
        {
            spriteBackCard.alpha = 1f;
            sprFrame.alpha = 0f;
        }
        else
        {
            spriteBackCard.alpha = 0f;
            sprFrame.alpha = 1f;
        }
	}
	
	/// <summary>
	/// Stops every HOTween tween, waits a frame, then builds the P1 side for the battle type
	/// followed by the P2 side for the current field. For a boss raid it first shows the cut scene
	/// and waits for it to close.
	/// </summary>
	private IEnumerator SetUnit()
	{
		HOTween.Kill();

        yield return null;
		if(BattleDataManager.Ins.battleType == State.BATTLE_TYPE.TUTORIAL_DEMO)
		{
			// The P1 builders receive cur_Field_id, the position in the field list. Any value
			// above 1 makes them keep the existing P1 units instead of creating new ones.
			SetP1TutorialDemo(cur_Field_id);
			//작은 카드로 띄우기
		}
        else if (BattleDataManager.Ins.battleType == State.BATTLE_TYPE.PVP)
        {
            SetP1PVPUnit(cur_Field_id);
        }
		else
		{
			// create P1 units
			SetP1Unit(cur_Field_id);
		}
		// create P2 units
		switch(BattleDataManager.Ins.battleType)
		{
		case State.BATTLE_TYPE.RAID:
			if(BattleDataManager.Ins.raidAreaType != State.RAID_AREA_TYPE.NORMAL)
			{
				// Starts loading the boss dialogue without waiting for it, while the cut scene
				// plays.
				StartCoroutine(LocalDatabaseAccess.Ins.GetRaidBossDialogue());
				
				GameObject go = Instantiate(PrefabManager.Ins.PF_RaidBossCutScene) as GameObject;
				go.transform.parent = GameObject.Find("UIRoot").transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				
				// Waits until the cut scene object has been destroyed before the boss music starts
				// and the boss is placed.
				while(go != null)
				{
					yield return null;
				}
				
				StartCoroutine(SoundManager.Instance.PlayBGM(refArea.sound_id));
				SetRaidBossUnit(currentFieldList[cur_Field_id-1].field_id);
			}
			else
			{
				SetNpcUnit(currentFieldList[cur_Field_id-1].field_id);
			}
			break;
        
		case State.BATTLE_TYPE.PVE:
		case State.BATTLE_TYPE.CARDSTORY:
		case State.BATTLE_TYPE.DUNGEON:
		case State.BATTLE_TYPE.MINE:
		case State.BATTLE_TYPE.LAB:
		case State.BATTLE_TYPE.TUTORIAL_DEMO:
			SetNpcUnit(currentFieldList[cur_Field_id-1].field_id);
			break;
		case State.BATTLE_TYPE.PVP:
			SetPVPEnemyUnit(currentFieldList[cur_Field_id-1].field_id);
			break;
		// Battle types not listed create no P2 units, so the CheckUnitAlive at the end of
		// GameReady sees zero P2.
		default:
			break;
		}
	}

	/// <summary>
	/// Shows the revive effect at the centre of the six P1 slots, then raises one pillar per living
	/// P1 unit at 0.15 s intervals. The whole effect is destroyed about 1 s after the last pillar.
	/// </summary>
	private IEnumerator CoRebirthAnimation()
	{
		yield return null;
		
		List<GameObject> goPillarEffect = new List<GameObject>();
		
		// Averages the six slot positions; 0.1666 is an approximation of 1/6.
		Vector3 targetPos = (BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[0].transform.position +
		                     BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[1].transform.position +
		                     BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[2].transform.position +
		                     BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[3].transform.position +
		                     BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[4].transform.position +
		                     BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[5].transform.position) * 0.1666f;
		
		GameObject goRebirthEffect = Instantiate(PrefabManager.Ins.PF_BattleRebirthEffect) as GameObject;
		goRebirthEffect.transform.parent = BattleDataManager.Ins.battleManager.battleBgManager.uiRoot.transform;
		goRebirthEffect.transform.localScale = Vector3.one;
		goRebirthEffect.transform.localRotation = Quaternion.identity;
		goRebirthEffect.transform.position = targetPos;
		ParticleSystem markEffect = goRebirthEffect.transform.FindChild("Sub1").particleSystem;
		
		// Collects the pillar objects under Sub2. The loop below uses one per living P1 unit, so
		// Sub2 needs at least that many children.
		for(int i = 0; i < goRebirthEffect.transform.FindChild("Sub2").transform.childCount; i++)
		{
			goPillarEffect.Add(goRebirthEffect.transform.FindChild("Sub2").transform.GetChild(i).gameObject);
		}
		
		// A single particle is emitted for the central mark, followed by a 0.5 s wait.
		markEffect.Emit(1);
		yield return new WaitForSeconds(0.5f);
		
		int effectCnt = 0;
		for(int i= 0; i < BattleDataManager.Ins.all_Unit_List.Count;i++)
		{
			GameObject goTargetUnit = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buc = goTargetUnit.GetComponent<BattleUnitCtr>();
			
			if(buc.unitType == State.UNIT_TYPE.RAID_BOSS)
			{
				continue;
			}
			if(buc.unitLife == State.UNIT_LIFE.DEAD)
			{
				continue;
			}
			if(buc.unitTeam == State.UNIT_TEAM.P2)
			{
				continue;
			}
			
			goPillarEffect[effectCnt].SetActive(true);
			goPillarEffect[effectCnt].transform.position = goTargetUnit.transform.position;
			// Each pillar is placed on its unit, then lifted by 380 in its parent's local space.
			goPillarEffect[effectCnt].transform.localPosition += (Vector3.up * 380);
			effectCnt ++;
			yield return new WaitForSeconds(0.15f);
		}
		
		yield return new WaitForSeconds(1f);
		Destroy(goRebirthEffect);
	}

	/// <summary>
	/// Clears P1 skills, starts the revive coroutine on every P1 unit in the list, dead or alive,
	/// and hands off to StartRebirthAnimation to resume play.
	/// </summary>
	private void SetP1Rebirth()
	{
		BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1Skill();
		
		
		for(int i= 0; i < BattleDataManager.Ins.all_Unit_List.Count;i++)
		{
			GameObject goTargetUnit = BattleDataManager.Ins.all_Unit_List[i];
			BattleUnitCtr buc = goTargetUnit.GetComponent<BattleUnitCtr>();
			if(goTargetUnit != null && buc.unitTeam == State.UNIT_TEAM.P1)
			{
				StartCoroutine(buc.UnitRebirth());
			}
		}
		
		StartCoroutine(StartRebirthAnimation());
	}
	
	/// <summary>
	/// Waits for the rebirth effect, then resets the P1 skill control and icons and returns to
	/// GAMEPLAY. The CheckUnitAlive at the end lets a still-empty side end the field again.
	/// </summary>
	private IEnumerator StartRebirthAnimation ()
	{
		yield return StartCoroutine(CoRebirthAnimation());
		
		_IsBattleFinish = false;
		BattleDataManager.Ins.battleManager.battleSkillControl.UpdateActiveSkillControlP1();
		BattleDataManager.Ins.battleManager.battleSkillControl.SkillIconP1Reset();
		BattleDataManager.Ins.battleState = State.BATTLE_STATE.GAMEPLAY;
		BattleDataManager.Ins.battleManager.GamePlay();
		CheckUnitAlive();
		
	}
	
	/// <summary>
	/// Replaces the player's team with a reinforcement deck. P1 objects are dropped from
	/// all_Unit_List (this method does not destroy them), the leader skill is recomputed from the
	/// reinforcement leader card, and new P1 card objects are built for each deck slot. The
	/// reinforcement animation then restarts play.
	/// </summary>
	private void SetP1Reinforce( pl_carddeck aReinforceCarddeck , List<player_card> aReinforceCardList )
	{
		BattleDataManager.Ins.battleManager.battleSkillControl.ResetFriendPortrait();
		BattleDataManager.Ins.battleManager.battleSkillControl.DestroyP1Skill();
		
		// Keeps only the P2 units, so the new P1 units appended below are the only P1 entries in
		// the list.
		List<GameObject> unitList = new List<GameObject>();
		
		for(int i= 0; i < BattleDataManager.Ins.all_Unit_List.Count;i++)
		{
			GameObject targetUnit = BattleDataManager.Ins.all_Unit_List[i];
			if( targetUnit != null && targetUnit.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P2)
			{
				unitList.Add(targetUnit);
			}
		}
		
		BattleDataManager.Ins.all_Unit_List.Clear();
		BattleDataManager.Ins.all_Unit_List = unitList;
		
		ref_card leaderCard = BattleDataManager.Ins.reinforceLeaderCard;
		// If no leader skill record matches, the type becomes NONE and the skill info null. A
		// match maps groups of three ids to a skill type, and any other id falls back to STATE_UP.
		if( InitGameManager.Ins.data_ref_leaderskill.Exists(x=> x.skill_id == leaderCard.leader_skill))
		{
			ref_leaderskill leaderSkillInfo = InitGameManager.Ins.data_ref_leaderskill.Single(
				x=> x.skill_id == leaderCard.leader_skill);
			BattleDataManager.Ins.leaderSkillInfo = leaderSkillInfo;
			switch(leaderSkillInfo.skill_id)
			{
				case 243001:
				case 243002:
				case 243003:
					BattleDataManager.Ins.leaderSkillType = State.LEADER_SKILL_TYPE.REWARD_RATIO_UP;
					break;
				case 243004:
				case 243005:
				case 243006:
					BattleDataManager.Ins.leaderSkillType = State.LEADER_SKILL_TYPE.GET_LUNA_UP;
					break;
				case 243007:
				case 243008:
				case 243009:
					BattleDataManager.Ins.leaderSkillType = State.LEADER_SKILL_TYPE.HEAL_BY_NEXT_FIELD;
					break;
				case 243010:
				case 243011:
				case 243012:
					BattleDataManager.Ins.leaderSkillType = State.LEADER_SKILL_TYPE.SKILL_COOL_TIME_REDUCE;
					break;
				default:
					BattleDataManager.Ins.leaderSkillType = State.LEADER_SKILL_TYPE.STATE_UP;
					break;
			}
		}
		else
		{
			BattleDataManager.Ins.leaderSkillType = State.LEADER_SKILL_TYPE.NONE;
			BattleDataManager.Ins.leaderSkillInfo = null;
		}
		
		BattleDataManager.Ins.battleManager.boosterCtr.AllDestroyBoosterEffect();
		
		StringBuilder sb = new StringBuilder();
		// Deck index 0 is skipped. Slot i goes to p1_Position[i-1] and is named Unit_p1_i.
		// Example: i = 3 uses p1_Position[2], the name "Unit_p1_3", widget depth 13 and unit
		// position 2.
		for(int i = 1 ; i < aReinforceCarddeck.ps_cardUid.Length ; i++ )
		{
			// Deck ids that do not match a card in the reinforcement list leave their slot empty.
			player_card tempCardInfo = aReinforceCardList.Where(r => r.card_uid == aReinforceCarddeck.ps_cardUid[i]).SingleOrDefault();
			if(tempCardInfo == null)
			{
				continue;
			}

				// calculate with proper enchants <card, equipment, leaderskill>
			if(BattleDataManager.Ins.leaderSkillType != State.LEADER_SKILL_TYPE.NONE)
			{
                // Stats are recalculated with the reinforcement equipment, and with the leader
                // skill only when one is active.
                CardDataManager.Ins.CalculateCardStatForReinforce(tempCardInfo, BattleDataManager.Ins.reinforceEquipment, BattleDataManager.Ins.leaderSkillInfo);
			}
			else
			{
                CardDataManager.Ins.CalculateCardStatForReinforce(tempCardInfo, BattleDataManager.Ins.reinforceEquipment, null);
			}
			
			GameObject go = NGUITools.AddChild(go_CardLeft, PrefabManager.Ins.PF_CardMini );
			go.transform.localPosition = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[i-1].transform.localPosition;
			go.transform.localScale = new Vector3(0.8f,0.8f,1f);
			sb.Append("Unit_p1_");
			sb.Append(i);
			go.name = sb.ToString();
			sb.Remove(0,sb.Length);
			// Unlike SetP1Unit, the widget alpha is not set to 0 here, so reinforcement cards are
			// visible as soon as they are created.
			go.AddComponent<UIWidget>().depth = 10+i;

            // White flash sprite that SpinEnd resizes and pulses. It starts transparent at depth
            // 25, above the card.
            UISprite whiteSpriteEffect = NGUITools.AddSprite(go, BattleDataManager.Ins.battleManager.BattleAtlas, "white_bg");
            whiteSpriteEffect.width = 119;
            whiteSpriteEffect.height = 132;
            whiteSpriteEffect.depth = 25;
            whiteSpriteEffect.name = "whiteEffect";
			whiteSpriteEffect.gameObject.layer = LayerMask.NameToLayer ("GUI");
			whiteSpriteEffect.alpha = 0;

			// Back face for the entry spin, added under CardMini and kept inactive.
			// CoUnitEnterAnimation activates it and SpinEnd deactivates it.
			UISprite sprMiniCardBack = NGUITools.AddSprite(go.transform.FindChild("CardMini").gameObject, BattleDataManager.Ins.battleManager.BattleAtlas, "mini_card_frame_back");
			sprMiniCardBack.width = 106;
			sprMiniCardBack.height = 118;
			sprMiniCardBack.depth = 18;
			sprMiniCardBack.name = "CardBack";
			sprMiniCardBack.gameObject.layer = LayerMask.NameToLayer ("GUI");
			sprMiniCardBack.alpha = 0;
			sprMiniCardBack.gameObject.SetActive(false);
			
			GameObject cardShowEffect = Instantiate(PrefabManager.Ins.PF_CardShowEffect) as GameObject;
			cardShowEffect.transform.parent = go.transform;
			cardShowEffect.transform.localPosition = Vector3.zero;
			cardShowEffect.transform.localScale = Vector3.one;
			cardShowEffect.name  = "cardShowEffect";
			
			CardMiniInfoCtr cardInfoCtr = go.AddComponent<CardMiniInfoCtr>();
			cardInfoCtr.UpdateCardInfo(tempCardInfo);
			
			GameObject targetGunFireSpr = Instantiate(PrefabManager.Ins.PF_GunfireSpr) as GameObject;
			targetGunFireSpr.name = "GunFireSpr";
			targetGunFireSpr.transform.parent = go.transform;
			// P1 muzzle flash sits to the right of the card and is not rotated; the P2 builders
			// mirror it to the left.
			targetGunFireSpr.transform.localPosition = new Vector3(40f,10f,0f);
			targetGunFireSpr.transform.localScale = new Vector3(1f,1f,1f);
			targetGunFireSpr.GetComponent<UISprite>().depth = 30;
			
			GameObject go_UnitBottomInfo = Instantiate(PrefabManager.Ins.PF_CardMiniBottomInfo ) as GameObject;
			go_UnitBottomInfo.transform.parent = go.transform;
			go_UnitBottomInfo.transform.localPosition = new Vector3(-42,-75f,0f);
			go_UnitBottomInfo.transform.localScale = new Vector3(1.3f,1.3f,1f);
			
			BoxCollider boxColider = go.AddComponent<BoxCollider>();
			boxColider.size = new Vector3(100f,100f,1f);
			
			BattleUnitCtr tempUnitCtr = go.AddComponent<BattleUnitCtr>();
			tempUnitCtr.unitSpeed = tempCardInfo.speed;
			tempUnitCtr.unitTeam = State.UNIT_TEAM.P1;
			tempUnitCtr.unitType = State.UNIT_TYPE.PLAYER;
			tempUnitCtr.unitPosition = (State.UNIT_POSITION)(i-1);
			tempUnitCtr.unitLife = State.UNIT_LIFE.ALIVE;
			// Every reinforcement unit is flagged as a friend unit.
			tempUnitCtr.isFriend = true;
			tempUnitCtr._cardInfo = tempCardInfo;
			
			BattleUnitBottomInfoCtr battleBottonInfoCtr = go_UnitBottomInfo.AddComponent<BattleUnitBottomInfoCtr>();
			battleBottonInfoCtr.UpdateBottomInfo(tempCardInfo);
			battleBottonInfoCtr.battleUnitCtr = tempUnitCtr;
			
			// booster setting
			BattleDataManager.Ins.battleManager.boosterCtr.SetPlayerBoosterEffect(go);
			
			// add to unit list
			BattleDataManager.Ins.all_Unit_List.Add(go);
		}
		
		// The active skill list is rebuilt from the reinforcement cards before the skill control
		// is updated.
		BattleDataManager.Ins.battleManager.LoadReinforceSkillList(aReinforceCardList);
		BattleDataManager.Ins.battleManager.battleSkillControl.UpdateActiveSkillControlP1();
		StartCoroutine(StartReinforceAnimation());
		
		
	}
	
	/// <summary>
	/// Waits for the shared revive effect, then returns to GAMEPLAY and rechecks both sides. Unlike
	/// the rebirth path, the skill icons are not reset.
	/// </summary>
	private IEnumerator StartReinforceAnimation ()
	{
		yield return StartCoroutine(CoRebirthAnimation());
		
		_IsBattleFinish = false;
		
		BattleDataManager.Ins.battleState = State.BATTLE_STATE.GAMEPLAY;
		BattleDataManager.Ins.battleManager.GamePlay();
		CheckUnitAlive();
		
	}
	
	/// <summary>
	/// Builds the player's six-slot team on the first field only. On later fields it just keeps the
	/// P1 objects already in all_Unit_List and drops everything else from the list.
	/// </summary>
	private void SetP1Unit(int field_id)
	{
		pl_carddeck cardDeckInfo ;
		
		// Called with cur_Field_id, so any field after the first reuses the surviving units.
		if(field_id > 1)
		{
			List<GameObject> unitList = new List<GameObject>();
			for(int i= 0; i < BattleDataManager.Ins.all_Unit_List.Count;i++)
			{
				// AI 봇이 아닌 경우만..
				GameObject targetUnit = BattleDataManager.Ins.all_Unit_List[i];
				if( targetUnit != null && targetUnit.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P1)
				{
					unitList.Add(targetUnit);
				}
			}
			BattleDataManager.Ins.all_Unit_List = unitList;
			return;
		}
		
		// get deck data
		if(BattleDataManager.Ins.isFriendWith == FRIEND_TYPE.NONE)
		{
			// Uses the player's selected deck when fighting without a friend, otherwise the deck
			// prepared for the friend battle. Single throws unless exactly one deck has the
			// selected number.
			cardDeckInfo = CardDeckDataManager.Ins.cardDeckInfoList.Where(r => r.deck_no == CardDeckDataManager.Ins.selectedCardDeckNo).Single();
		}
		else
		{
			cardDeckInfo = BattleDataManager.Ins.carddeckWithFriend;
		}
		
		// Counts non-empty deck slots 1 to 6 as the starting unit count for the all-live star, so
		// the deck array needs at least seven entries.
		for(int i = 1 ; i < 7 ; i++ )
		{
			if( cardDeckInfo.ps_cardUid[i] != 0 )
			{
				BattleDataManager.Ins.numberOfStartUnit++;
			}
		}
		
		List<player_card> targetCardList = new List<player_card>();
		// The lookup pool is the player's own cards plus the friend card, so a slot can resolve to
		// the friend's card.
		targetCardList.AddRange(CardDataManager.Ins.cardInfoList);
		if(BattleDataManager.Ins.friendCard != null)
		{
			targetCardList.Add(BattleDataManager.Ins.friendCard);
		}

		StringBuilder sb = new StringBuilder();
		for(int i = 1 ; i < cardDeckInfo.ps_cardUid.Length ; i++ )
		{
			player_card tempCardInfo = targetCardList.Where(r => r.card_uid == cardDeckInfo.ps_cardUid[i]).SingleOrDefault();
			if(tempCardInfo == null)
			{
				continue;
			}

			GameObject go = NGUITools.AddChild(go_CardLeft, PrefabManager.Ins.PF_CardMini );
			go.transform.localPosition = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[i-1].transform.localPosition;
			go.transform.localScale = new Vector3(0.8f,0.8f,1f);
			sb.Append("Unit_p1_");
			sb.Append(i);
			go.name = sb.ToString();
			sb.Remove(0,sb.Length);
            UIWidget tempWidget = go.AddComponent<UIWidget>();
            tempWidget.depth = 10 + i;
            // Created at alpha 0; CoUnitEnterAnimation sets it to 1 when the card spins in.
            tempWidget.alpha = 0;

            UISprite whiteSpriteEffect = NGUITools.AddSprite(go, BattleDataManager.Ins.battleManager.BattleAtlas, "white_bg");
            whiteSpriteEffect.width = 119;
            whiteSpriteEffect.height = 132;
            whiteSpriteEffect.depth = 25;
            whiteSpriteEffect.name = "whiteEffect";
			whiteSpriteEffect.gameObject.layer = LayerMask.NameToLayer ("GUI");
			whiteSpriteEffect.alpha = 0;
			
			UISprite sprMiniCardBack = NGUITools.AddSprite(go.transform.FindChild("CardMini").gameObject, BattleDataManager.Ins.battleManager.BattleAtlas, "mini_card_frame_back");
			sprMiniCardBack.width = 106;
			sprMiniCardBack.height = 118;
			sprMiniCardBack.depth = 18;
			sprMiniCardBack.name = "CardBack";
			sprMiniCardBack.gameObject.layer = LayerMask.NameToLayer ("GUI");
			sprMiniCardBack.alpha = 0;
			sprMiniCardBack.gameObject.SetActive(false);
			

			
			GameObject cardShowEffect = Instantiate(PrefabManager.Ins.PF_CardShowEffect) as GameObject;
			cardShowEffect.transform.parent = go.transform;
			cardShowEffect.transform.localPosition = Vector3.zero;
			cardShowEffect.transform.localScale = Vector3.one;
			cardShowEffect.name  = "cardShowEffect";
			
			// Compared by reference: only the friend card object has its stats recalculated with
			// the friend's equipment, and the friend label is moved under its CardMini.
			if(tempCardInfo == BattleDataManager.Ins.friendCard)
			{
				// calculate with proper enchants <card, equipment, leaderskill>
				if(BattleDataManager.Ins.leaderSkillType == State.LEADER_SKILL_TYPE.NONE)
				{
					CardDataManager.Ins.CalculateCardStatForReinforce(tempCardInfo, BattleDataManager.Ins.friendEquipment, null);
				}
				else
				{
					CardDataManager.Ins.CalculateCardStatForReinforce(tempCardInfo, BattleDataManager.Ins.friendEquipment,BattleDataManager.Ins.leaderSkillInfo);
				}

                // set AI FriendLable
                BattleDataManager.Ins.battleManager.battleBgManager.friendLabel.transform.parent = go.transform.FindChild("CardMini");
            }
			
			CardMiniInfoCtr cardInfoCtr = go.AddComponent<CardMiniInfoCtr>();
			cardInfoCtr.UpdateCardInfo(tempCardInfo);
			
			GameObject targetGunFireSpr = Instantiate(PrefabManager.Ins.PF_GunfireSpr) as GameObject;
			targetGunFireSpr.name = "GunFireSpr";
			targetGunFireSpr.transform.parent = go.transform;
			targetGunFireSpr.transform.localPosition = new Vector3(40f,10f,0f);
			targetGunFireSpr.transform.localScale = new Vector3(1f,1f,1f);
			targetGunFireSpr.GetComponent<UISprite>().depth =30;
			
			GameObject go_UnitBottomInfo = Instantiate(PrefabManager.Ins.PF_CardMiniBottomInfo ) as GameObject;
			go_UnitBottomInfo.transform.parent = go.transform;
			go_UnitBottomInfo.transform.localPosition = new Vector3(-42f,-75f,0f);
			go_UnitBottomInfo.transform.localScale = new Vector3(1.3f,1.3f,1f);
			
			BoxCollider boxColider = go.AddComponent<BoxCollider>();
			boxColider.size = new Vector3(100f,100f,1f);
			
			BattleUnitCtr tempUnitCtr = go.AddComponent<BattleUnitCtr>();
			tempUnitCtr.unitSpeed = tempCardInfo.speed;
			tempUnitCtr.unitTeam = State.UNIT_TEAM.P1;
			tempUnitCtr.unitType = State.UNIT_TYPE.PLAYER;
			tempUnitCtr.unitPosition = (State.UNIT_POSITION)(i-1);
			// isFriend is set only when isFriendWith is not CURRENT_FRIEND. In that case only the
			// slot equal to friendSlotNumber is marked; otherwise the component keeps its default
			// value.
			if(BattleDataManager.Ins.isFriendWith !=FRIEND_TYPE.CURRENT_FRIEND)
			{
				if(BattleDataManager.Ins.friendSlotNumber == i)
				{
					tempUnitCtr.isFriend = true;
				}
				else
				{
					tempUnitCtr.isFriend = false;
				}
			}
			tempUnitCtr._cardInfo = tempCardInfo;
			
			BattleUnitBottomInfoCtr battleBottonInfoCtr = go_UnitBottomInfo.AddComponent<BattleUnitBottomInfoCtr>();
			battleBottonInfoCtr.UpdateBottomInfo(tempCardInfo);
			battleBottonInfoCtr.battleUnitCtr = tempUnitCtr;
			// booster setting
			BattleDataManager.Ins.battleManager.boosterCtr.SetPlayerBoosterEffect(go);
			
			// add to unit list
			BattleDataManager.Ins.all_Unit_List.Add(go);
			
			// Non-empty slots join cardInBattleList, except slot 3.
			if(cardDeckInfo.ps_cardUid[i] != 0 && i != 3 )
			{
				BattleDataManager.Ins.cardInBattleList.Add(go);
			}
		}
		
		BattleDataManager.Ins.battleManager.battleSkillControl.UpdateActiveSkillControlP1();
	}

    /// <summary>
    /// PvP version of SetP1Unit. It takes the deck from the selected PvP deck, does not count
    /// starting units and leaves the card widgets visible. Placement, naming, friend handling and
    /// the slot-3 exclusion from cardInBattleList match SetP1Unit.
    /// </summary>
    private void SetP1PVPUnit(int field_id)
    {
        pl_carddeck cardDeckInfo;

        if (field_id > 1)
        {
            List<GameObject> unitList = new List<GameObject>();
            for (int i = 0; i < BattleDataManager.Ins.all_Unit_List.Count; i++)
            {
                // AI 봇이 아닌 경우만..
                GameObject targetUnit = BattleDataManager.Ins.all_Unit_List[i];
                if (targetUnit != null && targetUnit.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P1)
                {
                    unitList.Add(targetUnit);
                }
            }
            BattleDataManager.Ins.all_Unit_List = unitList;
            return;
        }

        // Single throws unless exactly one PvP deck has the selected number.
        cardDeckInfo = PVPDataManager.Ins.pvpCardDeck_List.Where(r => r.deck_no == PVPDataManager.Ins.selectedPVPCardDeckNo).Single();

        List<player_card> targetCardList = new List<player_card>();
        targetCardList.AddRange(CardDataManager.Ins.cardInfoList);
        if (BattleDataManager.Ins.friendCard != null)
        {
            targetCardList.Add(BattleDataManager.Ins.friendCard);
        }

        StringBuilder sb = new StringBuilder();
        for (int i = 1; i < cardDeckInfo.ps_cardUid.Length; i++)
        {
            player_card tempCardInfo = targetCardList.Where(r => r.card_uid == cardDeckInfo.ps_cardUid[i]).SingleOrDefault();
            if (tempCardInfo == null)
            {
                continue;
            }

            GameObject go = NGUITools.AddChild(go_CardLeft, PrefabManager.Ins.PF_CardMini);
            go.transform.localPosition = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[i - 1].transform.localPosition;
            go.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            sb.Append("Unit_p1_");
            sb.Append(i);
            go.name = sb.ToString();
            sb.Remove(0, sb.Length);
            UIWidget tempWidget = go.AddComponent<UIWidget>();
            tempWidget.depth = 10 + i;
            UISprite whiteSpriteEffect = NGUITools.AddSprite(go, BattleDataManager.Ins.battleManager.BattleAtlas, "white_bg");
            whiteSpriteEffect.width = 119;
            whiteSpriteEffect.height = 132;
            whiteSpriteEffect.depth = 25;
            whiteSpriteEffect.name = "whiteEffect";
            whiteSpriteEffect.gameObject.layer = LayerMask.NameToLayer("GUI");
            whiteSpriteEffect.alpha = 0;

            UISprite sprMiniCardBack = NGUITools.AddSprite(go.transform.FindChild("CardMini").gameObject, BattleDataManager.Ins.battleManager.BattleAtlas, "mini_card_frame_back");
            sprMiniCardBack.width = 106;
            sprMiniCardBack.height = 118;
            sprMiniCardBack.depth = 18;
            sprMiniCardBack.name = "CardBack";
            sprMiniCardBack.gameObject.layer = LayerMask.NameToLayer("GUI");
            sprMiniCardBack.alpha = 0;
            sprMiniCardBack.gameObject.SetActive(false);

            GameObject cardShowEffect = Instantiate(PrefabManager.Ins.PF_CardShowEffect) as GameObject;
            cardShowEffect.transform.parent = go.transform;
            cardShowEffect.transform.localPosition = Vector3.zero;
            cardShowEffect.transform.localScale = Vector3.one;
            cardShowEffect.name = "cardShowEffect";

            if (tempCardInfo == BattleDataManager.Ins.friendCard)
            {
                // calculate with proper enchants <card, equipment, leaderskill>
                if (BattleDataManager.Ins.leaderSkillType == State.LEADER_SKILL_TYPE.NONE)
                {
                    CardDataManager.Ins.CalculateCardStatForReinforce(tempCardInfo, BattleDataManager.Ins.friendEquipment, null);
                }
                else
                {
                    CardDataManager.Ins.CalculateCardStatForReinforce(tempCardInfo, BattleDataManager.Ins.friendEquipment, BattleDataManager.Ins.leaderSkillInfo);
                }

                // set AI FriendLable
                BattleDataManager.Ins.battleManager.battleBgManager.friendLabel.transform.parent = go.transform.FindChild("CardMini");
            }

            CardMiniInfoCtr cardInfoCtr = go.AddComponent<CardMiniInfoCtr>();
            cardInfoCtr.UpdateCardInfo(tempCardInfo);

            GameObject targetGunFireSpr = Instantiate(PrefabManager.Ins.PF_GunfireSpr) as GameObject;
            targetGunFireSpr.name = "GunFireSpr";
            targetGunFireSpr.transform.parent = go.transform;
            targetGunFireSpr.transform.localPosition = new Vector3(40f, 10f, 0f);
            targetGunFireSpr.transform.localScale = new Vector3(1f, 1f, 1f);
            targetGunFireSpr.GetComponent<UISprite>().depth = 30;

            GameObject go_UnitBottomInfo = Instantiate(PrefabManager.Ins.PF_CardMiniBottomInfo) as GameObject;
            go_UnitBottomInfo.transform.parent = go.transform;
            go_UnitBottomInfo.transform.localPosition = new Vector3(-42f, -75f, 0f);
            go_UnitBottomInfo.transform.localScale = new Vector3(1.3f, 1.3f, 1f);

            BoxCollider boxColider = go.AddComponent<BoxCollider>();
            boxColider.size = new Vector3(100f, 100f, 1f);

            BattleUnitCtr tempUnitCtr = go.AddComponent<BattleUnitCtr>();
            tempUnitCtr.unitSpeed = tempCardInfo.speed;
            tempUnitCtr.unitTeam = State.UNIT_TEAM.P1;
            tempUnitCtr.unitType = State.UNIT_TYPE.PLAYER;
            tempUnitCtr.unitPosition = (State.UNIT_POSITION)(i - 1);
            if (BattleDataManager.Ins.isFriendWith != FRIEND_TYPE.CURRENT_FRIEND)
            {
                if (BattleDataManager.Ins.friendSlotNumber == i)
                {
                    tempUnitCtr.isFriend = true;
                }
                else
                {
                    tempUnitCtr.isFriend = false;
                }
            }
            tempUnitCtr._cardInfo = tempCardInfo;

            BattleUnitBottomInfoCtr battleBottonInfoCtr = go_UnitBottomInfo.AddComponent<BattleUnitBottomInfoCtr>();
            battleBottonInfoCtr.UpdateBottomInfo(tempCardInfo);
            battleBottonInfoCtr.battleUnitCtr = tempUnitCtr;
            // booster setting
            BattleDataManager.Ins.battleManager.boosterCtr.SetPlayerBoosterEffect(go);

            // add to unit list
            BattleDataManager.Ins.all_Unit_List.Add(go);

            if (cardDeckInfo.ps_cardUid[i] != 0 && i != 3)
            {
                BattleDataManager.Ins.cardInBattleList.Add(go);
            }
        }

        BattleDataManager.Ins.battleManager.battleSkillControl.UpdateActiveSkillControlP1();
    }

    /// <summary>
    /// Builds the PvP opponent from the enemy deck's slots 1 to 6 into P2 positions 0 to 5. The
    /// card comes from pvpEnemyCard_List for a normal fight and from pvpEnemyAttack_CardList for a
    /// revenge fight. Each card slides in from an offset.
    /// </summary>
    private void SetPVPEnemyUnit(int field_id)
	{
		// Single throws if field_id is not in the field list.
		ref_field fieldInfo = BattleDataManager.Ins.data_ref_field_list.Where(r=>r.field_id == field_id).Single();

		StringBuilder sb = new StringBuilder(); 

		for(int i = 0; i < 6; i++)
		{
			// Deck slot i+1 fills P2 position i, and only uids above 0 create a unit.
			if(PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid[i+1] > 0)
			{
				int refCard_id = 0;

				if(!PVPDataManager.Ins.nowBattleisRevenge)
				{
                    refCard_id = PVPDataManager.Ins.pvpEnemyCard_List.Where(r => r.card_uid == PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid[i + 1]).Single().card_id; // 나를 공격 했던 세팅
				}
				else if(PVPDataManager.Ins.nowBattleisRevenge)
				{
                    refCard_id = PVPDataManager.Ins.pvpEnemyAttack_CardList.Where(r => r.card_uid == PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid[i + 1]).Single().card_id;// 내가 공격 했던 enemy Card
				}
				// Single throws if the enemy card's reference id is missing from the card table.
				ref_card targetCardInfo = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refCard_id).Single();
				GameObject go = NGUITools.AddChild(go_CardRight, PrefabManager.Ins.PF_CardMini );
				// Dead-effect object for this slot. It is fetched by index, which works because
				// units are appended after CardRight's original children.
				GameObject deadEffect = go_CardRight.transform.GetChild(i).gameObject;

				go.transform.localScale = new Vector3(0.8f,0.8f,1f);
				sb.Append("Unit_p2_");
				sb.Append(i);
				go.name = sb.ToString();
				sb.Remove(0,sb.Length);
                UIWidget tempWidget = go.AddComponent<UIWidget>();
                // Depth cycles by row: positions 0 to 5 get 10, 11, 12, 10, 11, 12.
                tempWidget.depth = 10 + i % 3;

                UISprite whiteSpriteEffect = NGUITools.AddSprite(go, BattleDataManager.Ins.battleManager.BattleAtlas, "white_bg");
                whiteSpriteEffect.width = 119;
                whiteSpriteEffect.height = 132;
                whiteSpriteEffect.depth = 25;
                whiteSpriteEffect.name = "whiteEffect";
                whiteSpriteEffect.gameObject.layer = LayerMask.NameToLayer ("GUI");
                whiteSpriteEffect.alpha = 0;
				
				UISprite sprMiniCardBack = NGUITools.AddSprite(go.transform.FindChild("CardMini").gameObject, BattleDataManager.Ins.battleManager.BattleAtlas, "mini_card_frame_back");
				sprMiniCardBack.width = 106;
				sprMiniCardBack.height = 118;
				sprMiniCardBack.depth = 18;
				sprMiniCardBack.name = "CardBack";
				sprMiniCardBack.gameObject.layer = LayerMask.NameToLayer ("GUI");
				sprMiniCardBack.alpha = 0;
				sprMiniCardBack.gameObject.SetActive(false);

				
				GameObject cardShowEffect = Instantiate(PrefabManager.Ins.PF_CardShowEffect) as GameObject;
				cardShowEffect.transform.parent = go.transform;
				cardShowEffect.transform.localPosition = Vector3.zero;
				cardShowEffect.transform.localScale = Vector3.one;
				cardShowEffect.name  = "cardShowEffect";
				
				BoxCollider boxColider = go.AddComponent<BoxCollider>();
				boxColider.size = new Vector3(100f,100f,1f);
				
				go.transform.localPosition = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[i].transform.localPosition;
				// The dead effect is moved onto this unit's slot so it plays in the right place.
				deadEffect.transform.localPosition = go.transform.localPosition;
				
				BattleUnitCtr tempUnitCtr = go.AddComponent<BattleUnitCtr>();
				tempUnitCtr.unitSpeed = targetCardInfo.speed;
				tempUnitCtr.unitTeam = State.UNIT_TEAM.P2;
				tempUnitCtr.unitType = State.UNIT_TYPE.NPC;
				tempUnitCtr.unitPosition = (State.UNIT_POSITION)i;
				tempUnitCtr.isFriend = false;
				tempUnitCtr.battleNpcUnitDeadEffect = deadEffect.GetComponent<BattleNpcUnitDeadEffect>();
				
				// From-tween: each card starts 200 right and 200 up from its slot and moves
				// linearly into place over 0.5 s.
				HOTween.From(go.transform, 0.5f,
				             new TweenParms()
				             .Prop("localPosition",
				                   BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[i].transform.localPosition + (new Vector3(200f,200f,0f)))
				             .Ease(EaseType.Linear));
				
				if(!PVPDataManager.Ins.nowBattleisRevenge)
				{
					tempUnitCtr._cardInfo = PVPDataManager.Ins.pvpEnemyCard_List.Where(r => r.card_uid == PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid[i+1]).Single();
				}
				else if(PVPDataManager.Ins.nowBattleisRevenge)
				{
					tempUnitCtr._cardInfo = PVPDataManager.Ins.pvpEnemyAttack_CardList.Where(r => r.card_uid == PVPDataManager.Ins.nowFightEnemy_CardDeck.ps_cardUid[i+1]).Single();
				}
				
				CardMiniInfoCtr cardInfoCtr = go.AddComponent<CardMiniInfoCtr>();
				cardInfoCtr.UpdateCardInfo(tempUnitCtr._cardInfo);

				// gun fire spr
				GameObject targetGunFireSpr = Instantiate(PrefabManager.Ins.PF_GunfireSpr) as GameObject;
				targetGunFireSpr.name = "GunFireSpr";
				targetGunFireSpr.transform.parent = go.transform;
				// Enemy muzzle flash sits to the left of the card and is rotated 180 degrees so it
				// points at the player side.
				targetGunFireSpr.transform.localPosition = new Vector3(-40f,10f,0f);
				targetGunFireSpr.transform.localScale = new Vector3(1f,1f,1f);
				targetGunFireSpr.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,180f));
				targetGunFireSpr.GetComponent<UISprite>().depth =30;
				
				GameObject go_UnitBottomInfo = Instantiate(PrefabManager.Ins.PF_CardMiniBottomInfo ) as GameObject;
				go_UnitBottomInfo.transform.parent = go.transform;
				go_UnitBottomInfo.transform.localPosition = new Vector3(-42f,-75f,0f);
				go_UnitBottomInfo.transform.localScale = new Vector3(1.3f,1.3f,1f);
				
				BattleUnitBottomInfoCtr battleBottonInfoCtr = go_UnitBottomInfo.AddComponent<BattleUnitBottomInfoCtr>();
				battleBottonInfoCtr.UpdateBottomInfo(tempUnitCtr._cardInfo);
				battleBottonInfoCtr.battleUnitCtr = tempUnitCtr;
				BattleDataManager.Ins.all_Unit_List.Add(go);
			}
		}
		// P2 skill control is refreshed once, after every enemy unit is in the list.
		BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillControlP2();
	}

	/// <summary>
	/// Places the single raid boss at P2 position 1. Its card is built from raidBossCard, with id
	/// and level taken from index 1 of the field's NPC arrays, and its stats are recalculated.
	/// </summary>
	private void SetRaidBossUnit(int field_id)
	{
		ref_field fieldInfo = BattleDataManager.Ins.data_ref_field_list.Where(r=>r.field_id == field_id).Single();

		ref_card cardInfo = BattleDataManager.Ins.raidBossCard;
			GameObject go = Instantiate(PrefabManager.Ins.PF_RaidBoss) as GameObject;
			
			go.transform.parent = go_CardRight.transform;
			go.transform.localPosition = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[1].transform.localPosition;
			go.transform.localScale = Vector3.one;
			go.name = "Unit_RaidBoss";
			
			UIWidget tempWidget = go.AddComponent<UIWidget>();
			// Depth 11 matches the middle value used for regular P2 slot rows.
			tempWidget.depth = 11;
	
			BoxCollider boxColider = go.AddComponent<BoxCollider>();
			boxColider.size = new Vector3(100f,100f,1f);
			
			BattleUnitCtr tempUnitCtr = go.AddComponent<BattleUnitCtr>();
			tempUnitCtr.unitSpeed = cardInfo.speed;
			tempUnitCtr.unitTeam = State.UNIT_TEAM.P2;
			tempUnitCtr.unitType = State.UNIT_TYPE.RAID_BOSS;
			tempUnitCtr.unitPosition = State.UNIT_POSITION.L1_2;
			tempUnitCtr.isFriend = false;
		tempUnitCtr._cardInfo = CardDataManager.Ins.ConvertRefCardToPlCard(cardInfo);
		// The card id and level come from index 1 of the parallel field_npc and field_npc_level
		// arrays, so both arrays need at least two entries.
		tempUnitCtr._cardInfo.card_id = fieldInfo.field_npc[1];
		tempUnitCtr._cardInfo.card_level = fieldInfo.field_npc_level[1];
		CardDataManager.Ins.CalCulateCardStat(tempUnitCtr._cardInfo);

		RaidBossInfoCtr bossInfoCtr = go.AddComponent<RaidBossInfoCtr>();
		bossInfoCtr.UpdateRaidBossInfoFromCardInfo(tempUnitCtr._cardInfo);

		// gun fire spr
		GameObject targetGunFireSpr = Instantiate(PrefabManager.Ins.PF_GunfireSpr) as GameObject;
		targetGunFireSpr.name = "GunFireSpr";
		targetGunFireSpr.transform.parent = go.transform;
		targetGunFireSpr.transform.localPosition = new Vector3(-40f,10f,0f);
		targetGunFireSpr.transform.localScale = Vector3.one;
		targetGunFireSpr.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,180f));
		targetGunFireSpr.GetComponent<UISprite>().depth =30;
		
		// The boss uses its own bottom-info prefab, placed at the boss origin rather than the card
		// offset used for regular units.
		GameObject go_UnitBottomInfo = Instantiate(PrefabManager.Ins.PF_RaidBossBottomInfo ) as GameObject;
		go_UnitBottomInfo.transform.parent = go.transform;
		go_UnitBottomInfo.transform.localPosition = Vector3.zero;
		go_UnitBottomInfo.transform.localScale = Vector3.one;
		
		BattleUnitBottomInfoCtr battleBottonInfoCtr = go_UnitBottomInfo.AddComponent<BattleUnitBottomInfoCtr>();
		battleBottonInfoCtr.UpdateBottomInfo(tempUnitCtr._cardInfo);
		battleBottonInfoCtr.battleUnitCtr = tempUnitCtr;
		BattleDataManager.Ins.all_Unit_List.Add(go);
		
		BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillControlRaidBoss();
	}
	/// <summary>
	/// Tutorial demo version of SetP1Unit. Deck entries here are reference card ids, not player
	/// card uids. Each one becomes a fresh player card at level 45 with enhance 5 and recalculated
	/// stats.
	/// </summary>
	private void SetP1TutorialDemo(int field_id)
	{
		if(field_id > 1)
		{
			List<GameObject> unitList = new List<GameObject>();
			for(int i= 0; i < BattleDataManager.Ins.all_Unit_List.Count;i++)
			{
				// AI 봇이 아닌 경우만..
				GameObject targetUnit = BattleDataManager.Ins.all_Unit_List[i];
				if( targetUnit != null && targetUnit.GetComponent<BattleUnitCtr>().unitTeam == State.UNIT_TEAM.P1)
				{
					unitList.Add(targetUnit);
				}
			}
			BattleDataManager.Ins.all_Unit_List = unitList;
			return;
		}
		
		int[] tempUid = TutorialDataManager.Ins.demoPlayerCardDeck.ps_cardUid;
		StringBuilder sb = new StringBuilder();
		for(int i = 1 ; i < TutorialDataManager.Ins.demoPlayerCardDeck.ps_cardUid.Length ; i++ )
		{
			int refCardId = tempUid[i];
			
			// A zero id leaves the slot empty; any other id must exist exactly once in the card
			// table or Single throws.
			if(refCardId == 0)
			{
				continue;
			}
			
			ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where( r=> r.card_id == refCardId).Single();

			player_card tempCardInfo = CardDataManager.Ins.ConvertRefCardToPlCard(refCard);
			tempCardInfo.card_id = refCard.card_id;
			tempCardInfo.card_level = 45;
			tempCardInfo.enhance_cnt = 5;
			CardDataManager.Ins.CalCulateCardStat(tempCardInfo);
			
			GameObject go = NGUITools.AddChild(go_CardLeft, PrefabManager.Ins.PF_CardMini );
			go.transform.localPosition = BattleDataManager.Ins.battleManager.battleBgManager.p1_Position[i-1].transform.localPosition;
			// Scales all three axes by 0.8, including z, which the other builders keep at 1.
			go.transform.localScale = Vector3.one * 0.8f;
			sb.Append("Unit_p1_");
			sb.Append(i);
			go.name = sb.ToString();
			sb.Remove(0,sb.Length);

            UIWidget tempWidget = go.AddComponent<UIWidget>();
            tempWidget.depth = 10 + i;
            UISprite whiteSpriteEffect = NGUITools.AddSprite(go, BattleDataManager.Ins.battleManager.BattleAtlas, "white_bg");
            whiteSpriteEffect.width = 119;
            whiteSpriteEffect.height = 132;
            whiteSpriteEffect.depth = 25;
            whiteSpriteEffect.name = "whiteEffect";
			whiteSpriteEffect.gameObject.layer = LayerMask.NameToLayer ("GUI");
			whiteSpriteEffect.alpha = 0;
			
			UISprite sprMiniCardBack = NGUITools.AddSprite(go.transform.FindChild("CardMini").gameObject, BattleDataManager.Ins.battleManager.BattleAtlas, "mini_card_frame_back");
			sprMiniCardBack.width = 106;
			sprMiniCardBack.height = 118;
			sprMiniCardBack.depth = 18;
			sprMiniCardBack.name = "CardBack";
			sprMiniCardBack.gameObject.layer = LayerMask.NameToLayer ("GUI");
			sprMiniCardBack.alpha = 0;
			sprMiniCardBack.gameObject.SetActive(false);
			
			GameObject cardShowEffect = Instantiate(PrefabManager.Ins.PF_CardShowEffect) as GameObject;
			cardShowEffect.transform.parent = go.transform;
			cardShowEffect.transform.localPosition = Vector3.zero;
			cardShowEffect.transform.localScale = Vector3.one;
			cardShowEffect.name  = "cardShowEffect";
			
			CardMiniInfoCtr cardInfoCtr = go.AddComponent<CardMiniInfoCtr>();
			cardInfoCtr.UpdateCardInfo(tempCardInfo);
			
			GameObject targetGunFireSpr = Instantiate(PrefabManager.Ins.PF_GunfireSpr) as GameObject;
			targetGunFireSpr.name = "GunFireSpr";
			targetGunFireSpr.transform.parent = go.transform;
			targetGunFireSpr.transform.localPosition = new Vector3(40f,10f,0f);
			targetGunFireSpr.transform.localScale = new Vector3(1f,1f,1f);
			targetGunFireSpr.GetComponent<UISprite>().depth =30;
			
			GameObject go_UnitBottomInfo = Instantiate(PrefabManager.Ins.PF_CardMiniBottomInfo ) as GameObject;
			go_UnitBottomInfo.transform.parent = go.transform;
			go_UnitBottomInfo.transform.localPosition = new Vector3(-42f,-75f,0f);
			go_UnitBottomInfo.transform.localScale = new Vector3(1.3f,1.3f,1f);
			
			BoxCollider boxColider = go.AddComponent<BoxCollider>();
			boxColider.size = new Vector3(100f,100f,1f);
			
			BattleUnitCtr tempUnitCtr = go.AddComponent<BattleUnitCtr>();
			tempUnitCtr.unitSpeed = tempCardInfo.speed;
			tempUnitCtr.unitTeam = State.UNIT_TEAM.P1;
			tempUnitCtr.unitType = State.UNIT_TYPE.PLAYER;
			tempUnitCtr.unitPosition = (State.UNIT_POSITION)(i-1);
			tempUnitCtr._cardInfo = tempCardInfo;
			
			BattleUnitBottomInfoCtr battleBottonInfoCtr = go_UnitBottomInfo.AddComponent<BattleUnitBottomInfoCtr>();
			battleBottonInfoCtr.UpdateBottomInfo(tempCardInfo);
			battleBottonInfoCtr.battleUnitCtr = tempUnitCtr;
			// booster setting
			BattleDataManager.Ins.battleManager.boosterCtr.SetPlayerBoosterEffect(go);
			// add to unit list
			BattleDataManager.Ins.all_Unit_List.Add(go);
		}
		BattleDataManager.Ins.battleManager.battleSkillControl.UpdateActiveSkillControlP1();
	}

	/// <summary>
	/// Creates one P2 card per positive entry in the field's NPC id list. The array index is the
	/// slot position, and the same index in field_npc_level gives the level.
	/// </summary>
	private void SetNpcUnit(int field_id)
	{
		ref_field fieldInfo = BattleDataManager.Ins.data_ref_field_list.Where(r=>r.field_id == field_id).Single();
		StringBuilder sb = new StringBuilder();
		for(int i = 0; i < fieldInfo.field_npc.Length; i ++)
		{
			// Ids of zero or below leave that slot empty.
			if(fieldInfo.field_npc[i] <= 0)
			{
				continue;
			}

			ref_card targetCardInfo = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == fieldInfo.field_npc[i]).Single();
			GameObject go = NGUITools.AddChild(go_CardRight, PrefabManager.Ins.PF_CardMini );
			GameObject deadEffect = go_CardRight.transform.GetChild(i).gameObject;
			
			go.transform.localScale = new Vector3(0.8f,0.8f,1f);
			sb.Append("Unit_p2_");
			sb.Append(i);
			go.name = sb.ToString();
			sb.Remove(0,sb.Length);

            UIWidget tempWidget = go.AddComponent<UIWidget>();
            tempWidget.depth = 10 + i % 3;
            // Created at alpha 0; CoUnitEnterAnimation makes it visible during the entry spin.
            tempWidget.alpha = 0;

            UISprite whiteSpriteEffect = NGUITools.AddSprite(go, BattleDataManager.Ins.battleManager.BattleAtlas, "white_bg");
            whiteSpriteEffect.width = 119;
            whiteSpriteEffect.height = 132;
            whiteSpriteEffect.depth = 25;
            whiteSpriteEffect.name = "whiteEffect";
			whiteSpriteEffect.gameObject.layer = LayerMask.NameToLayer ("GUI");
			whiteSpriteEffect.alpha = 0;
			
			UISprite sprMiniCardBack = NGUITools.AddSprite(go.transform.FindChild("CardMini").gameObject, BattleDataManager.Ins.battleManager.BattleAtlas, "mini_card_frame_back");
			sprMiniCardBack.width = 106;
			sprMiniCardBack.height = 118;
			sprMiniCardBack.depth = 18;
			sprMiniCardBack.name = "CardBack";
			sprMiniCardBack.gameObject.layer = LayerMask.NameToLayer ("GUI");
			sprMiniCardBack.alpha = 0;
			sprMiniCardBack.gameObject.SetActive(false);
			
			GameObject cardShowEffect = Instantiate(PrefabManager.Ins.PF_CardShowEffect) as GameObject;
			cardShowEffect.transform.parent = go.transform;
			cardShowEffect.transform.localPosition = Vector3.zero;
			cardShowEffect.transform.localScale = Vector3.one;
			cardShowEffect.name  = "cardShowEffect";
			
			BoxCollider boxColider = go.AddComponent<BoxCollider>();
			boxColider.size = new Vector3(100f,100f,1f);
			
			go.transform.localPosition = BattleDataManager.Ins.battleManager.battleBgManager.p2_Position[i].transform.localPosition;
			deadEffect.transform.localPosition = go.transform.localPosition;
			
			BattleUnitCtr tempUnitCtr = go.AddComponent<BattleUnitCtr>();
			tempUnitCtr.unitSpeed = targetCardInfo.speed;
			tempUnitCtr.unitTeam = State.UNIT_TEAM.P2;
			tempUnitCtr.unitType = State.UNIT_TYPE.NPC;
			tempUnitCtr.unitPosition = (State.UNIT_POSITION)i;
			tempUnitCtr.isFriend = false;
			tempUnitCtr.battleNpcUnitDeadEffect = deadEffect.GetComponent<BattleNpcUnitDeadEffect>();
			tempUnitCtr._cardInfo = CardDataManager.Ins.ConvertRefCardToPlCard(targetCardInfo);
			// The converted card takes its id from the field and its level from the parallel level
			// array, then has its stats recalculated.
			tempUnitCtr._cardInfo.card_id = fieldInfo.field_npc[i];
			tempUnitCtr._cardInfo.card_level = fieldInfo.field_npc_level[i];
			
			CardDataManager.Ins.CalCulateCardStat(tempUnitCtr._cardInfo);
			
			CardMiniInfoCtr cardInfoCtr = go.AddComponent<CardMiniInfoCtr>();
			cardInfoCtr.UpdateCardInfo(tempUnitCtr._cardInfo);
			
			GameObject targetGunFireSpr = Instantiate(PrefabManager.Ins.PF_GunfireSpr) as GameObject;
			targetGunFireSpr.name = "GunFireSpr";
			targetGunFireSpr.transform.parent = go.transform;
			targetGunFireSpr.transform.localPosition = new Vector3(-40f,10f,0f);
			targetGunFireSpr.transform.localScale = new Vector3(1f,1f,1f);
			targetGunFireSpr.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f,180f));
			targetGunFireSpr.GetComponent<UISprite>().depth =30;
			
			GameObject go_UnitBottomInfo = Instantiate(PrefabManager.Ins.PF_CardMiniBottomInfo ) as GameObject;
			go_UnitBottomInfo.transform.parent = go.transform;
			go_UnitBottomInfo.transform.localPosition = new Vector3(-42f,-75f,0f);
			go_UnitBottomInfo.transform.localScale = new Vector3(1.3f,1.3f,1f);
			BattleUnitBottomInfoCtr battleBottonInfoCtr = go_UnitBottomInfo.AddComponent<BattleUnitBottomInfoCtr>();
			battleBottonInfoCtr.UpdateBottomInfo(tempUnitCtr._cardInfo);
			battleBottonInfoCtr.battleUnitCtr = tempUnitCtr;
			BattleDataManager.Ins.all_Unit_List.Add(go);
		}
		BattleDataManager.Ins.battleManager.battleSkillControl.UpdateSkillControlP2();
	}
	
	/// <summary>
	/// Plays the start banner: fade in over 0.5 s, scale its three parts to full size, hold 1 s,
	/// then collapse them vertically while fading out over 0.25 s. The banner is destroyed and the
	/// booster moved back into place after it.
	/// </summary>
	private IEnumerator Effect_StartText()
	{
		GameObject goBattleStart = NGUITools.AddChild(BattleDataManager.Ins.battleManager.battleBgManager.uiRoot,PrefabManager.Ins.PF_BattleStart);
		goBattleStart.transform.localPosition = new Vector3(0,0,0);
		goBattleStart.transform.localScale = Vector3.one;
		
		GameObject SprBack = goBattleStart.transform.FindChild("SprBack").gameObject;
		GameObject SprEffect1 = goBattleStart.transform.FindChild("SprEffect1").gameObject;
		GameObject SprText = goBattleStart.transform.FindChild("SprText").gameObject;
		
		TweenAlpha ta = TweenAlpha.Begin(goBattleStart, 0.5f, 1f);
		while(ta.enabled)
		{
			yield return null;
		}
		TweenScale tsSprBack = TweenScale.Begin(SprBack, 0.3f, Vector3.one);
		TweenScale tsSprEffect1 = TweenScale.Begin(SprEffect1, 0.2f,Vector3.one);
		TweenScale tsSprText = TweenScale.Begin(SprText, 0.2f, Vector3.one);
		
		// NGUI tweens ignore Time.timeScale by default. Turning that off makes these scale steps
		// follow game speed.
		tsSprBack.ignoreTimeScale = false;
		tsSprText.ignoreTimeScale = false;
		tsSprEffect1.ignoreTimeScale = false;
		while(tsSprBack.enabled)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		
		TweenAlpha taPanel = TweenAlpha.Begin(goBattleStart, 0.25f,0f);
		// Collapsing y to 0 flattens each part; the effect sprite is also widened to 3 on x.
		TweenScale tsSprBack1 = TweenScale.Begin(SprBack, 0.25f, new Vector3(1f,0f,1f));
		TweenScale tsSprEffect2 = TweenScale.Begin(SprEffect1, 0.25f,new Vector3(3f,0f,1f));
		TweenScale tsSprText1 = TweenScale.Begin(SprText, 0.25f, new Vector3(1f,0f,1f));
		
		taPanel.ignoreTimeScale = false;
		tsSprBack1.ignoreTimeScale = false;
		tsSprText1.ignoreTimeScale = false;
		tsSprEffect2.ignoreTimeScale = false;
		while(taPanel.enabled)
		{
			yield return null;
		}
		NGUITools.Destroy(goBattleStart);
		// The booster is placed only after the banner is gone, so it appears when play begins.
		BattleDataManager.Ins.battleManager.boosterCtr.SetPosition();
	}
	
	/// <summary>
	/// Same banner sequence as the start text, using the win prefab; it does not move the booster
	/// afterwards.
	/// </summary>
	private IEnumerator Effect_Win()
	{
		GameObject goBattleWin = NGUITools.AddChild(BattleDataManager.Ins.battleManager.battleBgManager.uiRoot,PrefabManager.Ins.PF_BattleWin);
		goBattleWin.transform.localPosition = Vector3.zero;
		goBattleWin.transform.localScale = Vector3.one;
		
		GameObject SprBack = goBattleWin.transform.FindChild("SprBack").gameObject;
		GameObject SprEffect1 = goBattleWin.transform.FindChild("SprEffect1").gameObject;
		GameObject SprText = goBattleWin.transform.FindChild("SprText").gameObject;
		
		TweenAlpha ta = TweenAlpha.Begin(goBattleWin, 0.5f, 1f);
		while(ta.enabled)
		{
			yield return null;
		}
		TweenScale tsSprBack = TweenScale.Begin(SprBack, 0.3f, Vector3.one);
		TweenScale tsSprEffect1 = TweenScale.Begin(SprEffect1, 0.2f,Vector3.one);
		TweenScale tsSprText = TweenScale.Begin(SprText, 0.2f, Vector3.one);
		
		tsSprBack.ignoreTimeScale = false;
		tsSprText.ignoreTimeScale = false;
		tsSprEffect1.ignoreTimeScale = false;
		while(tsSprBack.enabled)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		
		TweenAlpha taPanel = TweenAlpha.Begin(goBattleWin, 0.25f,0f);
		TweenScale tsSprBack1 = TweenScale.Begin(SprBack, 0.25f, new Vector3(1f,0f,1f));
		TweenScale tsSprEffect2 = TweenScale.Begin(SprEffect1, 0.25f,new Vector3(3f,0f,1f));
		TweenScale tsSprText1 = TweenScale.Begin(SprText, 0.25f, new Vector3(1f,0f,1f));
		
		taPanel.ignoreTimeScale = false;
		tsSprBack1.ignoreTimeScale = false;
		tsSprText1.ignoreTimeScale = false;
		tsSprEffect2.ignoreTimeScale = false;
		while(taPanel.enabled)
		{
			yield return null;
		}
		NGUITools.Destroy(goBattleWin);
	}
	
	/// <summary>
	/// Defeat banner. It starts the defeat sound, then runs the same fade, scale, hold and collapse
	/// sequence with only a back and text sprite.
	/// </summary>
	private IEnumerator Effect_Lose()
	{
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BATTLE_DEFEAT));
		GameObject goBattleLose = NGUITools.AddChild(BattleDataManager.Ins.battleManager.battleBgManager.uiRoot, PrefabManager.Ins.PF_BattleLose);
		goBattleLose.transform.localPosition = new Vector3(0,0,0);
		goBattleLose.transform.localScale = Vector3.one;
		
		GameObject SprBack = goBattleLose.transform.FindChild("SprBack").gameObject;
		GameObject SprText = goBattleLose.transform.FindChild("SprText").gameObject;
		
		TweenAlpha ta = TweenAlpha.Begin(goBattleLose, 0.5f, 1f);
		while(ta.enabled)
		{
			yield return null;
		}
		TweenScale tsSprBack = TweenScale.Begin(SprBack, 0.2f, Vector3.one);
		TweenScale tsSprText = TweenScale.Begin(SprText, 0.2f, Vector3.one);
		
		tsSprBack.ignoreTimeScale = false;
		tsSprText.ignoreTimeScale = false;
		while(tsSprBack.enabled)
		{
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		
		TweenAlpha taPanel = TweenAlpha.Begin(goBattleLose, 0.25f,0f);
		TweenScale tsSprBack1 = TweenScale.Begin(SprBack, 0.25f, new Vector3(1f,0f,1f));
		TweenScale tsSprText1 = TweenScale.Begin(SprText, 0.25f, new Vector3(1f,0f,1f));
		
		taPanel.ignoreTimeScale = false;
		tsSprBack1.ignoreTimeScale = false;
		tsSprText1.ignoreTimeScale = false;
		while(taPanel.enabled)
		{
			yield return null;
		}
		NGUITools.Destroy(goBattleLose);
	}

    /// <summary>
    /// Draw banner. It uses the defeat sound and the same steps as the lose banner, but is parented
    /// to the top panel rather than the battle UI root.
    /// </summary>
    private IEnumerator Effect_Draw()
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BATTLE_DEFEAT));
        GameObject goBattleLose = NGUITools.AddChild(SceneManager.Ins.topPanel, PrefabManager.Ins.PF_BattleDraw);
        goBattleLose.transform.localPosition = new Vector3(0, 0, 0);
        goBattleLose.transform.localScale = Vector3.one;

        GameObject SprBack = goBattleLose.transform.FindChild("SprBack").gameObject;
        GameObject SprText = goBattleLose.transform.FindChild("SprText").gameObject;

        TweenAlpha ta = TweenAlpha.Begin(goBattleLose, 0.5f, 1f);
        while (ta.enabled)
        {
            yield return null;
        }
        TweenScale tsSprBack = TweenScale.Begin(SprBack, 0.2f, Vector3.one);
        TweenScale tsSprText = TweenScale.Begin(SprText, 0.2f, Vector3.one);

        tsSprBack.ignoreTimeScale = false;
        tsSprText.ignoreTimeScale = false;
        while (tsSprBack.enabled)
        {
            yield return null;
        }
        yield return new WaitForSeconds(1f);

        TweenAlpha taPanel = TweenAlpha.Begin(goBattleLose, 0.25f, 0f);
        TweenScale tsSprBack1 = TweenScale.Begin(SprBack, 0.25f, new Vector3(1f, 0f, 1f));
        TweenScale tsSprText1 = TweenScale.Begin(SprText, 0.25f, new Vector3(1f, 0f, 1f));

        taPanel.ignoreTimeScale = false;
        tsSprBack1.ignoreTimeScale = false;
        tsSprText1.ignoreTimeScale = false;
        while (taPanel.enabled)
        {
            yield return null;
        }
        Destroy(goBattleLose);
    }

    /// <summary>
    /// Starts loading the sprite for the given card into the finishing-character portrait without
    /// waiting for it. The arguments 2 and "Card_C" are passed through to the scene manager as
    /// given.
    /// </summary>
    private void FinishCharacterLoadAtlas(int aCardId)
    { 
        // 카드 atlas = 도감 클릭 atlas 
        StartCoroutine( SceneManager.Ins.LoadSpriteCard_C( 2, "Card_C", aCardId.ToString(), finishAttackCharacter ));
    }

    /// <summary>
    /// Sets the speech label to the comment text of the card with this id.
    /// </summary>
    private void FinishCharacterSpeach(int aCardId)
    {
        finishAttackCharacterText.text = InitGameManager.Ins.data_ref_card_list.SingleOrDefault(r => r.card_id == aCardId).comment;
    }

    /// <summary>
    /// Public entry that ends a PvP battle through the lose sequence. drawEnd is normally false at
    /// this point, so the result sent is -1. If a finish sequence is already running, the
    /// _IsBattleFinish guard makes this call do nothing.
    /// </summary>
    public void pvpEXIT_DuringBattle() 
    {
         
        StartCoroutine(this.LoseNextField());
    
    }
}
