/*
 * Shows one entry of a station reward or point list and lets the player claim it. A row is either
 * cleared with InitTableVoid or filled by one of the two InitTableListItem overloads, which store
 * the entry and its list type and then call UpdateTableListItem to set the name, icon and expiry
 * labels. A tap runs ClickReward, which hides the button and starts CoClickReward. That coroutine
 * checks capacity limits and hands the entry to a reward panel or a gacha purchase. It then waits
 * for RewardDataManager's done flag and reports the entry's station_uid to StationDataManager.
 * stationListType decides whether playerStationReward or playerStationPoint is read, both when
 * drawing and when claiming.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using Model;

public class StationTableListCtr : MonoBehaviour
{
	#region Inspector
	
	GameObject buttonReward;
	GameObject goRewardCard;
	GameObject rewardEquipment;
	GameObject rewardMemoryPiece;
	
	UISprite spriteReward;
	
	UILabel labelExplain;
	UILabel labelRewardName;
	UILabel labelGetTime;
	
	/// <summary>
	/// Set only by the REWARD overload of InitTableListItem; read only while stationListType is
	/// REWARD.
	/// </summary>
	player_station_reward playerStationReward;
	/// <summary>
	/// Set only by the POINT overload of InitTableListItem; read only while stationListType is
	/// POINT. The field for the other type keeps whatever value it was given earlier.
	/// </summary>
	player_station_point  playerStationPoint;
	STATION_TYPE stationListType;
	
	/// <summary>
	/// Set to true after a gacha purchase and cleared once the station reward update has finished.
	/// </summary>
	bool isGachaUpdate;
	
	#endregion
	
	#region life cycle
	
	/// <summary>
	/// Caches the child objects by hierarchy name, so a renamed or missing child makes FindChild
	/// return null and the following access throw. Wires the button and then starts the row hidden.
	/// </summary>
	void Awake()
	{
		rewardMemoryPiece = transform.FindChild("PF_Memory_Piece").gameObject;
		goRewardCard = transform.FindChild("CardReward").FindChild("pf_CardMini").gameObject;
		rewardEquipment = transform.FindChild("EquipmentReward").gameObject;
		
		buttonReward = transform.FindChild("buttonReward").gameObject;
		
		spriteReward = transform.FindChild("spriteReward").GetComponent<UISprite>();
		
		labelExplain= transform.FindChild("spriteExplainBG").FindChild("labelExplain").GetComponent<UILabel>();
		labelRewardName = transform.FindChild("labelRewardName").GetComponent<UILabel>();
		labelGetTime= transform.FindChild("spriteDateBG").FindChild("labelGetTime").GetComponent<UILabel>();
		
		UIEventListener.Get(buttonReward).onClick = ClickReward;
		
		spriteReward.alpha = 0;
		goRewardCard.SetActive(false);
		rewardEquipment.SetActive(false);
		rewardMemoryPiece.SetActive(false);
		
		// Leaves the row inactive until one of the InitTableListItem overloads fills it.
		InitTableVoid();
	}

    /// <summary>
    /// Puts the row into its empty state: hidden, all labels blank, every reward visual off, and
    /// the button both inactive and without a working collider so it cannot be clicked.
    /// </summary>
    public void InitTableVoid()
    {
        this.gameObject.SetActive(false);
        this.spriteReward.alpha = 0;
        this.goRewardCard.SetActive(false);
		rewardEquipment.SetActive(false);
        this.labelExplain.text = string.Empty;
        this.labelRewardName.text = string.Empty;
        this.labelGetTime.text = string.Empty;
        this.buttonReward.SetActive(false);
        this.buttonReward.collider.enabled = false;
		rewardMemoryPiece.SetActive(false);
	}
	
	/// <summary>
	/// Fills the row from a reward entry. The visuals are reset first because UpdateTableListItem
	/// only turns on the one that matches the reward.
	/// </summary>
	public void InitTableListItem(STATION_TYPE aStationListType ,player_station_reward aPlayerStationReward)
	{
        this.gameObject.SetActive(true);
		this.spriteReward.alpha = 0;
		goRewardCard.SetActive(false);
		rewardEquipment.SetActive(false);
		rewardMemoryPiece.SetActive(false);
        this.stationListType = aStationListType;
		this.playerStationReward = aPlayerStationReward;
        // The labels and icon are built before the button is enabled, so the row never offers a
        // claim for an entry that has not been drawn yet.
        this.UpdateTableListItem();
		buttonReward.SetActive(true);
        this.buttonReward.collider.enabled = true;

	}
	
	/// <summary>
	/// Same as the REWARD overload, but stores a point entry. Which of the two cases
	/// UpdateTableListItem draws depends only on aStationListType.
	/// </summary>
	public void InitTableListItem(STATION_TYPE aStationListType, player_station_point aPlayerStationPoint)
	{
        this.gameObject.SetActive(true);
		this.spriteReward.alpha = 0;
		goRewardCard.SetActive(false);
		rewardEquipment.SetActive(false);
		rewardMemoryPiece.SetActive(false);
        this.stationListType = aStationListType;
		this.playerStationPoint = aPlayerStationPoint;
        this.UpdateTableListItem();
		buttonReward.SetActive(true);
        this.buttonReward.collider.enabled = true;
    }
	
	/// <summary>
	/// Works in two stages for rewards. First the reward_id is sorted into a display key,
	/// spriteNum, using its decimal prefix. Then spriteNum picks the name text and a flag that
	/// chooses the icon path.
	/// </summary>
	void UpdateTableListItem()
	{
		switch (this.stationListType)
		{
		case STATION_TYPE.REWARD:
			bool isMemoryPiece = false;
			bool isGacha = false;
			bool isCard = false;
			bool isEquipment = false;
			int spriteNum = 0;
			
			// 710124 and 710125 start with "71", so they are matched by value to send them to the
			// equipment path with the "75" prefix. Each test reads a prefix of reward_id's decimal
			// string.
			if (playerStationReward.reward_id.ToString().Substring(0, 2) == "75"
			    || playerStationReward.reward_id == 710124 || playerStationReward.reward_id == 710125)
			{
				// 75 is a shared key for every equipment reward: for example 7512345 gets the
				// generic equipment label and the equipment icon.
				spriteNum = 75;
			}
			else if (playerStationReward.reward_id.ToString().Substring(0, 2) == "12"
			         || playerStationReward.reward_id.ToString().Substring(0, 2) == "11"
			         || playerStationReward.reward_id.ToString().Substring(0, 2) == "18")
			{
				// IDs starting with "11", "12" or "18" all share key 11, the card case.
				spriteNum = 11;
			}
			else if (playerStationReward.reward_id.ToString().Substring(0, 3) == "794")
			{
				isGacha = true;
				// Gacha rewards keep their full id as the key, so the label switch below still
				// matches the exact ticket id.
				spriteNum = playerStationReward.reward_id;
			}
			else if (playerStationReward.reward_id.ToString().Substring(0,3) == "101")
			{
				isMemoryPiece = true;
				spriteNum = 101;
			}
			else
			{
				// Any other id is used as its own key. For example 79500101 starts with "79" and
				// not "794", so it arrives here and matches case 79500101.
				spriteNum = playerStationReward.reward_id;
			}
			
			// ToString("N0") prints the amount with group separators and no decimals in the
			// current culture, e.g. 12345 becomes "12,345". If no case matches, labelRewardName is
			// not written.
			switch (spriteNum)
			{
			case 710101://파워캡슐
				labelRewardName.text = "파워캡슐 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 710102://마스터키
				labelRewardName.text = "마스터키 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 710104://루나
				labelRewardName.text = "루나 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 710105://론
				labelRewardName.text = "론 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 710106://MC
				labelRewardName.text = "MC x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 710111://연료	
				labelRewardName.text = "론 연료 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 720101://가챠권
				labelRewardName.text = "티켓 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 11://카드
				labelRewardName.text = "카드 x " + playerStationReward.reward_amount.ToString("N0");
				isCard = true;
				break;
			// The two fixed ids get their own names; every other key-75 reward is shown as generic
			// equipment.
			case 75://장비(일반+ 보석장비 통합)
				if (playerStationReward.reward_id == 710124)
				{
					labelRewardName.text = "레전드 사파이어 목걸이 x " + playerStationReward.reward_amount.ToString("N0");
				}
				else if(playerStationReward.reward_id == 710125)
				{
					labelRewardName.text = "레전드 샤파이어 반지 x " + playerStationReward.reward_amount.ToString("N0");
				}
				else
				{
					labelRewardName.text = "장비 x " + playerStationReward.reward_amount.ToString("N0");
				}
				isEquipment = true;
				break;
			case 740101:
			case 740102:
			case 740103:
			case 740201:
			case 740202:
			case 740203:
			case 740301:
			case 740302:
			case 740303:
			case 740401:
			case 740402:
			case 740403:
			case 740501:
			case 740502:
			case 740503:
				labelRewardName.text = "진화재료 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			// These three labels show a fixed text and ignore reward_amount.
			case 830101:	//클라이언트 소모품 획득
				labelRewardName.text = "클리메니 x 2";
				break;
			case 830102:	//클라이언트 소모품 획득
				labelRewardName.text = "플레임 x 2";
				break;
			case 830103:	//클라이언트 소모품 획득
				labelRewardName.text = "플레임";
				break;
			case 794011:
				labelRewardName.text = "★1~★1 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794012:
				labelRewardName.text = "★1~★2 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794013:
				labelRewardName.text = "★1~★3 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794014:
				labelRewardName.text = "★1~★4 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794015:
				labelRewardName.text = "★1~★5 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794016:
				labelRewardName.text = "★1~★6 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794022:
				labelRewardName.text = "★2~★2 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794023:
				labelRewardName.text = "★2~★3 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794024:
				labelRewardName.text = "★2~★4 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794025:
				labelRewardName.text = "★2~★5 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794026:
				labelRewardName.text = "★2~★6 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794033:
				labelRewardName.text = "★3~★3 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794034:
				labelRewardName.text = "★3~★4 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794035:
				labelRewardName.text = "★3~★5 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794036:
				labelRewardName.text = "★3~★6 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794044:
				labelRewardName.text = "★4~★4 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794045:
				labelRewardName.text = "★4~★5 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794046:
				labelRewardName.text = "★4~★6 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794055:
				labelRewardName.text = "★5~★5 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794056:
				labelRewardName.text = "★5~★6 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				
				break;
			case 794145:
				labelRewardName.text = "★4~★5태생뽑기권x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794144:
				labelRewardName.text = "★4태생뽑기권x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794155:
				labelRewardName.text = "★5태생뽑기권x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794057:
				labelRewardName.text = "칼속성 프리미엄 티켓x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794058:
				labelRewardName.text = "총속성 프리미엄 티켓x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794059:
				labelRewardName.text = "포속성 프리미엄 티켓x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 795001:
				// This label shows the amount as a duration in hours instead of as a count.
				labelRewardName.text = "경험치 부스터 " + playerStationReward.reward_amount.ToString("N0") + " 시간";
				break;
			case 850001://꽃다발
				labelRewardName.text = "꽃다발 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850002://향수
				labelRewardName.text = "향수 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850003://다이아 반지
				labelRewardName.text = "다이아 반지 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850004://루비 팬던트
				labelRewardName.text = "루비 팬던트 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850005://소설책
				labelRewardName.text = "소설책 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850006://생크림 롤케잌
				labelRewardName.text = "생크림 롤케잌 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850007:
				labelRewardName.text = "딸기 크레페 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850008://립스틱
				labelRewardName.text = "립스틱 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850009://토끼 로브
				labelRewardName.text = "토끼 로브 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850010://음악CD
				labelRewardName.text = "음악 CD x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850011://휴대용 게임기
				labelRewardName.text = "휴대용 게임기 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850012://구두
				labelRewardName.text = "구두 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 850013://호감도 포션
				labelRewardName.text = "호감도 포션 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 79500101:
				labelRewardName.text = "미지의 조각 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 79500201:
				labelRewardName.text = "영웅의 조각 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 101:
				labelRewardName.text = "기억의 조각 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 796045:
				labelRewardName.text = "장비 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794062:
				labelRewardName.text = "카오스 ★3~★5 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794063:
				labelRewardName.text = "카오스 ★4~★5 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				break;
			case 794157:
				labelRewardName.text = "카오스 태생 ★4~★5 뽑기권 x " + playerStationReward.reward_amount.ToString("N0");
				break;	
			}
			
			// Only one visual is turned on: the card mini, the memory piece, the equipment icon,
			// or spriteReward for everything else.
			if (isCard)
			{
				spriteReward.alpha = 0;
				
				// Single throws unless exactly one reference card has this id.
				ref_card _ref_card = InitGameManager.Ins.data_ref_card_list.Where(card => card.card_id == playerStationReward.reward_id).Single();
				
				goRewardCard.SetActive(true);
				CardMiniInfoCtr cardMiniInfoCtr = goRewardCard.GetComponent<CardMiniInfoCtr>();
				// The card component is added only if the prefab lacks it, so repeated refreshes
				// reuse one instance.
				if (cardMiniInfoCtr == null)
				{
					cardMiniInfoCtr = goRewardCard.AddComponent<CardMiniInfoCtr>();
				}
				cardMiniInfoCtr.StateToInit();
				cardMiniInfoCtr.UpdateCardInfoforRefCard(_ref_card, 1);
			}
			else if (isMemoryPiece)
			{
				spriteReward.alpha = 0;
				// Single throws unless exactly one memory piece row has this piece_id.
				ref_summongacha_memory memoryPieceRef = InitGameManager.Ins.ref_summongacha_memory.Single(x => x.piece_id == playerStationReward.reward_id);

				rewardMemoryPiece.SetActive(true);
				rewardMemoryPiece.AddComponent<SummongachaMemoryPiece>().Init(memoryPieceRef, playerStationReward.reward_amount);
			}
			else if (isEquipment)
			{
				
				spriteReward.alpha = 0;
				rewardEquipment.SetActive(true);
				// The static equipment icon is hidden because a fresh neo icon is instantiated
				// below.
				rewardEquipment.transform.FindChild("PF_EquipmentIcon").gameObject.SetActive(false);
				ref_equipmentNeo equipment = null;
				// 710124 and 710125 have no equipment reference row, so the lookup is skipped for
				// them and they are drawn by reward id further down.
				if (playerStationReward.reward_id != 710124 && playerStationReward.reward_id != 710125)
				{
					equipment = InitGameManager.Ins.data_ref_equipmentNeo_list
						.Where(i => i.equipment_id == playerStationReward.reward_id).Single();
				}
				
				// Unity names instantiated copies with a "(Clone)" suffix, so this removes the
				// icon left by an earlier refresh before a new one is added.
				if (rewardEquipment.transform.FindChild("PF_EquipmentNeoIcon(Clone)") != null)
				{
					Destroy(rewardEquipment.transform.FindChild("PF_EquipmentNeoIcon(Clone)").gameObject);
				}
				
				// The new icon is parented under rewardEquipment and reset to the local origin at
				// unit scale so that it sits in the slot.
				GameObject PF_element = (GameObject)Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon);
				PF_element.transform.parent = rewardEquipment.transform;
				PF_element.transform.localPosition = Vector3.zero;
				PF_element.transform.localScale = new Vector3(1f, 1f, 1f);
				if (playerStationReward.reward_id != 710124 && playerStationReward.reward_id != 710125)
				{
					PF_element
						.AddComponent<RewardEquipmentIconCtr>()
						.UpdateEquipmentFromStation(equipment);
				}
				else
				{
					PF_element
						.AddComponent<RewardEquipmentIconCtr>()
						.UpdateEquipmentFromStationByRewardId(playerStationReward.reward_id);
				}
			}
			else if (isGacha)
			{
				// Only the listed gacha ids have a sprite of their own, named after the id; any
				// other 794-prefixed id falls back to a generic frame.
				switch (playerStationReward.reward_id)
				{
				case 794011:
				case 794012:
				case 794013:
				case 794014:
				case 794015:
				case 794016:
				case 794022:
				case 794023:
				case 794024:
				case 794025:
				case 794026:
				case 794033:
				case 794034:
				case 794035:
				case 794036:
				case 794044:
				case 794045:
				case 794046:
				case 794055:
				case 794056:
				case 794057:
				case 794058:
				case 794059:
				case 794060:
				case 794061:
				case 794062:
				case 794063:
				case 794066:
				case 794155:
				case 794156:
				case 794157:
				case 794144:
					spriteReward.spriteName = playerStationReward.reward_id + "";
					break;
				default:
					spriteReward.spriteName = "reward_frame_box";
					break;
				}
				// spriteReward starts each refresh with alpha 0, so it only shows when this branch
				// or the one below sets alpha 1.
				spriteReward.alpha = 1;
			}
			else
			{
				spriteReward.spriteName = playerStationReward.reward_id + "";
				spriteReward.alpha = 1;
			}
			
			DateTime getTime = playerStationReward.get_time;
			// The expiry is the end of the day that is expiration_day days after get_time. For
			// example, get_time 10:30:15 plus 3 days, then +13 hours, +29 minutes and +44 seconds
			// gives 23:59:59 on that day.
			DateTime deleteTime = playerStationReward.get_time.AddDays(playerStationReward.expiration_day);
			deleteTime = deleteTime.AddHours(23 - deleteTime.Hour);
			deleteTime = deleteTime.AddMinutes(59 - deleteTime.Minute);
			deleteTime = deleteTime.AddSeconds(59 - deleteTime.Second);
			
			// Days, hours and minutes of the remaining time are shown and the seconds are dropped.
			// Once the deadline has passed, a fixed message is shown.
			TimeSpan remainTime = deleteTime - DateTime.Now;
			if (deleteTime > DateTime.Now)
			{
				labelGetTime.text = remainTime.Days + "일 " + remainTime.Hours + "시간 " + remainTime.Minutes + "분";
			}
			else
			{
				labelGetTime.text = "곧 삭제됩니다." ;
			}
			
			// The explanation label shows the entry's station_type string as it is.
			labelExplain.text = playerStationReward.station_type;
			
			break;
			
		case STATION_TYPE.POINT:
			// Point entries always use a sprite named after reward_id and never the card,
			// equipment or memory visuals.
			spriteReward.spriteName = playerStationPoint.reward_id + "";
			
			DateTime getPointTime = playerStationPoint.get_time;
			// Same end-of-day expiry rule as for reward entries.
			DateTime deletePointTime = playerStationPoint.get_time.AddDays(playerStationPoint.expiration_day);
			deletePointTime = deletePointTime.AddHours(23 - deletePointTime.Hour);
			deletePointTime = deletePointTime.AddMinutes(59 - deletePointTime.Minute);
			deletePointTime = deletePointTime.AddSeconds(59 - deletePointTime.Second);
			
			TimeSpan remainPointTime = deletePointTime - DateTime.Now;
			if (deletePointTime > DateTime.Now)
			{
				labelGetTime.text = remainPointTime.Days + "일 " + remainPointTime.Hours + "시간 " + remainPointTime.Minutes + "분";
			}
			else
			{
				labelGetTime.text = "곧 삭제됩니다." ;
			}
			spriteReward.alpha = 1;
			// Only these two point ids get a name; for any other id, labelRewardName is not
			// written.
			switch (playerStationPoint.reward_id)
			{
			case 710103:
				labelRewardName.text = "FP x " + playerStationPoint.reward_amount.ToString("N0");
				break;
			case 710107:
				labelRewardName.text = "RP x " + playerStationPoint.reward_amount.ToString("N0");
				break;
			}
			
			
			labelExplain.text = playerStationPoint.station_type;
			break;
		}
	}
	
	#endregion
	
	#region click
	/// <summary>
	/// The collider and the button are turned off before any coroutine starts, so a second tap
	/// cannot start a second claim for the same row.
	/// </summary>
	void ClickReward(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		go.SetActive(false);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(CoClickReward(go));
	}
	
	/// <summary>
	/// Claims this entry. Each exit before the claim either turns the button back on or gives the
	/// popup it opens a callback that does so. Once the claim starts, the button stays hidden.
	/// </summary>
	IEnumerator CoClickReward(GameObject go)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		// The network check finishes before any limits are checked or any grant is made.
		yield return StartCoroutine (SceneManager.Ins.VerifyNetworkState ());
		
		bool isGacha = false;
		// If another claim is already running, the grant step is skipped. This coroutine then
		// turns the button back on and stops without marking this entry.
		if (!StationDataManager.Ins.isGettingReward)
		{
			if (this.stationListType == STATION_TYPE.REWARD)
			{
				// Integer division keeps the first three digits of a six-digit id, e.g. 794035 /
				// 1000 = 794, so ids 794000 to 794999 count as gacha here.
				int gachaCheck = playerStationReward.reward_id / 1000;
				if (gachaCheck == 794)
				{
					isGacha = true;
				}
				
				// The check is full when the granted amount would push the count above the limit.
				// For example, max 100, current 98 and amount 3 gives 101 > 100. A popup is shown
				// only if the reward is a card id or a gacha; otherwise the check passes on.
				if (UserDataManager.Ins.userData.maxCardCnt < UserDataManager.Ins.userData.curCardCnt 
				    + playerStationReward.reward_amount)
				{
					//카드 획득 불가능 팝업
					if (this.stationListType == STATION_TYPE.REWARD 
					    && InitGameManager.Ins.data_ref_card_list.Exists(x => x.card_id == playerStationReward.reward_id) == true)
					{
						// The popup is parented under the top panel. Its callback restores the
						// button, so this row stays claimable after the popup is closed.
						GameObject goCardDeckOverPanel = (GameObject)Instantiate(PrefabManager.Ins.PF_CardSlotNotEnough);
						goCardDeckOverPanel.transform.parent = SceneManager.Ins.topPanel.transform;
						goCardDeckOverPanel.transform.localPosition = Vector3.zero;
						goCardDeckOverPanel.transform.localScale = Vector3.one;
						goCardDeckOverPanel
							.AddComponent<CardSlotNotEnough>()
							.InitFromStation
								(
									() => 
									{
										go.SetActive(true);
										go.GetComponent<BoxCollider>().enabled = true;
									},
									this.transform.parent.parent.gameObject
								);
						SceneManager.Ins.WaitSpr_On_Off(false);
						yield break;
					}
					else if (isGacha)
					{
						GameObject goCardDeckOverPanel = (GameObject)Instantiate(PrefabManager.Ins.PF_CardSlotNotEnough);
						goCardDeckOverPanel.transform.parent = SceneManager.Ins.topPanel.transform;
						goCardDeckOverPanel.transform.localPosition = Vector3.zero;
						goCardDeckOverPanel.transform.localScale = Vector3.one;
						goCardDeckOverPanel
							.AddComponent<CardSlotNotEnough>()
							.InitFromStation
								(
									() => 
									{
										go.SetActive(true);
										go.GetComponent<BoxCollider>().enabled = true;
									},
									this.transform.parent.parent.gameObject
								);
						SceneManager.Ins.WaitSpr_On_Off(false);
						yield break;
					}
				}
				
				// These two ids always need room for two cards, whatever reward_amount holds.
				if (playerStationReward.reward_id == 830102 || playerStationReward.reward_id == 830101)
				{
					if (UserDataManager.Ins.userData.maxCardCnt < UserDataManager.Ins.userData.curCardCnt+2)
					{
						GameObject goCardDeckOverPanel = (GameObject)Instantiate(PrefabManager.Ins.PF_CardSlotNotEnough);
						goCardDeckOverPanel.transform.parent = SceneManager.Ins.topPanel.transform;
						goCardDeckOverPanel.transform.localPosition = Vector3.zero;
						goCardDeckOverPanel.transform.localScale = Vector3.one;
						goCardDeckOverPanel
							.AddComponent<CardSlotNotEnough>()
								.InitFromStation
									(
										() => 
										{
											go.SetActive(true);
											go.GetComponent<BoxCollider>().enabled = true;
										},
										this.transform.parent.parent.gameObject
									);
						SceneManager.Ins.WaitSpr_On_Off(false);
						yield break;
					}
				}
				
				// Equipment with prefix "75" is blocked when the number of owned equipment with
				// card_reinforced equal to 0 has reached equInvenCnt.
				if (playerStationReward.reward_id.ToString().Substring(0, 2) == "75")
				{
					if (UserDataManager.Ins.userData.equInvenCnt <= EquipmentDataManager.Ins.playerEquipmentNeoList.Count(r => r.card_reinforced == 0))
					{
						//장비 획득 불가능 팝업
						
						GameObject goCardDeckOverPanel = (GameObject)Instantiate(PrefabManager.Ins.PF_CardSlotNotEnough);
						goCardDeckOverPanel.transform.parent = SceneManager.Ins.topPanel.transform;
						goCardDeckOverPanel.transform.localPosition = Vector3.zero;
						goCardDeckOverPanel.transform.localScale = Vector3.one;
						// This popup is opened with Init and not InitFromStation, and it gets the
						// same restore callback.
						goCardDeckOverPanel
							.AddComponent<CardSlotNotEnough>()
								.Init
									(
										() => 
										{
											go.SetActive(true);
											go.GetComponent<BoxCollider>().enabled = true;
										},
										null,
										this.transform.parent.parent.gameObject,
										true
									);
						SceneManager.Ins.WaitSpr_On_Off(false);
						yield break;
					}
				}
			}
			else
			{
				Model.UserInfo ui = UserDataManager.Ins.userData;
				
				// The FP cap comes from the vip benefit row for the player's vip level; Single
				// throws unless exactly one row matches. The claim is refused if the current FP
				// plus the amount would exceed the cap.
				if (playerStationPoint.reward_id == 710103)//FP
				{
					//vip benefit를 통해 최대 FP확인
					int maxFP = InitGameManager.Ins.data_ref_vip_benefit.Single(x => x.vip_level == ui.vip_level).fp_max;
					if (maxFP < ui.friend_point + playerStationPoint.reward_amount)
					{
						PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.STATION_FP_RECEIVE_IMPOSSIBLE);
						go.SetActive(true);
						go.GetComponent<BoxCollider>().enabled = true;
						SceneManager.Ins.WaitSpr_On_Off(false);
						yield break;
					}
				}
				else//RP박스에 RP가 들어있으면 rp_daily를 건드림.
				{
					// Every point id other than 710103 reports its amount to the raid lobby before
					// the grant. The report happens even if the claim later stops.
					RaidLobbyDataManager.Ins.NoticeGetRewardByGetRp(playerStationPoint.reward_amount);
				}
			}
			
			// Non-gacha rewards are granted through a RewardGet panel that receives the entry.
			// Gacha rewards are bought straight through GachaDataManager.
			if (!isGacha)
			{
				GameObject PF_RewardGet = (GameObject)Instantiate(PrefabManager.Ins.PF_RewardGet);
				PF_RewardGet.transform.parent = SceneManager.Ins.topPanel.transform;
				PF_RewardGet.transform.localPosition = Vector3.zero;
				PF_RewardGet.transform.localScale = Vector3.one;
				
				switch (stationListType)
				{
				case STATION_TYPE.REWARD:
					PF_RewardGet.AddComponent<RewardGetCtr>().playerStationReward = this.playerStationReward;
					// Card rewards and the three fixed card consumables mark the card deck for a
					// refresh.
					if (InitGameManager.Ins.data_ref_card_list.Exists(card => card.card_id == this.playerStationReward.reward_id))
					{
						CardDeckDataManager.Ins.cardDeckRefresh = true;
					}
					else if (this.playerStationReward.reward_id == 830101 || this.playerStationReward.reward_id == 830102 || this.playerStationReward.reward_id == 830103)
					{
						CardDeckDataManager.Ins.cardDeckRefresh = true;
					}
					
					break;
				case STATION_TYPE.POINT:
					PF_RewardGet.AddComponent<RewardGetCtr>().playerStationPoint = this.playerStationPoint;
					break;
				}
				
				// getType tells RewardGetCtr which of its two entry fields was set.
				RewardGetCtr rewardGetCtr = PF_RewardGet.GetComponent<RewardGetCtr>();
				if (stationListType == STATION_TYPE.REWARD)
				{
					rewardGetCtr.getType = "reward";
				}
				else
				{
					rewardGetCtr.getType = "point";
				}
			}
			else//gacha
			{
				Debug.Log (this.playerStationReward.reward_id);
				// Single throws unless exactly one gacha row has this id. The money fields are set
				// on GachaDataManager before BuyGachaForStation is called.
				ref_gacha refGacha = InitGameManager.Ins.data_ref_gacha.Where(r => r.gacha_id == this.playerStationReward.reward_id).Single();
				
				GachaDataManager.Ins.moneyType = refGacha.money_type;
				GachaDataManager.Ins.moneyAmount = refGacha.money_amount;
				
				
				GachaDataManager.Ins.BuyGachaForStation(refGacha);
				isGachaUpdate = true;
				CardDeckDataManager.Ins.cardDeckRefresh = true;
			}
			
			SceneManager.Ins.WaitSpr_On_Off(false);
		}
		else
		{
			go.SetActive(true);
			go.GetComponent<BoxCollider>().enabled = true;
			SceneManager.Ins.WaitSpr_On_Off(false);
			yield break;
		}
		
		// Both grant paths end in RewardDataManager.isDoneRewardGet becoming true. The flag is
		// reset right after so that the next claim waits again.
		while (!RewardDataManager.Ins.isDoneRewardGet)
		{
			yield return null;
		}
		RewardDataManager.Ins.isDoneRewardGet = false;
		
		switch (stationListType)
		{
		case STATION_TYPE.REWARD:
			// The claimed station_uid is reported only after the grant has finished.
			yield return StartCoroutine(StationDataManager.Ins.SetStationReward(playerStationReward.station_uid));
			if (isGachaUpdate)
			{
				isGachaUpdate = false;
			}
			break;
			
		case STATION_TYPE.POINT:
			// Point entries are reported through their own station call with the point's
			// station_uid.
			yield return StartCoroutine(StationDataManager.Ins.SetStationPoint(playerStationPoint.station_uid));
			
			break;
		}
	}
	
	/// <summary>
	/// Closes the operator voice object and every object under the top panel, then switches to the
	/// card inventory scene.
	/// </summary>
	void EquNeoInvenFull(GameObject go)
	{
		if (GameObject.Find("OPERATOR_VOICE") != null)
		{
			Destroy(GameObject.Find("OPERATOR_VOICE"));
		}
		
		// GetComponentsInChildren also returns the top panel's own transform, so the name test
		// keeps an object named "TopPanel" from being destroyed.
		Transform[] allChildren = SceneManager.Ins.topPanel.transform.GetComponentsInChildren<Transform>();
		foreach (Transform child in allChildren)
		{
			if (child.name != "TopPanel")
			{
				Destroy(child.gameObject);
			}
		}
		
		// The main scene type is set before LoadScene so that the next scene reads the updated
		// value.
		CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.MAIN_SCENE;
		SceneManager.Ins.LoadScene("CardInvenScene");
	}
	
	#endregion
	
}
