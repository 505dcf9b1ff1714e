/*
 * Fills one selectable row of the pre-battle friend list from one of four data sources, chosen by
 * friendType: a current friend, a recommended player, a dummy friend or a demo card. Awake caches
 * child widgets by fixed hierarchy paths and hides the optional panels. Start then waits until the
 * creator sets friendType and the matching data properties, and runs the setup method for that
 * type. For current friends, a cooldown derived from closeness and VIP level may show a countdown
 * and set isTimeOver, which blocks selection. Clicking the row passes its data to readyToBattleCtr
 * and highlights the row.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class ReadyToBattleFriendListItem : MonoBehaviour {

	private const string JUST_MEET_SPRITE = "friendship_step_1";
	private const string NOT_BAD = "friendship_step_2";
	private const string GOOD = "friendship_step_3";
	private const string TRUST = "friendship_step_4";
	private const string SOUL_FRIEND = "friendship_step_5";
	//Recommend 
	private const string RECOMMEND_FRINED = "friend_ recommend";

	// TimeOver Label
	private GameObject goTimeOverPanel;
	private UILabel timeCntLabel;

	// Frame Widget Infomation
	private UILabel nickNameLabel;
	private UILabel buffEffectLabel;
	private UILabel levelLabel;
	private UILabel friendPointLabel;

	// Frame Sprite Infomation
	private UISprite buffEffectSprite;
	private UISprite highlightSprite;
	private UISprite backgroundSprite;
	private UISprite buffEffectBgSprite;
	private UISprite closenessSprite;

	// Frame ProgressBar Infomation
	private UIProgressBar closenessProgressBar;

	// 카드 정보
	private GameObject identificationCard;

	// 친구 설정 버튼
	private GameObject setFriendButton;

	// 데모 카드 정보
	private GameObject goDemocardPanel;
	private UILabel timeLimitLabel;
	private UILabel cardNameLabel;

	/// <summary>
	/// Must be assigned by the creator before the row is clicked, because the click handler calls
	/// back into it to fill the friend leader panel and the slot.
	/// </summary>
	public ReadyToBattleCtr readyToBattleCtr { get; set; }
	/// <summary>
	/// Only the property that matches friendType is read during setup. cardInfo is also passed on
	/// click for current, recommended and demo entries, and the demo setup reads its friend_card.
	/// </summary>
	public Model.Data_friendListForReadyToBattle friendInfo { get; set; }
	public Model.Data_RecommendfriendListForReadyToBattle recoFriendInfo { get; set; }
	public Model.Data_DummyFriendListForReadyToBattle dummyFriendInfo { get; set; }
	public Model.Data_DemoFriendCard demoCard { get; set; }
	public Model.Data_friendCardUid cardInfo { get; set; }
	public FRIEND_TYPE friendType { get; set; }
	public bool isTimeOver { get; set; }
	
	/// <summary>
	/// Sets friendType to NONE so that Start can wait for the creator to assign a real type. Every
	/// FindChild path must match the prefab, or the lookup throws.
	/// </summary>
	private void Awake(){
		// 친구 타입 초기화
		friendType = FRIEND_TYPE.NONE;
		// Time Over Panel
		goTimeOverPanel = transform.FindChild("TimeOverPanel").gameObject;

		// Frame Widget Infomation
		timeCntLabel = goTimeOverPanel.transform.FindChild("TimeOverCnt").FindChild("Label").FindChild("TimeCountLabel").GetComponent<UILabel>();
		backgroundSprite = transform.FindChild("Background").GetComponent<UISprite>();
		buffEffectBgSprite = transform.FindChild("BuffEffect").FindChild("Background").GetComponent<UISprite>();
		nickNameLabel = transform.FindChild("RankAndNickName").FindChild("NickNameLabel").GetComponent<UILabel>();
		buffEffectLabel = transform.FindChild("BuffEffect").FindChild("Label").GetComponent<UILabel>();
		buffEffectSprite= transform.FindChild("BuffEffect").FindChild("Sprite").GetComponent<UISprite>();
		levelLabel = transform.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>();
		friendPointLabel = transform.FindChild("FP").FindChild("Label").GetComponent<UILabel>();
		highlightSprite = transform.FindChild("Highlight").GetComponent<UISprite>();
		closenessSprite = transform.FindChild("Closeness").FindChild("ClosenessSprite").GetComponent<UISprite>();
		closenessProgressBar = transform.FindChild("Closeness").FindChild("ClosenessProgress").GetComponent<UIProgressBar>();
		// 카드 정보
		identificationCard = transform.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject;

		// 데모 카드 정보 
		goDemocardPanel = transform.FindChild("DemocardInfo").gameObject;
		timeLimitLabel = goDemocardPanel.transform.FindChild("LimitTime").FindChild("Label").GetComponent<UILabel>();
		cardNameLabel = goDemocardPanel.transform.FindChild("CardName").GetComponent<UILabel>();
		
		// 친구 설정 버튼
		setFriendButton = gameObject;
		// The whole row acts as the button, so a click anywhere on its collider selects the
		// friend.
		UIEventListener.Get(setFriendButton).onClick = SetFriendToCarddeckSlot;
		
		// The highlight and the closeness bar start invisible. Only SetHighlightOn and
		// SetFriendInfo make them visible.
		highlightSprite.alpha = 0;
		closenessProgressBar.alpha = 0;
		goDemocardPanel.SetActive(false);
		goTimeOverPanel.SetActive(false);
	}	
	
	/// <summary>
	/// Start runs as a coroutine so that the row can be instantiated first and configured
	/// afterwards.
	/// </summary>
	private IEnumerator Start(){
		// 타입이 설정될 때까지 Wait
		while(friendType == FRIEND_TYPE.NONE){
			yield return null;
		}
		// Set Friend List Item
		if(friendType == FRIEND_TYPE.CURRENT_FRIEND){
			SetFriendInfo();
		}else if(friendType == FRIEND_TYPE.RECOMMEND_FRIEND){
			SetRecommendFriendInfo();
		}else if(friendType == FRIEND_TYPE.DUMMY_FRIEND){
			SetDummyFriendInfo();
		}else if(friendType == FRIEND_TYPE.DEMO_CARD){
			SetDemoFriendInfo();
		}
	}
	
	// Demo  Freindlist Item Setting ==========================================================================================
	// Demo  Card and Friend 정보 표시
	private void ActiveDemocardPanel(){
		// Disables the parents of the closeness sprite and the FP label, which hides both groups
		// for demo entries.
		closenessSprite.transform.parent.gameObject.SetActive(false);
		friendPointLabel.transform.parent.gameObject.SetActive(false);
		goDemocardPanel.SetActive(true);
	}
	
	private void SetDemoFriendInfo(){
		// Demo Card and Friend 정보 표시
		ActiveDemocardPanel();
		
		// 친구배경
		Model.ref_card refDemoFriendCard = null;
		// Linear search of the reference card list for the first entry with the demo card's id.
		foreach(Model.ref_card refCard in InitGameManager.Ins.data_ref_card_list){
			if(refCard.card_id == cardInfo.friend_card.card_id){
				refDemoFriendCard = refCard;
				break;
			}
		}
		
		if(refDemoFriendCard == null){
			Debug.LogError(cardInfo.friend_card.card_id + " 아이디를 가진 카드가 없습니다");
			// With no reference entry, the mini card is given null instead of card data.
			identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(null);
		}else{
			identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(cardInfo.friend_card);
		}
		// Demo rows hide the nickname group and show the card name in the demo panel instead. The
		// level label shows the demo card's level.
		nickNameLabel.transform.parent.gameObject.SetActive(false);
		cardNameLabel.text = refDemoFriendCard.name;
		levelLabel.text = demoCard.card_level.ToString();
		
		closenessSprite.spriteName = RECOMMEND_FRINED;
		friendPointLabel.text = "X";
		
		buffEffectSprite.alpha = 0;
		buffEffectLabel.alpha = 0;
		
		System.Text.StringBuilder timeText = new System.Text.StringBuilder();
		// Builds the expiry text from only the month and day of end_date_time, so the year and
		// time of day are not shown.
		timeText.Append(demoCard.end_date_time.Month).Append("월 ").Append(demoCard.end_date_time.Day).Append("일 까지");
		timeLimitLabel.text = timeText.ToString();
		backgroundSprite.spriteName = "material_panel_friend";
	}
	
	private void SetDummyFriendInfo(){
		// 친구 배경
		Model.ref_card dummyFriendRefCard = null;
		foreach(Model.ref_card refCard in InitGameManager.Ins.data_ref_card_list){
			if(refCard.card_id == dummyFriendInfo.dummyCard.card_id){
				dummyFriendRefCard = refCard;
				break;
			}
		}
		
		if(dummyFriendRefCard == null){
			// With no matching reference card, the row becomes unclickable and its mini card is
			// removed. The card id is shown in place of a nickname, and the level shows as 0.
			gameObject.collider.enabled = false;
			GameObject.Destroy(identificationCard);
			
			nickNameLabel.text = dummyFriendInfo.dummyCard.card_id.ToString();
			levelLabel.text = "0";
			
			closenessSprite.spriteName = RECOMMEND_FRINED;
			friendPointLabel.text = "X";
			
			buffEffectSprite.alpha = 0;
			buffEffectLabel.alpha = 0;
		}else{
			// Dummy entries show the reference card at the dummy card's own level, with the
			// dummy's nickname and rank.
			identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(dummyFriendRefCard, dummyFriendInfo.dummyCard.card_level);
			nickNameLabel.text = dummyFriendInfo.nick_name;
			levelLabel.text = dummyFriendInfo.rank.ToString();
			
			closenessSprite.spriteName = RECOMMEND_FRINED;
			friendPointLabel.text = "X";
			
			buffEffectSprite.alpha = 0;
			buffEffectLabel.alpha = 0;
		}
	}
	
	private void SetRecommendFriendInfo(){
		// 친구 배경
		Model.ref_card recoFriendCard = null;
		foreach(Model.ref_card refCard in InitGameManager.Ins.data_ref_card_list){
			// Recommended players are matched by their delegateCard id.
			if(refCard.card_id == recoFriendInfo.delegateCard){
				recoFriendCard = refCard;
				break;
			}
		}
		
		if(recoFriendCard == null){
			Debug.LogError(recoFriendInfo.delegateCard + " 아이디를 가진 카드가 없습니다");
			identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(null);
		}else{
			identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(recoFriendCard, recoFriendInfo.card_level);
		}
		nickNameLabel.text = recoFriendInfo.nick_name;
		levelLabel.text = recoFriendInfo.player_level.ToString();
		closenessSprite.spriteName = RECOMMEND_FRINED;
		// Recommended entries show 5 as their friend point value, against 15 for current friends
		// and X for dummy and demo entries.
		friendPointLabel.text = "5";
		buffEffectSprite.alpha = 0;
		buffEffectLabel.alpha = 0;	
	}
	
	#region FriendList Item Setting ==========================================================================================
		/// <summary>
		/// Measures the cooldown from friendInfo.combined_force_date, shortened by the player's VIP
		/// reduction percentage. While the cooldown is still running, it starts TimeCount and shows
		/// the overlay.
		/// </summary>
		private void TimeCheckForSetFriendInfo(){
		// 시간 확인해서 대기 시간이 지나지 않았다면 TimeOverPanel을 활성화
		double currentHour = (System.DateTime.Now - friendInfo.combined_force_date).TotalHours;
		
		int myVIPLevel = UserDataManager.Ins.userData.vip_level;
		
		
		// Single requires exactly one benefit row for the player's VIP level and throws if there
		// are none or several.
		int vipReduceTime = InitGameManager.Ins.data_ref_vip_benefit.Where(r => r.vip_level == myVIPLevel).Single().friend_call_reduce;
		
		
		
		// Converts the percent reduction into a multiplier. For example, friend_call_reduce 25
		// gives (100 - 25) / 100 = 0.75.
		float reduceRate = ( 100 - vipReduceTime ) / 100.0f;
		
		
		
		#region 시간 계산
		// The base cooldown is 24, 20, 16 or 12 hours across the closeness bands, and 8 hours at
		// exactly 100. Each value is multiplied by reduceRate and truncated to whole hours. For
		// example, closeness 50 with rate 0.75 gives (int)(16 * 0.75) = 12, so the overlay shows
		// while 12 hours or less have passed.
		if(friendInfo.closeness < 10){
			if(currentHour <= (int)(24 * reduceRate)){
				StartCoroutine(TimeCount((int)(24 * reduceRate)));
				goTimeOverPanel.SetActive(true);
			}
		}else if(friendInfo.closeness < 40 && friendInfo.closeness >= 10){
			if(currentHour <= (int)(20 * reduceRate)){
				StartCoroutine(TimeCount((int)(20 * reduceRate)));
				goTimeOverPanel.SetActive(true);
			}	
		}else if(friendInfo.closeness < 70 && friendInfo.closeness >= 40){
			if(currentHour <= (int)(16 * reduceRate)){
				StartCoroutine(TimeCount((int)(16 * reduceRate)));
				goTimeOverPanel.SetActive(true);
			}
		}else if(friendInfo.closeness < 100 && friendInfo.closeness >= 70){
			if(currentHour <= (int)(12 * reduceRate)){
				StartCoroutine(TimeCount((int)(12 * reduceRate)));
				goTimeOverPanel.SetActive(true);
			}
		}else if(friendInfo.closeness == 100){
			if(currentHour <= (int)(8 * reduceRate)){
				StartCoroutine(TimeCount((int)(8 * reduceRate)));
				goTimeOverPanel.SetActive(true);
			}
		}
		#endregion
	}
	
	// 타임오버를 시간후에 갱신
	private IEnumerator TimeCount(int totalCoolTime){
		// Waits one frame before starting the countdown.
		yield return null;
		System.DateTime finishTime = friendInfo.combined_force_date.AddHours(totalCoolTime);
		// Set before the first label update, so clicks are ignored for as long as the overlay is
		// shown.
		isTimeOver = true;
		while(true){
			System.TimeSpan dtime = finishTime - System.DateTime.Now;
			// While at least an hour remains, hours-and-minutes text is refreshed every 60
			// seconds. Under an hour, it switches to minutes-and-seconds text refreshed every
			// second.
			if(dtime.Hours >= 1){
				timeCntLabel.text = dtime.Hours + " 시간 " + dtime.Minutes + " 분 남음";
				yield return new WaitForSeconds(60);
			}else{
				timeCntLabel.text = dtime.Minutes + " 분 "+ dtime.Seconds + " 초 남음";
				yield return new WaitForSeconds(1);
			}
			
			// Checked after the wait, using the remaining time measured before it. Once that is
			// zero or less, the row becomes selectable again and the overlay hides.
			if(dtime.TotalSeconds <= 0){
				isTimeOver = false;
				goTimeOverPanel.SetActive(false);
				break;
			}
		}
	}
	
	// 오직 FriendItem에만 호출 //////////////////////////////////////////////////////////////////////////////////////////////	
	private void SetFriendInfo(){
		// Starts with a new instance, not null, so refCard still holds an object when the id is
		// not found.
		Model.ref_card refCard = new Model.ref_card();
		foreach(Model.ref_card card in InitGameManager.Ins.data_ref_card_list){
			if(card.card_id == friendInfo.delegatecard){
				refCard = card;
				break;
			}
		}
		
		if(refCard == null){
			Debug.LogError(friendInfo.delegatecard + " 아이디를 가진 카드가 없습니다");
			identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(null);
		}else{
			identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCard,friendInfo.card_level);
		}
		nickNameLabel.text = friendInfo.nick_name;
		levelLabel.text = friendInfo.player_level.ToString();
		// Maps closeness to 0–1, then to the progress within its band. The first band (0–9) is
		// scaled by 10. The next three 30-point bands subtract their start and scale by about
		// 3.33. For example, closeness 55 gives (0.55 - 0.4) * 3.3333 ≈ 0.5, and closeness 5 gives
		// 0.05 * 10 = 0.5.
		float temp = friendInfo.closeness*0.01f;
		float temp_value = 0;
		if(friendInfo.closeness < 10){
			closenessSprite.spriteName = JUST_MEET_SPRITE;
			temp_value = temp*10f;
		}else if(friendInfo.closeness >= 10 &&  friendInfo.closeness < 40){
			closenessSprite.spriteName = NOT_BAD;
			temp_value = (temp-0.1f)*3.3333f;
		}else if(friendInfo.closeness >= 40 &&  friendInfo.closeness < 70){
			closenessSprite.spriteName = GOOD;
			temp_value = (temp-0.4f)*3.3333f;
		}else if(friendInfo.closeness >= 70 &&  friendInfo.closeness < 100){
			closenessSprite.spriteName = TRUST;
			temp_value = (temp-0.7f)*3.3333f;
		}else if(friendInfo.closeness >= 100){
			// Closeness of 100 or more uses the last sprite and a full bar.
			closenessSprite.spriteName = SOUL_FRIEND;
			temp_value = 1;
		}
		
		#region buffEffectSprite & buffEffectLabel 결정
		closenessProgressBar.value = temp_value;
		closenessProgressBar.alpha = 1;
		friendPointLabel.text = "15";
		
		// The card's attribute chooses the buff icon. Any other attribute leaves the sprite
		// unchanged.
		switch((State.ATTRIBUTE_TYPE)refCard.attribute){
			case State.ATTRIBUTE_TYPE.CANNON:	buffEffectSprite.spriteName = "card_cannon";	break;
			case State.ATTRIBUTE_TYPE.GUN: 		buffEffectSprite.spriteName = "card_gun"; 		break;
			case State.ATTRIBUTE_TYPE.SWORD:	buffEffectSprite.spriteName = "card_knife"; 	break;
		}
		
		// Rarities 1 to 6 map to attribute attack bonus texts of 1, 2, 3, 5, 7 and 10 percent.
		// Other values leave the label unchanged.
		switch(refCard.rare_type){
			case 1:				
				buffEffectLabel.text = "속성 공격력 1% 증가";
				break;
			case 2:				
				buffEffectLabel.text = "속성 공격력 2% 증가";
				break;
			case 3: 			
				buffEffectLabel.text = "속성 공격력 3% 증가";
				break;
			case 4:				
				buffEffectLabel.text = "속성 공격력 5% 증가";
				break;
			case 5:				
				buffEffectLabel.text = "속성 공격력 7% 증가";
				break;
			case 6:				
				buffEffectLabel.text = "속성 공격력 10% 증가";
				break;
		}
		#endregion
		
		// 보상 스프라이트
		backgroundSprite.spriteName = "material_panel_friend";
		buffEffectBgSprite.spriteName = "friend_list_skill_panel_2";
		
		// 시간 계산 (사용한지)
		TimeCheckForSetFriendInfo();
	}

	// 배경을 환하게
	public void SetHighlightOn(){
		// Fades the highlight to full over 0.3 seconds. SetHighlightOFF fades it back to 0 in the
		// same time.
		TweenAlpha.Begin(highlightSprite.gameObject,0.3f,1);		
	}

	// 배경을 원상복귀
	public void SetHighlightOFF(){
		TweenAlpha.Begin(highlightSprite.gameObject,0.3f,0);
	}
	
	// 친구설정 버튼을 담당
	private void SetFriendToCarddeckSlot(GameObject go){
		// The sound plays even when the click is then ignored because of the cooldown.
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_SETCARD));
		if(isTimeOver)
			return;
		
		// Clears the highlight on every row first, so only the clicked row ends up highlighted.
		readyToBattleCtr.AllScrollViewItemHighlightOff();
		if(friendType == FRIEND_TYPE.CURRENT_FRIEND){
			// Each type has its own UpdateFriendLeaderPanel overload. Dummy entries pass no
			// cardInfo.
			readyToBattleCtr.UpdateFriendLeaderPanel(friendInfo,cardInfo);
		}else if(friendType == FRIEND_TYPE.RECOMMEND_FRIEND){
			readyToBattleCtr.UpdateFriendLeaderPanel(recoFriendInfo, cardInfo);
		}else if(friendType == FRIEND_TYPE.DUMMY_FRIEND){
			readyToBattleCtr.UpdateFriendLeaderPanel(dummyFriendInfo);
		}else if(friendType == FRIEND_TYPE.DEMO_CARD){
			readyToBattleCtr.UpdateFriendLeaderPanel(demoCard, cardInfo);
		}
		// Runs after the leader panel update, so the slot uses the newly chosen friend.
		readyToBattleCtr.SetFriendCardToSlot();		
		SetHighlightOn();
	}
	#endregion
}
