/*
 * Plays the popup that shows one gained reward, grants it and then lets the player close it.
 * Before Start runs, the creator sets getType and the matching public reference field (quest,
 * mission, station reward, area and so on). Awake caches the child widgets, resets
 * RewardDataManager's first-reward effect state unless the parent is the battle result, and
 * shrinks the halo to zero. Start picks a branch by getType: it sets the heading, awaits the icon
 * animation, then awaits SetReward. It then refreshes shared data, wires the OK button and starts
 * the sound and halo effects. The OK button refreshes the top-info bars and destroys the popup.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using Model;
using System;
using System.Linq;

public class RewardGetCtr : MonoBehaviour {

	public GameObject buttonClose;
	
	private GameObject goCard;
	private UISprite spriteRewardIcon;
	private UILabel labelReward;
	private UILabel labelComment;
	
	private int reward_id = 0;
	private int reward_amount = 0;

	private UILabel itemGetCase;
	private UISprite haloSprite;

	public ref_dayTask_quest refDayTaskQuest;
	public ref_dayTask_mission refDayTaskMission;
	public player_station_reward playerStationReward;
	public player_station_point playerStationPoint;
	public ref_messenger_neo refMessenger;
	public ref_area refArea;
	public player_event_dungeon playerEventDungeon;
	public ref_lab refLab;
	public ref_cardCollection_Card refcollection_Card;
	public ref_cardCollection_Story refcollection_Story;
	public ref_cardcollection_complete collectionComplete;
	public string getType = "";
	public int vip_DayReward_BoxType = 0;


	void Awake()
	{
		itemGetCase = transform.FindChild("ItemGetCase").FindChild("Label").GetComponent<UILabel>();	
		haloSprite = transform.FindChild("Halo").GetComponent<UISprite>() as UISprite;

		// This overwrites any Inspector value of the public buttonClose with the child named
		// buttonOK.
		buttonClose = transform.FindChild("buttonOK").gameObject as GameObject;
		
		spriteRewardIcon = transform.FindChild("spriteRewardIcon").GetComponent<UISprite>() as UISprite;
		
		labelComment = transform.FindChild("spriteLabel").FindChild("labelComment").GetComponent<UILabel>() as UILabel;
		labelReward = transform.FindChild("spriteLabel").FindChild("labelReward").GetComponent<UILabel>() as UILabel;
		
		

		Debug.Log(gameObject.transform.parent.name);
		//시설에서 팝업으로 출력 시 보상 효과 초기화 하지 않기 위해 확인
		if (gameObject.transform.parent.name != "PF_BattleResult(Clone)")
		{
			RewardDataManager.Ins.mainEffectFirst = 0;
			
			RewardDataManager.Ins.gradeOfFirstRewardEquipment = 0;
			RewardDataManager.Ins.countOfEquipmentRewarded = 0;

			RewardDataManager.Ins.indexOfEquipmentRewardInBattleResult = 0;
			
			RewardDataManager.Ins.subEffectForFirstEquipment[0] = null;
			RewardDataManager.Ins.subEffectForFirstEquipment[1] = null;
			RewardDataManager.Ins.subEffectForFirstEquipment[2] = null;
			RewardDataManager.Ins.subEffectForFirstEquipment[3] = null;
			RewardDataManager.Ins.subEffectForFirstEquipment[4] = null;
			
		}

		
		// The halo starts at zero scale and CoHaloAnimation grows it to full size once the reward
		// is shown.
		haloSprite.transform.localScale = Vector3.zero; //UITweener는 Wdith 0.01로 애니메이션만 나옴.		
	}

	void Update()
	{
		// The flag is cleared after use, so each time StationDataManager sets it the close button
		// is shown once. This re-shows the button that the "reward" and "point" branches hide.
		if(StationDataManager.Ins.isDoneGetReward)
		{	
			buttonClose.SetActive(true);			
			StationDataManager.Ins.isDoneGetReward = false;
		}
		
	}

	IEnumerator Start () 
	{

		// The one-frame wait lets the code that instantiated this popup fill getType and the
		// reference fields before they are read. If getType matches no case, the switch is skipped
		// and only the common steps below run.
		yield return null;

		switch (getType)
		{
		case "quest":
			{	
				itemGetCase.text = "퀘스트 보상";

				yield return StartCoroutine(
					RewardDataManager.Ins.ShowRewardIconWithAnimation(
					refDayTaskQuest.reward_type,
					spriteRewardIcon,
					labelReward,
					refDayTaskQuest.reward_count)
					);

				// SetReward is awaited after the animation, so the grant request starts only when
				// the icon has finished showing.
				yield return StartCoroutine(			
					SetReward(			
					              refDayTaskQuest.reward_type,
					              refDayTaskQuest.reward_count)
					            );
				// The quest list is reloaded after the grant so that the list reflects the reward
				// just taken.
				DayTaskDataManager.Ins.dayTaskManager.LoadQuestList();
			}
			break;
		case "mission":
			{
				itemGetCase.text = "임무 보상";

				yield return StartCoroutine(
					RewardDataManager.Ins.ShowRewardIconWithAnimation(
				      refDayTaskMission.reward_type,
				      spriteRewardIcon,
				      labelReward,
				      refDayTaskMission.reward_count)
				      );
				
				yield return StartCoroutine(
				   SetReward(
				      refDayTaskMission.reward_type,
				      refDayTaskMission.reward_count)
				   );
				DayTaskDataManager.Ins.dayTaskManager.LoadMissionList();
			}
			break;		
		case "reward":
			{
				itemGetCase.text = "보관함";
				
				// The close button stays hidden until Update sees
				// StationDataManager.isDoneGetReward.
				buttonClose.SetActive(false);

				// Each special id overwrites the label that the animation just set with a fixed
				// name, and the last branch shows the amount instead.
				if(playerStationReward.reward_id == 830101)
				{
					yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
					       playerStationReward.reward_id, 
					       spriteRewardIcon,  
					       labelReward, 
					       playerStationReward.reward_amount)
					      );
					
					labelReward.text =  "진화 카드팩";
					
					yield return StartCoroutine(
						SetReward(
							playerStationReward.reward_id, 
							    playerStationReward.reward_amount)
						              );
				}
				else if(playerStationReward.reward_id == 830102)
				{
					yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
				       playerStationReward.reward_id, 
				       spriteRewardIcon,  
				       labelReward, 
				       playerStationReward.reward_amount)
				      );
					
					labelReward.text =  "초월진화 카드팩";
					
					yield return StartCoroutine(
						  SetReward(
						      playerStationReward.reward_id, 
						      playerStationReward.reward_amount)
				      );
					
				}
				else if(playerStationReward.reward_id == 796045) // 포인트 장비상자
				{
					yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
					       playerStationReward.reward_id, 
					       spriteRewardIcon,  
					       labelReward, 
					       playerStationReward.reward_amount)
					      );
					
					//재화 텍스트 변경
					labelReward.text =  "장비";		
					
					yield return StartCoroutine(
						SetReward(
							playerStationReward.reward_id, 
						        playerStationReward.reward_amount)
						);
				}
				else if(playerStationReward.reward_id == 710124 || playerStationReward.reward_id == 710125)
				{

					yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
							playerStationReward.reward_id, 
							spriteRewardIcon,  
							labelReward, 
							playerStationReward.reward_amount)
						);

					labelReward.text =  "레전드 액세서리";

					// The grant uses a different id than the one animated: 710124 becomes 755049
					// and 710125 becomes 756049, with the original amount.
					int targetRewardId = 0;

					switch (playerStationReward.reward_id)
					{
						case 710124: targetRewardId = 755049; break;
						case 710125: targetRewardId = 756049; break;
					}

					yield return StartCoroutine(
						SetReward(
							targetRewardId,
							playerStationReward.reward_amount)
						);

				}
				else
				{
					yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
							playerStationReward.reward_id, 
							spriteRewardIcon,  
							labelReward, 
							playerStationReward.reward_amount)
						);
					
					//재화 텍스트 변경
					labelReward.text = playerStationReward.reward_amount.ToString("N0");
					
					yield return StartCoroutine(
						SetReward(
							playerStationReward.reward_id, 
							playerStationReward.reward_amount)
						);
				}

			}
			break;
		case "point":
			{
				itemGetCase.text = "포인트";

				buttonClose.SetActive(false);

				yield return StartCoroutine(
					RewardDataManager.Ins.ShowRewardIconWithAnimation(
					      playerStationPoint.reward_id, 
					      spriteRewardIcon,  
					      labelReward, 
					      playerStationPoint.reward_amount)
					     );

				yield return StartCoroutine(
					SetReward(
						playerStationPoint.reward_id, 
						playerStationPoint.reward_amount)
					);
			}
			break;
		case "finalReward":
			{

				itemGetCase.text = "최종 보상";

				// The animation shows RewardDataManager.final_reward_count, while the grant below
				// uses refArea.final_reward_count.
				yield return StartCoroutine(
					RewardDataManager.Ins.ShowRewardIconWithAnimation(
						refArea.final_reward_type, 
						spriteRewardIcon, 
						labelReward, 
						RewardDataManager.Ins.final_reward_count)
					);

				// Ids whose first two digits are 11, 12 or 18 are looked up in the card table so
				// the label shows the card name. Single throws unless exactly one card matches.
				if (refArea.final_reward_type.ToString().Substring(0,2)=="11" 
				    || refArea.final_reward_type.ToString().Substring(0,2)=="12"
				    || refArea.final_reward_type.ToString().Substring(0,2)=="18")
				{
					ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(a => a.card_id == refArea.final_reward_type).Single();
					labelReward.text = refCard.name;
				}
				
				yield return StartCoroutine(
					SetReward(
						refArea.final_reward_type, 
						refArea.final_reward_count)
					);
			}
			break;
		case "MessengerReward"://메신저 보상 추가(5/22-챕터,1개)
			{
				itemGetCase.text = "메신져 보상";
				
				// This branch only plays the animation and never calls SetReward.
				yield return StartCoroutine(
					RewardDataManager.Ins.ShowRewardIconWithAnimation(
						refMessenger.final_reward1_id, 
						spriteRewardIcon, 
						labelReward, 
						refMessenger.final_reward1_cnt)
					);

			}
			break;
		case "eventDungeon":
			{
				itemGetCase.text = "이벤트 던전 보상";
				// The amount is fixed at 1 both here and in the grant below.
				yield return StartCoroutine(
					RewardDataManager.Ins.ShowRewardIconWithAnimation(
						playerEventDungeon.final_reward_id, 
						spriteRewardIcon, 
						labelReward, 
						1));

				// Unlike the other branches, this name lookup runs for every reward id, so the id
				// must match exactly one card.
				ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(b => b.card_id == playerEventDungeon.final_reward_id).Single();
				labelReward.text = refCard.name;

				yield return StartCoroutine(
					SetReward(			
					          	playerEventDungeon.final_reward_id, 
					          	1));
			}
			break;
		case "finalLabReward":
			{
				itemGetCase.text = "실험실 최종 보상";
				yield return StartCoroutine(
					RewardDataManager.Ins.ShowRewardIconWithAnimation(
						refLab.reward_type, 
						spriteRewardIcon, 
						labelReward, 
						refLab.reward_amount));

				if (refLab.reward_type.ToString().Substring(0,2)=="11" 
				    || refLab.reward_type.ToString().Substring(0,2)=="12"
				    || refLab.reward_type.ToString().Substring(0,2)=="18")
				{
					ref_card refCard = InitGameManager.Ins.data_ref_card_list.Where(c => c.card_id == refLab.reward_type).Single();
					labelReward.text = refCard.name;
				}

				yield return StartCoroutine(
					SetReward(			
					          	refLab.reward_type, 
					          	refLab.reward_amount));
			}
			break;
		case "cardCollection_Card": // 콜렉션 보상 틀시작
			{
				itemGetCase.text = "카드 콜렉션 보상";
				
				yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
						refcollection_Card.reward,
						spriteRewardIcon,
						labelReward,
						refcollection_Card.reward_count));
				
				yield return StartCoroutine(			
						SetReward(			
					          	refcollection_Card.reward,
					         	refcollection_Card.reward_count));
			}
			break;
		case "cardCollection_Story": // 콜렉션 보상 틀시작
			{
				itemGetCase.text = "스토리 콜렉션 보상";
				
				yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
						refcollection_Story.reward,
						spriteRewardIcon,
						labelReward,
						refcollection_Story.reward_count));
				
				yield return StartCoroutine(			
						SetReward(			
					          	refcollection_Story.reward,
					         	refcollection_Story.reward_count));
			}
			break;
		case "completeCollection_Card": // 콜렉션 보상 틀시작
			{
				itemGetCase.text = "카드 앨범 완성 보상";
				
				// Both album-complete cases read the same collectionComplete field and differ only
				// in the heading text.
				yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
						collectionComplete.reward,
						spriteRewardIcon,
						labelReward,
						collectionComplete.reward_count));
				
				yield return StartCoroutine(			
						SetReward(			
					          	collectionComplete.reward,
					         	collectionComplete.reward_count));
			}
			break;
		case "completeCollection_Story": // 콜렉션 보상 틀시작
			{
				itemGetCase.text = "스토리 앨범 완성 보상";
				
				yield return StartCoroutine(
						RewardDataManager.Ins.ShowRewardIconWithAnimation(
						collectionComplete.reward,
						spriteRewardIcon,
						labelReward,
						collectionComplete.reward_count));
				
				yield return StartCoroutine(			
						SetReward(			
					          	collectionComplete.reward,
					         	collectionComplete.reward_count));
			}
			break;
		
		//콜렉션 보상 틀 끝
		case "vip_day_reward":
			{
				itemGetCase.text = "VIP 보너스 상자";
				// With box type 0 Start ends here after attaching the OK listener, so the comment
				// text and the halo are never set up.
				if(vip_DayReward_BoxType == 0) { UIEventListener.Get(buttonClose).onClick = ClickOK; yield break; }
				//VIP 데이터베이스 불러옴
				//VIP 리스트를 얻는다
				List<Model.ref_vip_bonusbox> tmp_List = InitGameManager.Ins.data_ref_vip_bonusbox.Where(x => x.box_id == vip_DayReward_BoxType).ToList();
				//0~리스트수 만큼의 랜덤수
				int r = UnityEngine.Random.Range(0, tmp_List.Count);
				
				yield return StartCoroutine(
					RewardDataManager.Ins.ShowRewardIconWithAnimation(
						tmp_List[r].reward_id, 
						spriteRewardIcon, 
						labelReward, 
						tmp_List[r].reward_amount)
					);
				// The grant uses the same random row r that the animation showed, so the displayed
				// and granted rewards match.
				yield return StartCoroutine(
						SetReward(tmp_List[r].reward_id, tmp_List[r].reward_amount)
						           );
			}
			break;			
		}

		//======================================================

		if(playerStationReward != null && (playerStationReward.reward_id.ToString().Substring(0,2) == "75" || playerStationReward.reward_id == 710124 || playerStationReward.reward_id == 710125))
			yield return StartCoroutine(EquipmentDataManager.Ins.GetPlayerEquipmentNeoData());

		// Every branch that reaches this point refetches the day-task missions. The null check
		// above skips the equipment refresh when no station reward was assigned. That refresh runs
		// only for station rewards whose id begins with "75" or is one of the two mapped ids.
		yield return StartCoroutine(DayTaskDataManager.Ins.GetDayTaskMission());

		//======================================================
		//보상 획득 애니메이션.


		labelComment.text = Message.Ins.GET_REWARD;

		// The OK handler is attached only after all rewards and refreshes are done, so the player
		// cannot close the popup mid-grant. The "vip_day_reward" early exit is the one exception.
		UIEventListener.Get(buttonClose).onClick = ClickOK;

		StartCoroutine(GetSound());

		StartCoroutine(CoHaloAnimation());

	}


	IEnumerator CoHaloAnimation()
	{
		// The halo grows from 0 to 1 over 0.5 s with an ease-out curve. The loop polls each frame
		// until that tween completes before starting the endless effects.
		Tweener tweener = HOTween.To (haloSprite.transform, 0.5f,
		                              new TweenParms()
		                              .Prop ("localScale", Vector3.one)
		                              .Ease (EaseType.EaseOutCubic));
		
		while(!tweener.isComplete)
			yield return null;
		
		// The rotation is relative and incremental, adding 1 degree of z every 0.1 s without end,
		// i.e. 10 degrees per second.
		HOTween.To (haloSprite.transform, 0.1f,
		            new TweenParms()
		            .Prop("localEulerAngles", new Vector3(0,0,1), true) 
		            .Loops (-1, LoopType.Incremental).Ease (EaseType.Linear)
		            );
		
		// The alpha swings to 0.4 and back every 0.75 s, again without end. These tweens target
		// the halo, which is destroyed together with this popup.
		HOTween.To (haloSprite, 0.75f,
		            new TweenParms()
		            .Prop ("alpha", 0.4f) 
		            .Loops (-1, LoopType.Yoyo).Ease (EaseType.Linear)
		            );
	}

	IEnumerator GetSound()
	{
		// The 0.15 s delay plays the item-get sound slightly after the animation effects begin.
		yield return new WaitForSeconds(0.15f);
		
		StartCoroutine(
			SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ITEM_GET_960102)
			);
	}
	
	
	public void ClickOK(GameObject go)
	{
		// The BoxCollider is disabled at once so a second tap cannot start CoClickOK again.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(CoClickOK(go));
	}

	private IEnumerator CoClickOK(GameObject go)
	{
		// The click effect is awaited before the popup starts shrinking.
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		TweenScale.Begin (gameObject, 0.1f,
		                  new Vector3(0,0,0));		
		
		TweenAlpha.Begin (go, 0.1f,
		                  0);


		// Each top-info bar is refreshed only if an instance exists in the scene, so the popup
		// works in both the main and the station layouts.
		if (GameObject.Find ("PF_TopInfoMain(Clone)") != null) {
			GameObject.Find ("PF_TopInfoMain(Clone)").GetComponent<TopInfoCtr>().UpdateTopInfo();		
		}

		if (GameObject.Find ("PF_TopInfoMainScene(Clone)") != null) {
			GameObject.Find ("PF_TopInfoMainScene(Clone)").GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();		
		}

		//전투 결과에서 레벨이 올랐을 경우에 자산을 표시함..
		if (getType == "finalReward" &&
		    GameObject.Find ("PF_BattleResult(Clone)") != null &&
		    GameObject.Find ("PF_BattleResult(Clone)").GetComponent<BattleResultManager>().userLevelUpFlag == 1 ) {
			GameObject.Find ("PF_BattleResult(Clone)").GetComponent<BattleResultManager>().ShowRankUp();		
		}

		if (getType == "MessengerReward") {
			StationDataManager.Ins.isCheckStation = true;
		}

		if(getType == "quest" || getType == "mission")
		{
			OperatorDataManager.Ins.OperatorNoticePopup(null);
		}
		// The popup is destroyed in this same frame, right after the shrink and fade tweens are
		// started.
		Destroy (gameObject);	
	}

	IEnumerator SetReward(int rewardType, int rewardCount)
	{
		int reward_id = rewardType;
		int reward_amount = rewardCount;

		// When StationDataManager.isGettingReward is true, nothing is granted and the coroutine
		// ends at once. Only the animation shown by the caller remains.
		if(!StationDataManager.Ins.isGettingReward)
		{	
		
			yield return StartCoroutine(
	        		RewardDataManager.Ins.SetReward(reward_id, reward_amount)
	        		);

			// Both bounds are exclusive: 115000 triggers the card-history reload and collection
			// checks, but 110000 and 119999 do not. The checks run only after the grant has
			// finished.
			if(110000 < rewardType &&  rewardType < 119999)
			{
				yield return StartCoroutine(UserDataManager.Ins.CoGetPlayerCardHistory());
				
				CardCollectionDataManager.Ins.Check_GetCard_CardCollection_Card();
				
				CardCollectionDataManager.Ins.Check_GetCard_CardCollection_Story();
				
				CardCollectionDataManager.Ins.CollectionRewardReceiveAble_Check();
			}
		}
	}
}
