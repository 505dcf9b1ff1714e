/*
 * A raid map area that opens a ready-to-raid panel when tapped. ClickArea uses
 * raidMapManager.isReadyToRaidOpen as a lock and disables the area's collider, then runs
 * CoClickArea. CoClickArea checks the network and, for boss areas, the active boss data; it hides
 * the menus, plays a squash tween, and resolves the ref_area for the current or replayed level. It
 * then spawns the panel, and ReadyToRaidCheck waits until that panel is destroyed before releasing
 * the lock and showing the menus again. SetAreaIcon and SetAreaEnable/SetAreaDisable set the
 * area's look and clickability from outside.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using State;
using Model;

public class RaidAreaCtr : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before the first click, because ClickArea reads isReadyToRaidOpen from it
	/// without a null check; that flag is the lock for opening the panel.
	/// </summary>
	public RaidMapManager raidMapManager { get; set; }
	private SelectMissionInfo raidMissionInfo { get; set; }
	
	/// <summary>
	/// SetAreaIcon picks among these by raid level: blue names for levels 1 to 3, red names for the
	/// higher levels.
	/// </summary>
	private const string BLUE_AREA_SPRITE_NAME = "area_blue";
	private const string RED_AREA_SPRITE_NAME = "area_red";
	
	private const string BLUE_MAIN_FORTRESS_SPRITE_NAME = "fortress_2_blue";
	private const string RED_MAIN_FORTRESS_SPRITE_NAME = "fortress_2_red";
	private const string BLUE_SUB_FORTRESS_SPRITE_NAME = "fortress_1_blue";
	private const string RED_SUB_FORTRESS_SPRITE_NAME = "fortress_1_red";
	
	/// <summary>
	/// Filled in Awake from this object's own UISprite, so a value set in the inspector is
	/// replaced.
	/// </summary>
	public UISprite areaSprite;
	
	/// <summary>
	/// CoClickArea indexes this by raid level minus one (level 1 reads element 0), so it needs an
	/// entry for every level the area can be entered at.
	/// </summary>
	public int[] raidAreaId;
	public int[] fortressId;
	
	/// <summary>
	/// NORMAL skips every boss check; MAIN_BOSS matches the boss with is_main == 1, and any other
	/// non-normal type matches is_main == 0.
	/// </summary>
	public RAID_AREA_TYPE raidAreaType;
	public int useLonFuel;
	
	/// <summary>
	/// Set by the search in CoClickArea; if no ref_area matches, the value from an earlier click,
	/// or null, is passed on to the panel.
	/// </summary>
	private ref_area raidArea;
	
	/// <summary>
	/// Saved in ClickEffect before the pivot change and written back after it.
	/// </summary>
	private Vector3 originPos;
	
	void Awake()
	{
		areaSprite = GetComponent<UISprite>();
		// All taps on this object go to ClickArea; the BoxCollider toggled below controls whether
		// taps arrive at all.
		UIEventListener.Get(gameObject).onClick = ClickArea;
	}	
	
	public void ClickArea (GameObject go)
	{
		// A panel is already open or opening, so the tap is ignored.
		if(raidMapManager.isReadyToRaidOpen == true)
		{
			return;
		}
		
		// The lock and the disabled collider are both undone in one of two places: the early exits
		// in CoClickArea, or ReadyToRaidCheck once the panel is gone.
		raidMapManager.isReadyToRaidOpen = true;
		((Collider)go.GetComponent<BoxCollider>()).enabled = false;
		StartCoroutine(CoClickArea(go));		
	}
	
	IEnumerator CoClickArea (GameObject go)
	{
		// Every other step waits until the network check coroutine has finished.
		yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());
		
		if(raidAreaType != RAID_AREA_TYPE.NORMAL)
		{	
			// An empty boss list skips both boss checks and lets the area open.
			if(RaidMapDataManager.Ins.activeRaidBossData.Count>0)
			{
				Data_active_raidboss_list active_raidBoss = null;
				
				if(raidAreaType == RAID_AREA_TYPE.MAIN_BOSS)
				{
					// SingleOrDefault gives null when no boss has the flag and throws
					// InvalidOperationException when more than one does.
					active_raidBoss = RaidMapDataManager.Ins.activeRaidBossData.SingleOrDefault(boss=>boss.is_main == 1);	
				}
				else
				{
					active_raidBoss = RaidMapDataManager.Ins.activeRaidBossData.SingleOrDefault(boss=>boss.is_main == 0);	
				}
				
				if(active_raidBoss != null)		// verify if active boss exists
				{
					// Entering at a level other than the active boss's level is refused; the popup
					// is shown and the lock and collider are restored so the area can be tapped
					// again.
					if(active_raidBoss.boss_level != RaidMapDataManager.Ins.raidLevel)	// 내가 입장하려는 레벨과 같은지 확인
					{					
						PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_BOSS_ACTIVE_ALERT, null);
						raidMapManager.isReadyToRaidOpen = false;
						((Collider)go.GetComponent<BoxCollider>()).enabled = true;
						yield break;
					}
					
					// A try_counter of 3 or more blocks entry, so 2 still proceeds and 3 shows the
					// no-more-attempts popup.
					if(3 <= active_raidBoss.try_counter && active_raidBoss.boss_level == RaidMapDataManager.Ins.raidLevel)	// 내가 입장하려는 레벨과 같은지 확인
					{
						PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.RAID_BOSS_NO_MORE_ATTACK_CHANCE, null);
						raidMapManager.isReadyToRaidOpen = false;
						((Collider)go.GetComponent<BoxCollider>()).enabled = true;
						yield break;
					}
				}
			}
		}
		
		// The menus are hidden without waiting; only the click tween below is waited on.
		StartCoroutine(RaidMapDataManager.Ins.raidMapManager.HideMainMenu());
		StartCoroutine(RaidMapDataManager.Ins.raidMapManager.HideTopInfo());
		yield return StartCoroutine(ClickEffect(go));		
		
		// The select effect plays only for a real tap, not when returning from a battle result for
		// a replay.
		if(MissionDataManager.Ins.replayFromBattleResultForRaid == false)
		{
			GameObject goEffect = Instantiate(PrefabManager.Ins.PF_AreaSelectEffect) as GameObject;
			goEffect.transform.parent = go.transform;
			goEffect.transform.localPosition = Vector3.zero;
			goEffect.transform.localScale = Vector3.one;
			// Parenting to the area first copies its position; detaching then leaves the effect at
			// that spot, independent of the area.
			goEffect.transform.parent = null;
		}
				
		// 현재 레벨에 맞는 areaId를 구한다.
		int currentLevelAreaId;
		
		// A replay takes its level from replayRaidLevel instead of the current raid level; with
		// raidLevel 3 the id comes from raidAreaId[2].
		if(MissionDataManager.Ins.replayFromBattleResultForRaid == false)
		{
			currentLevelAreaId = raidAreaId[RaidMapDataManager.Ins.raidLevel-1];
		}
		else
		{
			currentLevelAreaId = raidAreaId[MissionDataManager.Ins.replayRaidLevel-1];
		}
		
		print("현재 에어리어 id = "+currentLevelAreaId);
		// Linear search that keeps the first ref_area whose area_id matches.
		foreach(var areaInfo in InitGameManager.Ins.data_ref_area_list)
		{
			if(areaInfo.area_id == currentLevelAreaId)			
			{
				raidArea = areaInfo;
				break;
			}
		}
		
		// The replay flag is cleared only after both reads above, so the next tap is treated as a
		// normal one.
		if(MissionDataManager.Ins.replayFromBattleResultForRaid == true)
		{
			MissionDataManager.Ins.replayFromBattleResultForRaid = false;
			MissionDataManager.Ins.replayFromBattleResultForRaidAreaId = 0;
		}
		
		GameObject goReadyToRaid = Instantiate(PrefabManager.Ins.PF_ReadyToRaid) as GameObject;
		goReadyToRaid.transform.parent = SceneManager.Ins.topPanel.transform;
		goReadyToRaid.transform.localPosition = Vector3.zero;
		goReadyToRaid.transform.localScale = Vector3.one;
		// The controller is added at runtime and configured right away with the resolved area and
		// this area's type.
		ReadyToRaidCtr rtrCtr = goReadyToRaid.AddComponent<ReadyToRaidCtr>();
		
		rtrCtr.SetReadyToRaid(raidArea, raidAreaType, null);
		
		// Not waited on; the lock stays held until the panel object is destroyed.
		StartCoroutine(ReadyToRaidCheck(go, goReadyToRaid));		
	}
	
	/// <summary>
	/// Plays the button sound, then squashes the sprite to 0.8 height and overshoots to 1.05 in
	/// 0.05 s steps with the pivot at Bottom. It then starts the return to full scale and restores
	/// the Center pivot and the saved position. The final tween is not waited on, so callers resume
	/// after about 0.1 s.
	/// </summary>
	IEnumerator ClickEffect(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
			
		originPos = transform.position;
		go.GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
		TweenScale.Begin(go, 0.05f, new Vector3(1f, 0.8f, 1f));
		yield return new WaitForSeconds(0.05f);
		TweenScale.Begin(go, 0.05f, new Vector3(1f, 1.05f, 1f));
		yield return new WaitForSeconds(0.05f);
		TweenScale.Begin(go, 0.05f, new Vector3(1f, 1f, 1f));
		go.GetComponent<UISprite>().pivot = UIWidget.Pivot.Center;
		transform.position = originPos;
	}
	
	/// <summary>
	/// Unity destroyed objects compare equal to null, so this loop ends on the frame after the
	/// panel is destroyed.
	/// </summary>
	IEnumerator ReadyToRaidCheck(GameObject go, GameObject aReadyToRaid)
	{
		while(aReadyToRaid != null)
		{
			yield return null;
		}
		
		raidMapManager.isReadyToRaidOpen = false;
		((Collider)go.GetComponent<BoxCollider>()).enabled = true;
		
		StartCoroutine(RaidMapDataManager.Ins.raidMapManager.ShowMainMenu());
		StartCoroutine(RaidMapDataManager.Ins.raidMapManager.ShowTopInfo());
	}
	
	/// <summary>
	/// Levels outside 1 to 9 leave the sprite unchanged. Main boss areas are blue at levels 1 to 3
	/// and red from 4 to 9. Other areas are blue at 1 to 3 and red at 7 to 9; at 4 to 6 the colour
	/// depends on the area id.
	/// </summary>
	public void SetAreaIcon()
	{
		if(raidAreaType == RAID_AREA_TYPE.MAIN_BOSS)
		{
			switch (RaidMapDataManager.Ins.raidLevel)
			{
				case 1:
				case 2:
				case 3:
				
					areaSprite.spriteName = BLUE_MAIN_FORTRESS_SPRITE_NAME;
					break;
				case 4:
				case 5:
				case 6:
					
					areaSprite.spriteName = RED_MAIN_FORTRESS_SPRITE_NAME;
					break;	
				case 7:
				case 8:
				case 9:				
					areaSprite.spriteName = RED_MAIN_FORTRESS_SPRITE_NAME;
					break;
			}
		}
		else
		{
			switch (RaidMapDataManager.Ins.raidLevel)
			{
				case 1:
				case 2:
				case 3:
					areaSprite.spriteName = BLUE_AREA_SPRITE_NAME;
					break;
				case 4:
				case 5:
				case 6:
					// At levels 4 to 6 the area is red only when the id read here is one of the
					// eighteen listed ids; any other id stays blue.
					int areaId = raidAreaId[RaidMapDataManager.Ins.raidLevel];
					if(areaId ==  340108 
						|| areaId ==  340208 
						|| areaId ==  340308 
						|| areaId ==  340408 
						|| areaId ==  340508 
						|| areaId ==  340608 
						|| areaId ==  340708 
						|| areaId ==  340808
						|| areaId ==  340908
						|| areaId ==  340109 
						|| areaId ==  340209 
						|| areaId ==  340309 
						|| areaId ==  340409 
						|| areaId ==  340509 
						|| areaId ==  340609 
						|| areaId ==  340709 
						|| areaId ==  340809
						|| areaId ==  340909)
					{
						areaSprite.spriteName = RED_AREA_SPRITE_NAME;
					}
					else
					{
						areaSprite.spriteName = BLUE_AREA_SPRITE_NAME;
					}
					break;	
				case 7:
				case 8:
				case 9:					
					areaSprite.spriteName = RED_AREA_SPRITE_NAME;
					break;
			}
		}
	}
	
	public void SetAreaEnable()
	{
		gameObject.GetComponent<UISprite>().color = Color.white;
		((Collider)gameObject.GetComponent<BoxCollider>()).enabled = true;
	}
	
	/// <summary>
	/// The gray tint plus the disabled collider make the area visibly and actually unclickable
	/// until SetAreaEnable is called.
	/// </summary>
	public void SetAreaDisable()
	{
		gameObject.GetComponent<UISprite>().color = Color.gray;
		((Collider)gameObject.GetComponent<BoxCollider>()).enabled = false;
	}
}
