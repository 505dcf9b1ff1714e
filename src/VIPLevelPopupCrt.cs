/*
 * Shows the popup that appears after a VIP level rise. Awake caches every label by fixed child
 * paths under "Main" and snapshots the user's current VIP level. Start then writes the old→new
 * level line and fills each benefit line from the single reference row for the current level. In
 * MainScene, Start also refreshes the top info bar. The close button destroys the whole popup
 * object.
 */
using UnityEngine;
using System.Linq;

//VIP업 시 혜택 확인 창
public class VIPLevelPopupCrt : MonoBehaviour {
	private GameObject close_Button;

	/// <summary>
	/// Read once in Awake, so a VIP change in user data after Awake is not shown by this popup.
	/// </summary>
	private int now_vipLevel;
	/// <summary>
	/// Only read in Start, so the creator must assign it right after instantiation and before the
	/// first frame; left unset it stays 0 and the label reads "VIP0".
	/// </summary>
	public int previous_vipLevel;

	private UILabel previousLevel_Label;
	private UILabel nextLevel_Label;

	private UIPanel list_Panel;
	private UILabel benefitTitle_Label;
	private UILabel powCapMaximumPlus_Label;
	private UILabel masterKeyMaximum_Label;
	private UILabel fpMaximum_Label;
	private UILabel friend_ReUse_Label;
	private UILabel lunaMineEnter_Label;
	private UILabel mcMineEnter_Label;
	private UILabel pieceMineEnter_Label;
	private UILabel enhanceCardMineEnter_Label;
	private UILabel premiumTicketBuyCount_Label;
	private UILabel enhanceCard2StarBuyCount_Label;
	private UILabel enhanceCard3StarBuyCount_Label;
	private UILabel enhanceCard4StarBuyCount_Label;
	private UILabel LunaBuyCount_Label;
	private UILabel secretMemoryCount_Label;

	private void Awake() {
		Transform a;

		// Every path below is assumed to exist; a missing child makes FindChild return null and
		// the next call throws, stopping Awake.
		a = transform.FindChild("Main");

		close_Button = a.FindChild("Close_Button").gameObject;
		UIEventListener.Get(close_Button).onClick = Click_CloseButton;

		a = transform.FindChild("Main").FindChild("LevelUpPanel");

		previousLevel_Label = a.FindChild("PreviousLevel_Label").GetComponent<UILabel>();
		nextLevel_Label = a.FindChild("NextLevel_Label").GetComponent<UILabel>();

		benefitTitle_Label =  transform.FindChild("Main").FindChild("Benefit_Panel").FindChild("Title_Label").GetComponent<UILabel>();

		list_Panel = 	transform.FindChild("Main").FindChild("Benefit_Panel").FindChild("List").GetComponent<UIPanel>();

		a = transform.FindChild("Main").FindChild("Benefit_Panel").FindChild("List").FindChild("Grid").FindChild("Explain_Cell");

		powCapMaximumPlus_Label = a.FindChild("PowCapMaximumPlus_Label").GetComponent<UILabel>();
		masterKeyMaximum_Label = a.FindChild("MasterKeyMaximum_Label").GetComponent<UILabel>();
		fpMaximum_Label = a.FindChild("FPMaximum_Label").GetComponent<UILabel>();
		friend_ReUse_Label = a.FindChild("FriendReUse_Label").GetComponent<UILabel>();
		lunaMineEnter_Label = a.FindChild("LunaMineEnter_Label").GetComponent<UILabel>();
		mcMineEnter_Label = a.FindChild("MCMineEnter_Label").GetComponent<UILabel>();
		pieceMineEnter_Label = a.FindChild("PieceMineEnter_Label").GetComponent<UILabel>();
		enhanceCardMineEnter_Label = a.FindChild("EnhanceCardMineEnter_Label").GetComponent<UILabel>();
		premiumTicketBuyCount_Label = a.FindChild("PremiumTicketBuyCount_Label").GetComponent<UILabel>();
		enhanceCard2StarBuyCount_Label = a.FindChild("EnhanceCard2StarBuyCount_Label").GetComponent<UILabel>();
		enhanceCard3StarBuyCount_Label = a.FindChild("EnhanceCard3StarBuyCount_Label").GetComponent<UILabel>();
		enhanceCard4StarBuyCount_Label = a.FindChild("EnhanceCard4StarBuyCount_Label").GetComponent<UILabel>();
		LunaBuyCount_Label = a.FindChild("LunaBuyCount_Label").GetComponent<UILabel>();
		secretMemoryCount_Label = a.FindChild("SecretMemoryCount_Label").GetComponent<UILabel>();
	
		now_vipLevel = UserDataManager.Ins.userData.vip_level;
	}

	// Use this for initialization
	void Start () {
		Init_LevelUpPanel();
		Init_Benefit_Panel();

		// The top bar is found by its instantiated clone name, so the refresh only happens in
		// MainScene, where that object is expected.
		if(SceneManager.Ins.s_currentScene == "MainScene") {
			GameObject.Find("PF_TopInfoMainScene(Clone)").GetComponent<TopInfoMainSceneCtr>().UpdateTopInfo();
		}
	}

	private void Init_LevelUpPanel() {
		previousLevel_Label.text = "VIP"+previous_vipLevel;
		nextLevel_Label.text = "VIP"+now_vipLevel;
	}

	private void Init_Benefit_Panel() {
		// Puts the scrolling list one depth above the popup's own panel so its contents draw over
		// the popup background.
		list_Panel.depth = transform.GetComponent<UIPanel>().depth+1;

		benefitTitle_Label.text = "VIP"+now_vipLevel+"혜택";

		// Single throws if the reference table has no row, or more than one row, for this level,
		// so the table needs exactly one entry per VIP level.
		Model.ref_vip_benefit temp = InitGameManager.Ins.data_ref_vip_benefit.Where(r => r.vip_level == now_vipLevel).Single();
		// The bracketed hex codes are NGUI colour tags that recolour the item name, the
		// description and the value within one label.
		powCapMaximumPlus_Label.text = "ㆍ[3CBCFF]파워캡슐 [FFFFFF]최대보관량 증가 : [BFFE00]+" + temp.powcap_add;
		// The value shown is masterkey_max minus 10; for example, a row with masterkey_max 15
		// displays "+5".
		masterKeyMaximum_Label.text = "ㆍ[3CBCFF]마스터키 [FFFFFF]최대보관량 : [BFFE00]+" + (temp.masterkey_max-10);
		fpMaximum_Label.text = "ㆍ[3CBCFF]FP포인트 [FFFFFF]최대보관량 : [BFFE00]" + temp.fp_max;
		friend_ReUse_Label.text = "ㆍ[3CBCFF]친구 재사용시간 [FFFFFF]단축 : [BFFE00]" + temp.friend_call_reduce + "%";
		lunaMineEnter_Label.text = "ㆍ[3CBCFF]루나광산 [FFFFFF]발굴권 : [BFFE00]" + temp.luna_mine;
		mcMineEnter_Label.text = "ㆍ[3CBCFF]MC광산 [FFFFFF]발굴권 : [BFFE00]" + temp.mc_mine;
		pieceMineEnter_Label.text = "ㆍ[3CBCFF]조각광산 [FFFFFF]발굴권 : [BFFE00]" + temp.piece_mine;
		enhanceCardMineEnter_Label.text = "ㆍ[3CBCFF]강화카드광산 [FFFFFF]발굴권 : [BFFE00]" + temp.enhcard_mine;
		premiumTicketBuyCount_Label.text = "ㆍ[3CBCFF]프리미엄티켓 [FFFFFF]주간 구매횟수 : [BFFE00]" + temp.premium_ticket;
		enhanceCard2StarBuyCount_Label.text = "ㆍ[3CBCFF]★2 강화카드 [FFFFFF]주간 구매횟수 : [BFFE00]" + temp.enhcard2;
		enhanceCard3StarBuyCount_Label.text = "ㆍ[3CBCFF]★3 강화카드 [FFFFFF]주간 구매횟수 : [BFFE00]" + temp.enhcard3;
		enhanceCard4StarBuyCount_Label.text = "ㆍ[3CBCFF]★4 강화카드 [FFFFFF]주간 구매횟수 : [BFFE00]" + temp.enhcard4;
		LunaBuyCount_Label.text = "ㆍ[3CBCFF]루나 [FFFFFF]주간 구매횟수 : [BFFE00]" + temp.luna;
		secretMemoryCount_Label.text = "ㆍ[3CBCFF]시크릿 메모리 [FFFFFF]주간 구매횟수 : [BFFE00]" + temp.secret_memory;
	}


	#region ClickButton
	private void Click_CloseButton(GameObject go) {
		// Disabling the collider first stops a second click from firing this handler again before
		// the object is destroyed.
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		Destroy(gameObject);
	}
	#endregion
}
