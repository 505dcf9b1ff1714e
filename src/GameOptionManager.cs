/*
 * Runs the options panel. Awake looks up its tabs, switches and labels by child path and wires
 * each one to a click handler. Start reads saved PlayerPrefs to place each switch sprite and seed
 * the counter behind it. The tab handlers show one of the option, account and information sets at
 * a time, while the coupon tab opens a separate popup. The toggle handlers flip a counter's
 * parity, move the switch and write the matching key. Account registration and account reset call
 * the game server in coroutines that decode a Base64 JSON reply and branch on its rt_type. Closing
 * the panel, or a successful registration, destroys the whole panel.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;

/// <summary>
/// Must sit on the panel root, because Awake resolves every child from this transform.
/// </summary>
public class GameOptionManager : MonoBehaviour
{
	// ObjectSearch
	GameObject buttonClose;
	GameObject buttonIDCopy;
	GameObject buttonSetAccount;
	GameObject buttonResetAccount;
	GameObject buttonOption;
	GameObject buttonOptionBG;
	GameObject buttonAccount;
	GameObject buttonAccountBG;
	GameObject buttonInformation;
	GameObject buttonInformationBG;
	GameObject buttonCoupon;
	GameObject buttonCouponBG;
	
	GameObject buttonBGM;
	GameObject buttonSFX;
	GameObject buttonVoice;
	GameObject buttonPushNotice;
	GameObject buttonPush;
	GameObject buttonVibration;
	
	GameObject buttonBattleCutScene;
	GameObject goButtonBattleCutSceneToggleButton;
	
	GameObject buttonNotice;
	GameObject buttonQnA;
	GameObject buttonTerm;
	GameObject buttonPrivacy;
	GameObject buttonWithdraw;
	GameObject buttonWithdrawCancel;
	
	GameObject buttonAchieve;
	GameObject buttonLeaderBoard;
	GameObject buttonGoogleSync;
	
	GameObject setAccount;
	GameObject setInformation;
	GameObject setOption;
	
	/// <summary>
	/// labelID shows the nickname set in Start. labelWarning shows the account warning. The email
	/// and both password labels are the Label children of input fields, so ClickSetAccount reads
	/// whatever text those inputs currently display.
	/// </summary>
	UILabel labelWarning;
	UILabel labelID;
	UILabel labelEmail;
	UILabel labelPW;
	UILabel labelRePW;
	
	/// <summary>
	/// Each counter's parity is the switch state. Odd means the stored key is 1 and the switch sits
	/// at x 37. Even means the key is 0 and the switch sits at x 101. Clicks only ever add one, so
	/// only parity matters, not the size.
	/// </summary>
	int indexBGM;
	int indexSFX;
	int indexVoice;
	int indexNotice;
	int indexPush;
	int indexVibration;
	
	/// <summary>
	/// True when the stored Battle_CutScene key is 0. It is kept in step with the switch by Start
	/// and ClickBattleCutScene.
	/// </summary>
	bool indexBattleCutScene;
	bool indexBattleCutSceneTimeStop;
	
	/// <summary>
	/// The customer-service web address, built once in Start from the player uid and nickname.
	/// ClickQnA hands it to the web view.
	/// </summary>
	string stringForCS;
	/// <summary>
	/// Each field holds only the most recent instance its button created. The reference is
	/// overwritten on every click and is not used to clean up the instance.
	/// </summary>
	GameObject PF_NoticeWebView;
	GameObject PF_CSWebView;
	GameObject PF_TermWebView;
	GameObject PF_PrivacyWebView;
	
	GameObject PF_Withdraw;
	
	void Awake()
	{	
		// Every path below must exist in the panel's hierarchy. If a child is missing, FindChild
		// returns null and the following .gameObject or GetComponent access throws, which stops
		// Awake before the remaining handlers are wired.
		setAccount = transform.FindChild("SetAccount").gameObject;
		setOption = transform.FindChild("SetOption").gameObject;
		setInformation = transform.FindChild("SetInformation").gameObject;
		
		buttonOption = transform.FindChild("buttonOption").gameObject;
		// Each tab's Background child acts as its highlight. The tab handlers turn on exactly one
		// of these four.
		buttonOptionBG = buttonOption.transform.FindChild("Background").gameObject;
		buttonAccount = transform.FindChild("buttonAccount").gameObject;
		buttonAccountBG = buttonAccount.transform.FindChild("Background").gameObject;
		buttonInformation = transform.FindChild("buttonInformation").gameObject;
		buttonInformationBG = buttonInformation.transform.FindChild("Background").gameObject;
		buttonCoupon = transform.FindChild("buttonCoupon").gameObject;
		buttonCouponBG = buttonCoupon.transform.FindChild("Background").gameObject;
		
		UIEventListener.Get(buttonOption).onClick = ClickOption;
		UIEventListener.Get(buttonAccount).onClick = ClickAccount;
		UIEventListener.Get(buttonInformation).onClick = ClickInformation;
		UIEventListener.Get(buttonCoupon).onClick = ClickCoupon;
		
		buttonBGM = setOption.transform.FindChild("buttonBGM").gameObject;
		buttonSFX = setOption.transform.FindChild("buttonSFX").gameObject;
		buttonVoice = setOption.transform.FindChild("buttonVoice").gameObject;
		buttonPushNotice = setOption.transform.FindChild("buttonNotice").gameObject;
		buttonPush = setOption.transform.FindChild("buttonPowerCapsule").gameObject;
		buttonVibration = setOption.transform.FindChild("buttonVibration").gameObject;
		// The cut-scene switch is nested three levels deep under the option set. Its spriteSwitch
		// child is what moves left or right.
		buttonBattleCutScene = setOption.transform.FindChild("BattleOption").FindChild("CutScean").FindChild("Button").gameObject;
		goButtonBattleCutSceneToggleButton = buttonBattleCutScene.transform.FindChild("spriteSwitch").gameObject;
		
		UIEventListener.Get(buttonBGM).onClick = ClickBGM;
		UIEventListener.Get(buttonSFX).onClick = ClickSFX;
		UIEventListener.Get(buttonVoice).onClick = ClickVoice;
		UIEventListener.Get(buttonPushNotice).onClick = ClickPushNotice;
		UIEventListener.Get(buttonPush).onClick = ClickPush;
		UIEventListener.Get(buttonVibration).onClick = ClickVibration;
		UIEventListener.Get(buttonBattleCutScene).onClick = ClickBattleCutScene;
		
		buttonNotice = setInformation.transform.FindChild("buttonNotice").gameObject;
		buttonQnA = setInformation.transform.FindChild("buttonQnA").gameObject;
		buttonTerm = setInformation.transform.FindChild("buttonTerm").gameObject;
		buttonPrivacy = setInformation.transform.FindChild("buttonPrivacy").gameObject;
		buttonWithdraw = setInformation.transform.FindChild("buttonWithdraw").gameObject;
		buttonWithdrawCancel = setInformation.transform.FindChild("buttonWithdrawCancel").gameObject;
		
		buttonAchieve = setInformation.transform.FindChild("buttonAchieve").gameObject;
		buttonLeaderBoard = setInformation.transform.FindChild("buttonLeaderBoard").gameObject;
		// The Google sync button gets no handler here. Start attaches ClickGoogleSync only when
		// the saved login type is guest.
		buttonResetAccount = setInformation.transform.FindChild("buttonResetAccount").gameObject;
		buttonGoogleSync = setInformation.transform.FindChild("buttonGoogleSync").gameObject;
		
		UIEventListener.Get(buttonNotice).onClick = ClickNotice;
		UIEventListener.Get(buttonQnA).onClick = ClickQnA;
		UIEventListener.Get(buttonTerm).onClick = ClickTerm;
		UIEventListener.Get(buttonPrivacy).onClick = ClickPrivacy;
		UIEventListener.Get(buttonWithdraw).onClick = ClickWithdraw;
		UIEventListener.Get(buttonWithdrawCancel).onClick = ClickWithdrawCancel;
		
		UIEventListener.Get(buttonAchieve).onClick = ClickAchieve;
		UIEventListener.Get(buttonLeaderBoard).onClick = ClickLeaderBoard;
		UIEventListener.Get(buttonResetAccount).onClick = ClickResetAccount;
		
		// These lookups go through transform again instead of setAccount, so they reach the same
		// SetAccount child.
		labelWarning = transform.FindChild("SetAccount").FindChild("spriteBGWarning").FindChild("labelWarning").GetComponent<UILabel>();
		labelID = transform.FindChild("SetAccount").FindChild("userID").FindChild("Label").GetComponent<UILabel>();
		labelEmail = transform.FindChild("SetAccount").FindChild("InputEmail").FindChild("Label").GetComponent<UILabel>();
		labelPW = transform.FindChild("SetAccount").FindChild("InputPW").FindChild("Label").GetComponent<UILabel>();
		labelRePW = transform.FindChild("SetAccount").FindChild("InputRePW").FindChild("Label").GetComponent<UILabel>();
		
		buttonClose = transform.FindChild("buttonClose").gameObject;
		buttonIDCopy = setAccount.transform.FindChild("buttonIDCopy").gameObject;
		buttonSetAccount = setAccount.transform.FindChild("buttonSetAccount").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
		UIEventListener.Get(buttonIDCopy).onClick = ClickIDCopy;
		UIEventListener.Get(buttonSetAccount).onClick = ClickSetAccount;
	}
	
	/// <summary>
	/// Set by ClickAchieve and ClickLeaderBoard, and polled every frame by Update.
	/// </summary>
	bool isClickPlayService;
	void Update()
	{
		// After an achievement or leaderboard click, any frame in which the local user is not
		// authenticated raises the logout popup. The flag is cleared right away, so each click can
		// produce at most one popup.
		if(isClickPlayService == true && Social.localUser.authenticated == false)
		{
			// Answering this popup calls ClickEndResetAccount, which quits the application.
			PopUpManager.Instance.PopUp_YesORNoForPlayService(Message.Ins.GOOGLE_SERVICE_LOGOUT, ClickEndResetAccount);
			isClickPlayService = false;
		}	
	}
	
	// Use this for initialization
	void Start ()
	{
		// The option tab is the one left visible. Its highlight and set keep whatever state the
		// scene gives them, while the other highlights and sets are switched off.
		buttonAccountBG.SetActive(false);
		buttonInformationBG.SetActive(false);
		buttonCouponBG.SetActive(false);
		setInformation.SetActive(false);
		setAccount.SetActive(false);
		
		labelID.text = UserDataManager.Ins.userData.player_nickName;
		
		stringForCS = CSHelper.CsUrl(UserDataManager.Ins.player_uid.ToString(),UserDataManager.Ins.userData.player_nickName);
		
		// 구글 연동 여부 체크
		if(PlayerPrefs.GetString("loginType") == "google")
		{
			// For a Google login the button only changes label and sprite. Its collider is left as
			// the scene sets it, and no click handler is attached.
			buttonGoogleSync.transform.FindChild("Label").GetComponent<UILabel>().text = "연동완료";
			buttonGoogleSync.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "event_reward_btn_b";	
		}
		else if(PlayerPrefs.GetString("loginType") == "guest")
		{
			// For a guest login the collider is switched on and the sync handler is bound. Any
			// other login type leaves the button untouched.
			buttonGoogleSync.transform.FindChild("Label").GetComponent<UILabel>().text = "계정연동";
			buttonGoogleSync.collider.enabled = true;
			UIEventListener.Get(buttonGoogleSync).onClick = ClickGoogleSync;
		}
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with the
		// switch at x 101 and the counter at 0. Stored 1 and 2 both load as the x 37, counter 1
		// state. Any other value leaves the counter at 0 and the switch where the scene placed it.
		if(PlayerPrefs.GetInt("sound_bgm") == 0)
		{
			buttonBGM.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			indexBGM = 0;
		}
		else if(PlayerPrefs.GetInt("sound_bgm") == 1 || PlayerPrefs.GetInt("sound_bgm") == 2)
		{
			buttonBGM.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			indexBGM = 1;
		}
		
		if(PlayerPrefs.GetInt("sound_sfx") == 0)
		{
			buttonSFX.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			indexSFX = 0;
		}
		else if(PlayerPrefs.GetInt("sound_sfx") == 1 || PlayerPrefs.GetInt("sound_sfx") == 2)
		{
			buttonSFX.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			indexSFX = 1;
		}
		
		if(PlayerPrefs.GetInt("operator_voice") == 0)
		{
			buttonVoice.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			indexVoice = 0;
		}
		else if(PlayerPrefs.GetInt("operator_voice") == 1 || PlayerPrefs.GetInt("operator_voice") == 2)
		{
			buttonVoice.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			indexVoice = 1;
		}
		
		if(PlayerPrefs.GetInt("push") == 0)
		{
			buttonPush.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			indexPush = 0;
		}
		else if(PlayerPrefs.GetInt("push") == 1 || PlayerPrefs.GetInt("push") == 2)
		{
			buttonPush.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			indexPush = 1;
		}
		
		// Unlike the sound and push keys, vibration and notice accept only 0 and 1. A stored 2
		// here changes nothing.
		if(PlayerPrefs.GetInt("vibration") == 0)
		{
			buttonVibration.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			indexVibration = 0;
		}
		else if(PlayerPrefs.GetInt("vibration") == 1)
		{
			buttonVibration.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			indexVibration = 1;
		}
		
		if(PlayerPrefs.GetInt("notice") == 0)
		{
			buttonPushNotice.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			indexNotice = 0;
		}
		else if(PlayerPrefs.GetInt("notice") == 1)
		{
			buttonPushNotice.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			indexNotice = 1;
		}
		
		// Any value other than 0 counts as the left position here, including 2 or larger. A
		// missing key reads as 0, which gives the right position and a true flag.
		if(PlayerPrefs.GetInt("Battle_CutScene") == 0)
		{
			goButtonBattleCutSceneToggleButton.transform.localPosition = Vector3.right * 32f;
			indexBattleCutScene = true;
		}
		else
		{
			goButtonBattleCutSceneToggleButton.transform.localPosition = Vector3.left * 32f;
			indexBattleCutScene = false;
		}
		
		// The warning text is filled in only once per panel instance.
		labelWarning.text = Message.Ins.ACCOUNT_SET_WARNING;
	}
	
	/// <summary>
	/// Hides all four highlights and all three sets, leaving no tab shown.
	/// </summary>
	void ClickBattle(GameObject go)
	{
		go.collider.enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		buttonOptionBG.SetActive(false);
		buttonAccountBG.SetActive(false);
		buttonInformationBG.SetActive(false);
		buttonCouponBG.SetActive(false);
		
		setOption.SetActive(false);
		setAccount.SetActive(false);
		setInformation.SetActive(false);
		
		go.collider.enabled = true;
	}
	
	// 서브 버튼 옵션 클릭.
	void ClickOption(GameObject go)
	{
		// The collider goes off and back on within the same synchronous call. The click effect
		// coroutine started below runs on later frames, after the button is already clickable
		// again.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		buttonOptionBG.SetActive(true);
		buttonAccountBG.SetActive(false);
		buttonInformationBG.SetActive(false);
		buttonCouponBG.SetActive(false);
	
		// Only one of the three sets is active after this, so the option and account switches are
		// not reachable while another tab is shown.
		setOption.SetActive(true);
		setAccount.SetActive(false);
		setInformation.SetActive(false);
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 서브 버튼 계정 클릭.
	void ClickAccount(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		buttonOptionBG.SetActive(false);
		buttonAccountBG.SetActive(true);
		buttonInformationBG.SetActive(false);
		buttonCouponBG.SetActive(false);
	
		setOption.SetActive(false);
		setAccount.SetActive(true);
		setInformation.SetActive(false);
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 서브 버튼 정보 클릭.
	void ClickInformation(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		buttonOptionBG.SetActive(false);
		buttonAccountBG.SetActive(false);
		buttonInformationBG.SetActive(true);
		buttonCouponBG.SetActive(false);
	
		setOption.SetActive(false);
		setAccount.SetActive(false);
		setInformation.SetActive(true);
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 서브 버튼 쿠폰 클릭.
	void ClickCoupon(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		buttonOptionBG.SetActive(false);
		buttonAccountBG.SetActive(false);
		buttonInformationBG.SetActive(false);
		buttonCouponBG.SetActive(true);
		
		// Unlike the other tabs, coupon leaves the currently shown set active. It only highlights
		// its tab and opens a separate coupon popup under the top panel, at zero position and unit
		// scale. The popup's behaviour comes from CouponCtr, which is added at runtime.
		GameObject objCoupon = (GameObject)Instantiate(PrefabManager.Ins.PF_Coupon);
		objCoupon.transform.parent = SceneManager.Ins.topPanel.transform;
		objCoupon.transform.localPosition = Vector3.zero;
		objCoupon.transform.localScale = Vector3.one;
		objCoupon.AddComponent<CouponCtr>();
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 옵션창 전투 컷씬 클릭
	void ClickBattleCutScene(GameObject go)
	{
		// Button_Effect Sound
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// Writes the stored value for the state being entered: false writes 0, true writes 1, then
		// the flag flips, matching how Start reads the key back.
		if(indexBattleCutScene == false)
		{
			goButtonBattleCutSceneToggleButton.transform.localPosition = Vector3.right * 32f;
			PlayerPrefs.SetInt("Battle_CutScene", 0);
		}
		else
		{
			goButtonBattleCutSceneToggleButton.transform.localPosition = Vector3.left * 32f;
			PlayerPrefs.SetInt("Battle_CutScene", 1);
		}
		
		indexBattleCutScene = !indexBattleCutScene;
	}
	
	// 옵션창 닫기 클릭
	void ClickClose(GameObject go)
	{
		// The collider is not restored, because the whole panel is about to be destroyed.
		go.GetComponent<BoxCollider>().enabled = false;
		
		// Button_Cancel Sound
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		
		// Clears the flag that ClickGoogleSync raised, so closing the panel always leaves it
		// false.
		OptionDataManager.Ins.isGoogleSync = false;

		// Destroying the panel's GameObject also stops any coroutines this component still has
		// running, such as a pending SetAccount or CoClickPush.
		Destroy (this.gameObject);
	}
	
	// 계정창 ID 복사버튼 클릭
	void ClickIDCopy(GameObject go)
	{
		// The collider is not switched back on here, so this button accepts one press per panel
		// instance, and the press does nothing beyond the click effect.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
	}
	
	// 계정창 계정 등록 버튼 클릭
	void ClickSetAccount(GameObject go)
	{
		// Every early return below turns the collider back on. Only the path that starts the
		// server call leaves it off.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// The empty check on raw text runs first, and the password is compared with its
		// confirmation before spaces are removed. So "ab" and "a b" count as different passwords,
		// while a password of only spaces passes both checks.
		if(labelEmail.text == string.Empty || labelPW.text == string.Empty)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NO_DATA);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		
		if(labelPW.text != labelRePW.text)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NOT_SAME_PASSWORD);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
		
		// All spaces are removed from the email and the password before sending. For example, " a
		// b " becomes "ab". Input that was only spaces becomes empty and is caught by the next
		// check.
		string tempEmailString = labelEmail.GetComponent<UILabel>().text.Replace(" ",string.Empty);
		string tempPasswardString = labelPW.GetComponent<UILabel>().text.Replace(" ",string.Empty);
		
		if(tempEmailString == string.Empty || tempPasswardString == string.Empty)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NO_DATA);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}
			
		// On success SetAccount destroys the panel; a refusal or a network error turns the collider
		// back on, any other result leaves it off until the panel is reopened.
		StartCoroutine(SetAccount(tempEmailString, tempPasswardString));
	}
	
	// 계정 초기화 버튼 클릭
	void ClickResetAccount(GameObject go)
	{
		// Reset asks for confirmation twice. This popup calls ClickResetYes, which closes it and,
		// after half a second, shows a second popup whose yes button leads to RealClickResetYes
		// and then to the server call in ResetAccount.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		PopUpManager.Instance.PopUp_YesORNo(Message.Ins.DO_YOU_WANT_ACCOUNT_RESET, ClickResetYes);
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 구글 연동 버튼 클릭
	void ClickGoogleSync(GameObject go)
	{
		// Raises the shared isGoogleSync flag before starting Google Play Games initialization.
		// ClickClose lowers it again.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		OptionDataManager.Ins.isGoogleSync = true;
		
		GooglePlayGameManager.Ins.InitializeGPGS();
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 계정 초기화 확인 버튼 클릭
	void ClickResetYes(GameObject go)
	{
		// The popup root is taken as two parents up from the yes button. Destroying it removes the
		// first confirmation before the second one appears.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
	
		NGUITools.Destroy(go.transform.parent.parent.gameObject);
		StartCoroutine(CoClickWait());
	}
	
	IEnumerator CoClickWait()
	{
		// The half-second wait runs before the second confirmation opens.
		yield return new WaitForSeconds(0.5f);
		PopUpManager.Instance.PopUp_YesORNo(Message.Ins.DO_YOU_WANT_REALLY_ACCOUNT_RESET, RealClickResetYes);
	}
	
	// 재가입 확인 버튼 클릭 
	void RealClickResetYes(GameObject go)
	{
		// This collider stays off. The popup root it belongs to is passed on, so ResetAccount can
		// remove it on the -2 result.
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		StartCoroutine(CoClickResetYes(go.transform.parent.parent.gameObject));
	}
	
	/// <summary>
	/// Wraps ResetAccount so that it runs as a nested coroutine owned by this component.
	/// </summary>
	IEnumerator CoClickResetYes(GameObject parentObject)
	{
		yield return StartCoroutine(ResetAccount(parentObject));
	}
	
	// 계정초기화 서버 통신 구간
	IEnumerator ResetAccount(GameObject parentObject)
	{
		// The wait sprite is switched off again on the error path and on the -2, -1 and 1 results.
		// The default branch quits without switching it off.
		SceneManager.Ins.WaitSpr_On_Off(true);
		
		// 데이터 받아오기
		string send_url = Define.Ins.serverPath + "page/LoginPage/resetAccount.aspx?player_uid=" + UserDataManager.Ins.player_uid;
		// A plain GET request that passes the player uid in the query string.
		WWW www = new WWW(send_url);
		yield return www;
		// On a network error the wait sprite goes off and the server error is shown.
		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			SceneManager.Ins.WaitSpr_On_Off(false);
			SceneManager.Ins.FailToLoadData();
			yield break;
		}
		
		// The reply body is Base64 text holding JSON. Its data1 entry must be a list of objects
		// with rt_type and rt_desc, or the cast and lookups below throw.
		string serializeString = Common.Base64Decode(www.text);
				
		Dictionary<string,object> reader =	JsonReader.Deserialize<Dictionary<string,object>>(serializeString);
		
		Model.Return_status rs = new Model.Return_status();	

		IList Data1 = (IList)reader["data1"];

		// If data1 has several entries, the last one wins. If it is empty, rs keeps whatever
		// values a new Return_status starts with.
		foreach (IDictionary data in Data1)
		{
			rs.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
			rs.rt_desc = data["rt_desc"].ToString();
		}
		
		switch(rs.rt_type)
		{
			// Removes the confirmation popup first, then waits one frame so the message popup
			// opens after that removal.
			case -2:       // 길드 마스터일 때.
				SceneManager.Ins.WaitSpr_On_Off(false);
				Destroy(parentObject);
				yield return new WaitForEndOfFrame();
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ACCOUNT_RESET_FAIL_BY_GUILD_MASTER);
				break;
			// The server's description is placed before the local failure message. The
			// confirmation popup is not removed on this path.
			case -1:
				SceneManager.Ins.WaitSpr_On_Off(false);
				string tempString = rs.rt_desc +  Message.Ins.ACCOUNT_RESET_FAIL;
				PopUpManager.Instance.displayerPopup_ReadyToTouch(tempString);
				break;
			// A successful reset ends the application. The next launch starts from whatever state
			// the server now holds.
			case 1:
				SceneManager.Ins.WaitSpr_On_Off(false);
				Application.Quit();
				break;
			// Any other rt_type also quits, but without switching the wait sprite off.
			default:
				Application.Quit();
				break;
		}
	}
	
	// 게임 종료
	void ClickEndResetAccount(GameObject go)
	{
		// Quits first and then destroys the popup root, found two parents up from the pressed
		// button.
		Application.Quit();
		Destroy( go.transform.parent.parent.gameObject );
	}
	
	// 옵션창 배경음 사운드 버튼 클릭
	void ClickBGM(GameObject go)
	{	
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
	
		// Example: starting from 0 (stored 0), one click gives 1, which is odd, so the key becomes
		// 1 and the music is stopped. A second click gives 2, which is even, so the key becomes 0
		// and the main BGM restarts.
		indexBGM++;
		
		if(indexBGM % 2 == 1)
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			PlayerPrefs.SetInt("sound_bgm", 1);
			
			// 사운드 메니저가 없어져도 brgm이 나옴. 근본적인 이유를 찾을 때까지 임시 하드코딩
			if(GameObject.Find("PLAY_BGM") != null)
			{
				// Stops the music by destroying the object named PLAY_BGM directly and clearing
				// the manager's bgmOnOFF flag. If no such object is found, the flag is left
				// unchanged.
				Destroy(GameObject.Find("PLAY_BGM"));
				SoundManager.Instance.bgmOnOFF = false;
			}
		}
		else
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			PlayerPrefs.SetInt("sound_bgm", 0);
			
			// Switching to the even state starts the main BGM again and marks it on in
			// SoundManager.
			StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.MAIN_BGM));
			SoundManager.Instance.bgmOnOFF = true;
		}
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 옵션창 SFX 사운드 버튼 클릭
	void ClickSFX(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// Only the key and the switch change. Nothing on SoundManager is switched on or off here.
		indexSFX++;
		
		if(indexSFX % 2 == 1)
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			PlayerPrefs.SetInt("sound_sfx", 1);
		}
		else
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			PlayerPrefs.SetInt("sound_sfx", 0);
	
			// This branch plays the button sound a second time, in addition to the one played at
			// the top of the handler.
			StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		}
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 옵션창 보이스 사운드 버튼 클릭
	void ClickVoice(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		indexVoice++;
		
		if(indexVoice % 2 == 1)
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			PlayerPrefs.SetInt("operator_voice", 1);
		}
		else
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			PlayerPrefs.SetInt("operator_voice", 0);
		}
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	

	// 알림 클릭
	void ClickPushNotice(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		indexNotice++;
		
		if(indexNotice % 2 == 1)
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			PlayerPrefs.SetInt("notice", 1);
		}
		else
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			PlayerPrefs.SetInt("notice", 0);
		}
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 캡슐 클릭
	void ClickPush(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		// Unlike the other toggles, the collider stays off until the server call in CoClickPush
		// finishes. This keeps a second press from sending another state while the first is in
		// flight.
		indexPush++;
		
		if(indexPush % 2 == 1)
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			PlayerPrefs.SetInt("push", 1);
			
			// The stored key and the switch are updated before the server is told, so they already
			// show the new state even if that call fails.
			StartCoroutine(CoClickPush(go, 1));
		}
		else
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			PlayerPrefs.SetInt("push", 0);
			
			StartCoroutine(CoClickPush(go, 0));
		}
	}
	
	// 푸시 상태값 서버로 보내기
	IEnumerator CoClickPush(GameObject go, int push_state)
	{
		// The collider comes back on only after SetPushState has run to completion.
		yield return StartCoroutine(UserDataManager.Ins.SetPushState(push_state));
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 진동 클릭
	void ClickVibration(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		indexVibration++;
		
		if(indexVibration % 2 == 1)
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(37f, 0f, 0f);
			PlayerPrefs.SetInt("vibration", 1);
		}
		else
		{
			go.transform.FindChild("spriteSwitch").transform.localPosition = new Vector3(101f, 0f, 0f);
			PlayerPrefs.SetInt("vibration", 0);
		}
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 공지사항 클릭
	void ClickNotice(GameObject go)
	{
		// FindGameObjectWithTag returns a single object, so only one existing WebView-tagged
		// instance is removed per click before the new one is created. The same step opens all
		// five information handlers below.
		if(GameObject.FindGameObjectWithTag("WebView") != null)
		{
			Destroy(GameObject.FindGameObjectWithTag("WebView").gameObject);
		}
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		PF_NoticeWebView = (GameObject)Instantiate(PrefabManager.Ins.PF_WebViewNotice);
		PF_NoticeWebView.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_NoticeWebView.transform.localPosition = Vector3.zero;
		PF_NoticeWebView.transform.localScale = Vector3.one;
		// Tagging the new view WebView lets the next information click find and replace it. The
		// EFFECT layer is set on the root object only.
		PF_NoticeWebView.tag = "WebView";
		PF_NoticeWebView.layer = LayerMask.NameToLayer("EFFECT");
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 문의 클릭
	void ClickQnA(GameObject go)
	{
		if(GameObject.FindGameObjectWithTag("WebView") != null)
		{
			Destroy(GameObject. FindGameObjectWithTag("WebView").gameObject);
		}
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		PF_CSWebView = (GameObject)Instantiate(PrefabManager.Ins.PF_WebViewCS);
		PF_CSWebView.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_CSWebView.transform.localPosition = Vector3.zero;
		PF_CSWebView.transform.localScale = Vector3.one;
		// The only web view given its address here, which is the customer-service string built in
		// Start.
		PF_CSWebView.GetComponent<UniWebView>().url = stringForCS;
		PF_CSWebView.tag = "WebView";
		PF_CSWebView.layer = LayerMask.NameToLayer("EFFECT");
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 이용약관 클릭
	void ClickTerm(GameObject go)
	{
		if(GameObject.FindGameObjectWithTag("WebView") != null)
		{
			Destroy(GameObject.FindGameObjectWithTag("WebView").gameObject);
		}
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		PF_TermWebView = (GameObject)Instantiate(PrefabManager.Ins.PF_WebViewTerm);
		PF_TermWebView.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_TermWebView.transform.localPosition = Vector3.zero;
		PF_TermWebView.transform.localScale = Vector3.one;
		PF_TermWebView.tag = "WebView";
		PF_TermWebView.layer = LayerMask.NameToLayer("EFFECT");
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 개인정보 약관
	void ClickPrivacy(GameObject go)
	{
		if(GameObject.FindGameObjectWithTag("WebView") != null)
		{
			Destroy(GameObject.FindGameObjectWithTag("WebView").gameObject);
		}
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		PF_PrivacyWebView = (GameObject)Instantiate(PrefabManager.Ins.PF_WebViewPrivacy);
		PF_PrivacyWebView.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_PrivacyWebView.transform.localPosition = Vector3.zero;
		PF_PrivacyWebView.transform.localScale = Vector3.one;
		PF_PrivacyWebView.tag = "WebView";
		PF_PrivacyWebView.layer = LayerMask.NameToLayer("EFFECT");
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 탈퇴 클릭
	void ClickWithdraw(GameObject go)
	{
		if(GameObject.FindGameObjectWithTag("WebView") != null)
		{
			Destroy(GameObject.FindGameObjectWithTag("WebView").gameObject);
		}
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		PF_Withdraw = (GameObject)Instantiate(PrefabManager.Ins.PF_Withdraw);
		PF_Withdraw.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Withdraw.transform.localPosition = Vector3.zero;
		PF_Withdraw.transform.localScale = Vector3.one;
		// The withdraw prefab is not tagged WebView, so later information clicks do not remove it.
		// WithdrawCtr supplies its behaviour and is added only on this path.
		PF_Withdraw.AddComponent<WithdrawCtr>();
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 탈퇴 취소 클릭
	void ClickWithdrawCancel(GameObject go)
	{
		if(GameObject.FindGameObjectWithTag("WebView") != null)
		{
			Destroy(GameObject.FindGameObjectWithTag("WebView").gameObject);
		}
		
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// Withdraw-cancel creates the same prefab as withdraw but adds no WithdrawCtr, and the
		// same PF_Withdraw field is reused to hold it.
		PF_Withdraw = (GameObject)Instantiate(PrefabManager.Ins.PF_Withdraw);
		PF_Withdraw.transform.parent = SceneManager.Ins.topPanel.transform;
		PF_Withdraw.transform.localPosition = Vector3.zero;
		PF_Withdraw.transform.localScale = Vector3.one;
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 업적 보여주기
	void ClickAchieve(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// Arms the check in Update before opening the Google Play UI, so losing authentication
		// afterwards triggers the logout popup.
		if(isClickPlayService == false)
		{
			isClickPlayService = true;
		}
		
		GooglePlayGameManager.Ins.ShowAchievement();
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	// 랭킹 보여주기
	void ClickLeaderBoard(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		if(isClickPlayService == false)
		{
			isClickPlayService = true;
		}
		
		GooglePlayGameManager.Ins.ShowLeaderboard();
		
		go.GetComponent<BoxCollider>().enabled = true;
	}

	IEnumerator SetAccount(string email, string pw)
	{
		// 통신
		string send_url = Define.Ins.serverPath + "page/LoginPage/setAccount.aspx";
		
		// Sends the uid, email and password as POST form fields, with spaces already removed by
		// ClickSetAccount.
		WWWForm form = new WWWForm();
		form.AddField("player_uid",UserDataManager.Ins.player_uid);
		form.AddField("email",email);
		form.AddField("pw",pw);

		WWW www = new WWW ( send_url, form );
		
		yield return www;
		
		// On a network error the server error is shown and the register button can be pressed again.
		if (www.error != null)
		{
			SceneManager.Ins.FailToLoadData();
			buttonSetAccount.GetComponent<BoxCollider>().enabled = true;
			yield break;
		}
			
		Debug.Log(send_url);
		
		// Parsed the same way as in ResetAccount. If data1 holds several entries, the last one
		// decides the result.
		string serializeString = Common.Base64Decode(www.text);
				
		Dictionary<string,object> reader =	JsonReader.Deserialize<Dictionary<string,object>>(serializeString);
		
		Model.Return_status rs = new Model.Return_status();	

		IList Data1 = (IList)reader["data1"];	

		foreach (IDictionary data in Data1)
		{
			rs.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
			rs.rt_desc = data["rt_desc"].ToString();
		}

		// A result other than -1 or 1 shows nothing and leaves the register button disabled.
		switch(rs.rt_type)
		{
			case -1:
				print("계정 설정 실패");
				PopUpManager.Instance.displayerPopup_ReadyToTouch(rs.rt_desc);
				buttonSetAccount.GetComponent<BoxCollider>().enabled = true;
				break;
			case 1:
				// On success the panel is destroyed, which also ends this coroutine. The popup
				// shown just before it stays open.
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.ACCOUNT_SET_COMPLETED);
				Destroy(this.gameObject);
				break;
		}
		
	}
}
