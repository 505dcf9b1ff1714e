/*
 * Runs a unit's bottom UI: level label, HP slider, raid-boss HP numbers and a reload gauge. Update
 * does nothing until UpdateBottomInfo supplies card data. After StartHpGageAni the HP slider
 * sweeps up from zero, then it tracks the current HP ratio. Meanwhile curSpeed builds into
 * reloadTimeRate; past 1 the rate clamps, updates stop, and BattleUnitCtr.ReloadFullAndAttackReady
 * is called. The gauge freezes during attack or skill states, when a buff disturbs reload, and
 * outside GAMEPLAY.
 */
using UnityEngine;

public class BattleUnitBottomInfoCtr : MonoBehaviour 
{
	#region Variable
	/// <summary>
	/// Null until UpdateBottomInfo is called.
	/// </summary>
	private Model.player_card  _cardInfo;	
	
	// Controller
	public BattleUnitCtr battleUnitCtr { get; set; }
	/// <summary>
	/// Accumulated reload seconds, counted triple while boosting; dividing by the full reload time
	/// 600 / unitSpeed gives the gauge ratio.
	/// </summary>
	public float curSpeed;
	
	// UI
	private UILabel        		_Label_Lv;
	private UISlider       		_Slider_ProgressHp;
	private UISlider     		spriteReloadTime;
	private UILabel        		_RaidBossCurrentHp;
	private UILabel        		_RaidBossMaxHp;
	/// <summary>
	/// Target HP ratio and current fill value of the HP animation, which runs while curSeekHp is
	/// below maxSeekHp.
	/// </summary>
	private float				maxSeekHp;
	private float				curSeekHp;
	public bool					isReloadGaugeUpdate;
	public float				reloadTimeRate;
	/// <summary>
	/// True until the first full reload, which uses the faster 700-based formula.
	/// </summary>
	private bool				startReloadTimeRate;
	private GameObject 			parentObject;
	#endregion
	
	#region Property & Function 	
	private	void Awake() 
	{ 
		_Label_Lv          			= transform.FindChild("Label_Lv").GetComponent<UILabel>();
		_Slider_ProgressHp 			= transform.FindChild("ProgressHp").GetComponent<UISlider>();
		spriteReloadTime			= transform.FindChild("spriteReloadTime").GetComponent<UISlider>();
		// The parent's BattleUnitCtr is queried every frame for behaviour state and team.
		parentObject				= gameObject.transform.parent.gameObject;
	}
	
	private void Start()
	{		
		isReloadGaugeUpdate			= true;
		startReloadTimeRate			= true;
		
		// battleUnitCtr must be assigned before Start, as it is dereferenced here.
		battleUnitCtr.battleUnitBottomInfoCtr = this;
		if (battleUnitCtr.unitType == State.UNIT_TYPE.RAID_BOSS)
		{
			// These labels exist only for raid bosses, matching the raid-boss check in Update.
			_RaidBossCurrentHp				= transform.FindChild("HitPoint").FindChild("CurrentHitPoint").GetComponent<UILabel>();
			_RaidBossMaxHp					= transform.FindChild("HitPoint").FindChild("MaxHitPoint").GetComponent<UILabel>();
			transform.FindChild("HitPoint").gameObject.SetActive(true);
		}
	}
			
	private void Update() 
	{		
		if(_cardInfo != null)
		{
			// The fill rises by one ratio unit per second, so a 0.75 ratio takes 0.75 s; the early
			// return also pauses the reload gauge until it finishes.
			if (maxSeekHp > curSeekHp)
			{
				_Slider_ProgressHp.value = curSeekHp;
				curSeekHp += Time.deltaTime;
				return;
			}
			else
			{
				_Slider_ProgressHp.value = (_cardInfo.curhp / _cardInfo.hp);
			
				if (battleUnitCtr.unitType == State.UNIT_TYPE.RAID_BOSS)
				{
					int curHp = (int) _cardInfo.curhp;
					// Clamping keeps the shown number within 0 and max HP.
					curHp = Mathf.Clamp(curHp, 0, (int) _cardInfo.hp);
				
					_RaidBossCurrentHp.text = curHp.ToString ("N0");
					_RaidBossMaxHp.text     = ((int) _cardInfo.hp).ToString ("N0");
				}
			}
			
			//	재장전 게이지 업데이트(만약 조건에 맞지 않는다면 뒤로 돌아간다.
			if (isReloadGaugeUpdate == true
				&& parentObject.GetComponent<BattleUnitCtr>().unitBehaviorState != State.UNIT_BEHAVIOR_STATE.SKILL
				&& parentObject.GetComponent<BattleUnitCtr>().unitBehaviorState != State.UNIT_BEHAVIOR_STATE.ATTACK
				&& battleUnitCtr.battleUnitBuff.isReloadDisturb == false
				&& BattleDataManager.Ins.battleState == State.BATTLE_STATE.GAMEPLAY)
			{
				// For team 0 with the booster pressed, time counts triple: unitSpeed 100 gives a 6
				// s reload normally and 2 s boosted.
				if (BattleDataManager.Ins.isPressBooster && ((int) parentObject.GetComponent<BattleUnitCtr>().unitTeam) == 0)
				{
					curSpeed += (Time.deltaTime) * 3.0f;
					
					reloadTimeRate = curSpeed / ((600.0f / battleUnitCtr.unitSpeed));
					
					if (reloadTimeRate > 1.0f)
					{
						reloadTimeRate = 1.0f;
						isReloadGaugeUpdate = false;
						
						battleUnitCtr.ReloadFullAndAttackReady();
					}
					
					spriteReloadTime.value = reloadTimeRate; 
				}
				else
				{
					curSpeed += (Time.deltaTime);
					
					if (startReloadTimeRate == true)
					{
						// The first reload uses (curSpeed / (700 / unitSpeed)) * 3, so with
						// unitSpeed 100 it fills after 7/3 ≈ 2.33 s.
						reloadTimeRate = curSpeed / ((700.0f / battleUnitCtr.unitSpeed));
						reloadTimeRate = reloadTimeRate * 3.0f;
						
						spriteReloadTime.value = reloadTimeRate; 
						
						if (reloadTimeRate > 1.0f)
						{
							reloadTimeRate = 1.0f;
							startReloadTimeRate = false;
							isReloadGaugeUpdate = false;
							
							battleUnitCtr.ReloadFullAndAttackReady();
						}
					}
					else
					{
						reloadTimeRate = curSpeed / ((600.0f / battleUnitCtr.unitSpeed));
						
						if (reloadTimeRate > 1.0f)
						{
							reloadTimeRate = 1.0f;
							isReloadGaugeUpdate = false;
							
							battleUnitCtr.ReloadFullAndAttackReady();
						}
						
						spriteReloadTime.value = reloadTimeRate; 
					}
				}
			}
		}		
	}
	
	public void ReloadGaugeControll(float changeRatio)
	{
		// Converts curSpeed to a ratio of 600 / unitSpeed, adds changeRatio, caps at 1 and
		// converts back: unitSpeed 100, curSpeed 3 (0.5) plus 0.25 gives 4.5. Negative changes are
		// not floored at zero.
		float curRatio = curSpeed / (600.0f / battleUnitCtr.unitSpeed);
		curRatio += changeRatio;
		if (curRatio >= 1.0f)
		{
			curRatio = 1.0f;
	
		}
		curSpeed = curRatio * (600.0f / battleUnitCtr.unitSpeed);		
	}
	
	public void UpdateBottomInfo(Model.player_card cardInfo)
	{
		// Must run before StartHpGageAni, which reads this card.
		_cardInfo					= cardInfo;
		_Label_Lv.text              = _cardInfo.card_level.ToString ();	
	}
	
	public void StartHpGageAni()
	{
		// Restarts the HP fill from zero up to the current HP ratio.
		maxSeekHp = _cardInfo.curhp / _cardInfo.hp;
		curSeekHp = 0.0f;
	}

	#endregion
}
