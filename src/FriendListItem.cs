/*
 * Drives one row of the friend list UI: it shows one friend's data, including the leader card,
 * last login, level and a closeness gauge, and handles the row's buttons. Awake caches child
 * objects by fixed hierarchy paths and wires the click handlers. Start then waits until friendInfo
 * is assigned from outside and fills the row once. The gift button is gated by a cooldown whose
 * length depends on closeness; TimeCount shows the cooldown and sets isCoolTime until it ends. The
 * delete, message and gift actions hand off to dialogs or to friendListTab, which exposes busy
 * flags that block repeat actions.
 */
using UnityEngine;
using System.Collections;
using System;

public class FriendListItem : MonoBehaviour
{
	/// <summary>
	/// Sprite names for the five closeness bands, from lowest to highest.
	/// </summary>
	private const string JUST_MEET_SPRITE = "friendship_step_1";
	private const string NOT_BAD = "friendship_step_2";
	private const string GOOD = "friendship_step_3";
	private const string TRUST = "friendship_step_4";
	private const string SOUL_FRIEND = "friendship_step_5";

	public FriendListTab friendListTab;
	private UIProgressBar closenessProgressBar;
	private UISprite closenessSprite;
	private UILabel nickNameLabel;
	private UILabel lastAcceptTimeLabel;
	private UILabel levelLabel;
	private GameObject deleteButton;
	private GameObject messageButton;
	private GameObject giftButton;
	public Model.Data_friendList friendInfo { get; set; }
	private GameObject identificationCard;
	private GameObject cardNullLabel;
	private GameObject goShowCoolTime;
	private UISprite sprCoolTime;
	private UILabel coolTimeLabel;
	/// <summary>
	/// True while a TimeCount countdown runs; GiftButton ignores clicks while it is set.
	/// </summary>
	private bool isCoolTime;
	private GameObject goGetFriendPointEffect;
	GameObject buttonFriendLeader;
	UILabel totalPower;

	/// <summary>
	/// Each lookup follows a fixed child path; FindChild returns null for a renamed or missing
	/// child, and the next call on it then throws NullReferenceException.
	/// </summary>
	void Awake() {
		friendInfo = null;
		nickNameLabel = transform.FindChild("RankAndNickName").FindChild("NIckNameLabel").GetComponent<UILabel>();
		lastAcceptTimeLabel = transform.FindChild("GameConnectTime").FindChild("Label").GetComponent<UILabel>();
		levelLabel = transform.FindChild("RankAndNickName").FindChild("RankLabel").FindChild("Count").GetComponent<UILabel>();
		deleteButton = transform.FindChild("Button").FindChild("DeleteButton").gameObject;
		messageButton = transform.FindChild("Button").FindChild("MessageButton").gameObject;
		giftButton = transform.FindChild("Button").FindChild("GiftButton").gameObject;
		closenessProgressBar = transform.FindChild("Closeness").FindChild("ClosenessProgressBar").GetComponent<UIProgressBar>();
		closenessSprite = transform.FindChild("Closeness").FindChild("ClosenessSprite").GetComponent<UISprite>();
		identificationCard = transform.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject;
		cardNullLabel = transform.FindChild("IdentificationCard").FindChild("CardNull").gameObject;
		totalPower = transform.FindChild("TotalPower").FindChild("LabelTotalPower").GetComponent<UILabel>();
		buttonFriendLeader = transform.FindChild ("IdentificationCard").gameObject;
		UIEventListener.Get (buttonFriendLeader).onClick = Show_Profile;



		goShowCoolTime = transform.FindChild("Button").FindChild("GiftButton").FindChild("ShowCoolTime").gameObject;
		sprCoolTime = goShowCoolTime.transform.FindChild("CoolTimeSprite").GetComponent<UISprite>();
		coolTimeLabel = goShowCoolTime.transform.FindChild("CoolTimeLabel").GetComponent<UILabel>();
		goGetFriendPointEffect = goShowCoolTime.transform.FindChild("FP_GetEffect").gameObject;

		UIEventListener.Get(deleteButton).onClick = DeleteButton;
		UIEventListener.Get(messageButton).onClick = MessageButton;
		UIEventListener.Get(giftButton).onClick = GiftButton;
		UIEventListener.Get(closenessSprite.gameObject).onClick = PopupClosenessInfo;
		
		// The no-leader-card label is hidden until SetFriendInfo finds no matching card.
		cardNullLabel.transform.FindChild("Label").GetComponent<UILabel>().text = "리더카드가\n 설정되지\n 않았습니다";
		cardNullLabel.SetActive(false);

		goShowCoolTime.SetActive(false);
		goGetFriendPointEffect.SetActive(false);
	}


	/// <summary>
	/// friendInfo is nulled in Awake, so this waits frame by frame until the creator assigns it,
	/// then fills the row once.
	/// </summary>
	IEnumerator Start() {
		while(friendInfo == null) {
			yield return null;
		}

		SetFriendInfo();
	}



	void PopupClosenessInfo(GameObject go) {
		if(friendInfo == null) {
			return;
		}

		StartCoroutine(CoPopupClosenessInfo(go));
	}

	/// <summary>
	/// The clicked sprite's collider stays disabled while the tooltip exists, so only one tooltip
	/// opens at a time. The loop ends when the popup is destroyed, because Unity compares destroyed
	/// objects equal to null.
	/// </summary>
	IEnumerator CoPopupClosenessInfo(GameObject go) {
		go.collider.enabled = false;

		GameObject goPopup = Instantiate(PrefabManager.Ins.PF_Friend_TooltipPopup) as GameObject;
		goPopup.transform.parent = transform;
		goPopup.transform.localPosition = Vector3.zero;
		goPopup.transform.localScale = Vector3.one;

		TooltipPopupCtr popupCtr = goPopup.AddComponent<TooltipPopupCtr>();
		popupCtr.friendInfo = friendInfo;

		while(goPopup != null) {
			yield return null;
		}

		go.collider.enabled = true;
	}

	/// <summary>
	/// The collider and the wait indicator are restored only after the profile popup has finished
	/// loading in Co_Show_Profile.
	/// </summary>
	void Show_Profile(GameObject go) {

		go.collider.enabled = false;
		SceneManager.Ins.WaitSpr_On_Off (true);
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		GameObject popup = Instantiate (PrefabManager.Ins.PF_Profile_Popup) as GameObject;



		ProfilePopup_Ctr tmpCompo = popup.AddComponent <ProfilePopup_Ctr>();


		StartCoroutine( Co_Show_Profile ( go, tmpCompo ));


	}

	System.Collections.IEnumerator Co_Show_Profile ( GameObject go, ProfilePopup_Ctr tmpCompo )
	{
		yield return StartCoroutine(tmpCompo.Init_Profile (friendInfo.player_uid));

		SceneManager.Ins.WaitSpr_On_Off (false);
		go.collider.enabled = true;



	}

	void SetFriendInfo()
	{
		totalPower.text = friendInfo.deck_rank.ToString ("N0");
		Model.ref_card representCard = null;

		// Linear search of the reference card table for the friend's delegatecard; with no match
		// the card view is hidden and the placeholder label is shown.
		for(int i=0; i < InitGameManager.Ins.data_ref_card_list.Count; i++) {
			if(InitGameManager.Ins.data_ref_card_list[i].card_id == friendInfo.delegatecard) {
				representCard = InitGameManager.Ins.data_ref_card_list[i];
				break;
			}
		}

		if(representCard == null) {
			cardNullLabel.SetActive(true);
			identificationCard.SetActive(false);
		} else {
			identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(representCard, friendInfo.card_level);
		}

		nickNameLabel.text = friendInfo.nick_name;

		// The elapsed time is rounded by N0. For example, 5.6 hours shows as 6 hours, 1.6 days
		// shows as 2 days, and anything under one hour shows the fixed within-an-hour text.
		TimeSpan timeTemp = DateTime.Now - friendInfo.login_time;

		if(timeTemp.TotalDays < 1){
			if(timeTemp.TotalHours >= 1){
				lastAcceptTimeLabel.text = timeTemp.TotalHours.ToString("N0") + " 시간 전 접속";
			}
			else{
				lastAcceptTimeLabel.text = "한 시간 이내 접속";
			}
		}
		else {
			lastAcceptTimeLabel.text = timeTemp.TotalDays.ToString("N0") + " 일 전 접속";
		}

		levelLabel.text = friendInfo.player_level.ToString();

		// Each band spans 30 closeness points (3.3333 ≈ 1/0.3), and the bar refills from 0 in each
		// band; the first band spans 10 points. Examples: closeness 5 gives 0.05*10 = 0.5;
		// closeness 25 gives (0.25-0.1)*3.3333 ≈ 0.5; 100 or more gives 1.
		float a = friendInfo.closeness * 0.01f;
		float b = 0;

		if(friendInfo.closeness < 10) {
			closenessSprite.spriteName = JUST_MEET_SPRITE;
			b = a * 10;
		} else if(friendInfo.closeness >= 10 && friendInfo.closeness < 40) {
			closenessSprite.spriteName = NOT_BAD;
			b = (a - 0.1f) * 3.3333f;
		} else if(friendInfo.closeness >= 40 && friendInfo.closeness < 70) {
			closenessSprite.spriteName = GOOD;
			b = (a - 0.4f) * 3.3333f;
		} else if(friendInfo.closeness >= 70 && friendInfo.closeness < 100) {
			closenessSprite.spriteName = TRUST;
			b = (a - 0.7f) * 3.3333f;
		} else if(friendInfo.closeness >= 100) {
			closenessSprite.spriteName = SOUL_FRIEND;
			b = 1;
		}

		closenessProgressBar.value = b;
		TimeCheckForSendGift();
	}

	/// <summary>
	/// The cooldown is 24, 20, 16, 12 or 8 hours depending on closeness, and these bands include
	/// their upper bound (10, 40, 70). For example, closeness 30 with the last gift 5 hours ago
	/// gives 5 ≤ 20, so the countdown starts. Past the limit, nothing starts and isCoolTime keeps
	/// its value.
	/// </summary>
	void TimeCheckForSendGift() {
		double betweenTime = (DateTime.Now - friendInfo.fp_give_date).TotalHours;

		if(friendInfo.closeness <= 10) { // 0 ~ 10
			if(betweenTime <= 24) {
				StartCoroutine(TimeCount());
				goShowCoolTime.SetActive(true);
			}
		} else if(friendInfo.closeness > 10 && friendInfo.closeness <= 40) { // 11 ~ 40
			if(betweenTime <= 20) {
				StartCoroutine(TimeCount());
				goShowCoolTime.SetActive(true);
			}
		} else if(friendInfo.closeness > 40 && friendInfo.closeness <= 70) { // 41 ~ 70
			if(betweenTime <= 16) {
				StartCoroutine(TimeCount());
				goShowCoolTime.SetActive(true);
			}
		} else if(friendInfo.closeness > 70 && friendInfo.closeness < 100) { // 71 ~ 99
			if(betweenTime <= 12) {
				StartCoroutine(TimeCount());
				goShowCoolTime.SetActive(true);
			}
		} else { // 100
			if(betweenTime <= 8) {
				StartCoroutine(TimeCount());
				goShowCoolTime.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// The finish time repeats the band rules of TimeCheckForSendGift.
	/// </summary>
	IEnumerator TimeCount() {
		yield return null;
		DateTime finishTime;

		if(friendInfo.closeness <= 10) { // 0 ~ 10
			finishTime = friendInfo.fp_give_date.AddHours(24);
		} else if(friendInfo.closeness > 10 && friendInfo.closeness <= 40) { // 11 ~ 40
			finishTime = friendInfo.fp_give_date.AddHours(20);
		} else if(friendInfo.closeness > 40 && friendInfo.closeness <= 70) { // 41 ~ 70
			finishTime = friendInfo.fp_give_date.AddHours(16);
		} else if(friendInfo.closeness > 70 && friendInfo.closeness < 100) { // 71 ~ 99
			finishTime = friendInfo.fp_give_date.AddHours(12);
		} else { // 100
			finishTime = friendInfo.fp_give_date.AddHours(8);
		}
		
		isCoolTime = true;
		while(true) {
			TimeSpan dtime = finishTime - DateTime.Now;
			
			// With an hour or more left, the label shows hours and minutes and refreshes every 5
			// s. Under an hour, it shows minutes and seconds every 1 s. Both fill values are
			// fractions of 24 hours; for example, 3 h 30 m left gives 210/1440 ≈ 0.146.
			if(dtime.TotalHours >= 1) {
				coolTimeLabel.text = (int)dtime.TotalHours + "시" + dtime.Minutes + "분";
				sprCoolTime.fillAmount = (float)dtime.TotalMinutes / 1440;
				
				yield return new WaitForSeconds(5f);
			} else {
				coolTimeLabel.text = (int)dtime.TotalMinutes + "분" + dtime.Seconds + "초";
				sprCoolTime.fillAmount = (float)dtime.TotalSeconds / 86400;
				yield return new WaitForSeconds(1f);
			}

			// The check uses the remaining time computed before the wait, so the countdown ends
			// one wait after that value reached zero or less. Only then is the gift button's
			// collider re-enabled and the cooldown flag cleared.
			if(dtime.TotalSeconds <= 0) {
				isCoolTime = false;
				goShowCoolTime.SetActive(false);
				giftButton.GetComponent<BoxCollider>().enabled = true;
				break;
			}
		}
	}

	/// <summary>
	/// The collider is disabled first to block double clicks. If the tab is already deleting a
	/// friend, it is re-enabled and nothing opens. Otherwise a confirmation dialog gets this row
	/// and the pressed button.
	/// </summary>
	private void DeleteButton(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		if(friendListTab.isNowFriendDelete) {
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		GameObject tmpParent = FriendDataManager.Ins.friendManager.goDialoguePanel;
		tmpParent.SetActive(true);

		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_Common2) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		FriendCancelDlg friendCancelDlg = tmpObj.AddComponent<FriendCancelDlg>();
		friendCancelDlg.player_uid = friendInfo.player_uid;
		friendCancelDlg.sendGameObject = gameObject;
		friendCancelDlg.buttonGameObject = go;
		friendCancelDlg.notice = "정말 [FFFF00]" + friendInfo.nick_name + "[FFFFFF] 님을 삭제하시겠습니까?";
	}
	
	/// <summary>
	/// Same guard pattern as DeleteButton, using the tab's message-sending flag, then opens the
	/// message dialog for this friend.
	/// </summary>
	private void MessageButton(GameObject go) {
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		if(friendListTab.isNowSendMessage) {
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		GameObject tmpParent = FriendDataManager.Ins.friendManager.goDialoguePanel;
		tmpParent.SetActive(true);

		GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Dialogue_MessageSendToFriend) as GameObject;
		tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
		tmpObj.transform.localScale = Vector3.one;
		tmpObj.transform.localPosition = Vector3.zero;

		SendMessageDlgForFriendListTab sendMessageDlg = tmpObj.AddComponent<SendMessageDlgForFriendListTab>();
		sendMessageDlg.nickName = friendInfo.nick_name;
		sendMessageDlg.player_uid = friendInfo.player_uid;
		sendMessageDlg.sendGameObject = gameObject;
		sendMessageDlg.buttonGameObject = go;
	}

	/// <summary>
	/// Clicks during the cooldown are ignored before the collider is touched. Otherwise the send
	/// goes to friendListTab together with the button and this row.
	/// </summary>
	private void GiftButton(GameObject go) {
		if(isCoolTime) {
			return;
		}
		go.GetComponent<BoxCollider>().enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		if(friendListTab.isNowSendFriendPoint) {
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		StartCoroutine(friendListTab.SendFriendPoint(friendInfo.player_uid, go, gameObject));
	}
	
	public IEnumerator ShowFPGetEffect() {
		goGetFriendPointEffect.SetActive(true);
		
		// Moves the effect 50 units up over one second and polls until the tween disables itself.
		// The position is then reset so the next run starts from the origin.
		TweenPosition tp = TweenPosition.Begin(goGetFriendPointEffect, 1f, Vector3.up * 50f);
		
		while(tp.enabled) {
			yield return null;
		}
		
		goGetFriendPointEffect.transform.localPosition = Vector3.zero;
		goGetFriendPointEffect.SetActive(false);
	}
	
	/// <summary>
	/// Treats now as the last gift time, which restarts the cooldown for the current closeness
	/// band.
	/// </summary>
	public void SetCoolTimeGiftButton() {
		friendInfo.fp_give_date = DateTime.Now;
		TimeCheckForSendGift();
	}

	/// <summary>
	/// Closeness stops at exactly 100; the gauge mapping matches SetFriendInfo. Reaching 10, 40, 70
	/// or 100 after the increment opens the closeness-up popup for this friend.
	/// </summary>
	public void ClosenessPoint1Up() {
		if(friendInfo.closeness == 100) {
			return;
		}
		
		friendInfo.closeness++;
		
		float a = friendInfo.closeness * 0.01f;
		float b = 0;
		
		if(friendInfo.closeness < 10) {
			closenessSprite.spriteName = JUST_MEET_SPRITE;
			b = a * 10;
		} else if(friendInfo.closeness >= 10 && friendInfo.closeness < 40) {
			closenessSprite.spriteName = NOT_BAD;
			b = (a - 0.1f) * 3.3333f;
		} else if(friendInfo.closeness >= 40 && friendInfo.closeness < 70) {
			closenessSprite.spriteName = GOOD;
			b = (a - 0.4f) * 3.3333f;
		} else if(friendInfo.closeness >= 70 && friendInfo.closeness < 100) {
			closenessSprite.spriteName = TRUST;
			b = (a - 0.7f) * 3.3333f;
		} else if(friendInfo.closeness >= 100) {
			closenessSprite.spriteName = SOUL_FRIEND;
			b = 1;
		}
		
		closenessProgressBar.value = b;
		
		if(friendInfo.closeness == 10 || friendInfo.closeness == 40 || friendInfo.closeness == 70 || friendInfo.closeness == 100) {
			Transform myTransform = GameObject.Find("UIRoot").transform;
			
			GameObject tmpObj = Instantiate(PrefabManager.Ins.PF_Friend_ClosenessPopup) as GameObject;
			tmpObj.transform.parent = SceneManager.Ins.topPanel.transform;
			tmpObj.transform.localPosition = Vector3.zero;
			tmpObj.transform.localScale = Vector3.one;

			ClosenessUpPopupCtr goClosenessUpPopupCtr = tmpObj.AddComponent<ClosenessUpPopupCtr>();
			goClosenessUpPopupCtr.isFriendTap = true;
			goClosenessUpPopupCtr.friendInfoFromFriendScene = friendInfo;
			goClosenessUpPopupCtr.isReady = true;
		}
	}
}
