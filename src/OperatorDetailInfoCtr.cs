/*
 * Shows one costume of the player's operators and lets the player unlock it or make it the main
 * operator. Awake finds the widgets and wires the three buttons. OperatorInfoInit must run before
 * any click, because it sets the player row and the reference row that every handler reads. An
 * unlock, whether by rank or by purchase, goes through the manager's OperatorUnlock. Its callback
 * then re-reads the fresh player row and runs OperatorInfoInit again, so the buttons and labels
 * reflect the new lock state. Choosing the main operator is sent through the manager and answered
 * on the costume list.
 */
using UnityEngine;
using System.Linq;
using Model;

/// <summary>
/// Detail page of one operator costume: picture, level and experience, likability and skills. A
/// locked costume offers to unlock it, by rank when the player has reached its unlock rank,
/// otherwise by buying it for Lon; an unlocked one can be made the main operator. The back button
/// returns to the costume list.
/// </summary>
public class OperatorDetailInfoCtr : MonoBehaviour
{
	/// <summary>
	/// Resources path of the purchase popup prefab, loaded and instantiated on each purchase
	/// attempt.
	/// </summary>
	const string BUY_POPUP_PREFAB_PATH = "Prefab/Operator/PF_OperatorBuyPopup";
	// Operator levels end at 20.
	const int OPERATOR_MAX_LEVEL = 20;

	/// <summary>
	/// Set by the manager before the page is used; every button handler calls back into it.
	/// </summary>
	public OperatorManager operatorManager { get; set; }

	/// <summary>
	/// The player's own row for this costume. RefreshAfterUnlock replaces it with the fresh row.
	/// </summary>
	player_operator operatorInfo;
	/// <summary>
	/// Reference data matched on operator_id; it supplies the name, picture, skill ids and price.
	/// </summary>
	ref_operator_info refOperatorInfo;

	UISprite operatorSprite;
	UILabel nameLabel;
	UILabel levelLabel;
	UIProgressBar expProgressBar;
	UILabel expLabel;
	UIProgressBar likabilityProgressBar;
	UILabel likabilityLabel;
	UILabel activeSkillNameLabel;
	UILabel activeSkillInfoLabel;
	UILabel passiveSkillNameLabel;
	UILabel passiveSkillInfoLabel;

	GameObject goUnlockButton;
	UILabel unlockButtonLabel;
	GameObject goMainSelectButton;
	GameObject goBackButton;

	void Awake()
	{
		// Every child path here must exist in the prefab, or the lookup chain fails with a null
		// reference before any listener is wired.
		operatorSprite = transform.FindChild("OperatorImage").FindChild("Sprite").GetComponent<UISprite>();

		Transform tranInfo = transform.FindChild("InfoPanel");
		nameLabel = tranInfo.FindChild("NameLabel").GetComponent<UILabel>();
		levelLabel = tranInfo.FindChild("Level").FindChild("Label").GetComponent<UILabel>();
		expProgressBar = tranInfo.FindChild("Exp").FindChild("ProgressBar").GetComponent<UIProgressBar>();
		expLabel = tranInfo.FindChild("Exp").FindChild("Label").GetComponent<UILabel>();
		likabilityProgressBar = tranInfo.FindChild("Likability").FindChild("ProgressBar").GetComponent<UIProgressBar>();
		likabilityLabel = tranInfo.FindChild("Likability").FindChild("Label").GetComponent<UILabel>();
		activeSkillNameLabel = tranInfo.FindChild("ActiveSkill").FindChild("NameLabel").GetComponent<UILabel>();
		activeSkillInfoLabel = tranInfo.FindChild("ActiveSkill").FindChild("InfoLabel").GetComponent<UILabel>();
		passiveSkillNameLabel = tranInfo.FindChild("PassiveSkill").FindChild("NameLabel").GetComponent<UILabel>();
		passiveSkillInfoLabel = tranInfo.FindChild("PassiveSkill").FindChild("InfoLabel").GetComponent<UILabel>();

		goUnlockButton = transform.FindChild("Buttons").FindChild("UnlockButton").gameObject;
		unlockButtonLabel = goUnlockButton.transform.FindChild("Label").GetComponent<UILabel>();
		goMainSelectButton = transform.FindChild("Buttons").FindChild("MainSelectButton").gameObject;
		goBackButton = transform.FindChild("Buttons").FindChild("BackButton").gameObject;

		// Assigning onClick replaces any earlier handler, so each button has exactly one.
		UIEventListener.Get(goUnlockButton).onClick = ClickUnlockButton;
		UIEventListener.Get(goMainSelectButton).onClick = ClickMainSelectButton;
		UIEventListener.Get(goBackButton).onClick = ClickBackButton;
	}

	public void OperatorInfoInit(player_operator aOperatorInfo)
	{
		operatorInfo = aOperatorInfo;
		// Single throws if the reference table has no row, or more than one row, for this
		// operator_id.
		refOperatorInfo = OperatorDataManager.Ins.refOperatorInfo.Single(x => x.operator_id == operatorInfo.operator_id);

		LoadOperatorSprite(refOperatorInfo.image_id);
		nameLabel.text = refOperatorInfo.operator_name;

		UpdateLevelAndExp();

		// Likability runs from 0 to 100.
		likabilityProgressBar.value = operatorInfo.operator_likability / 100f;
		likabilityLabel.text = operatorInfo.operator_likability.ToString();

		// FirstOrDefault leaves the skill null when the id has no row; the labels then show empty
		// text instead of failing.
		ref_operator_skill activeSkill = OperatorDataManager.Ins.refOperatorActiveSkill.FirstOrDefault(x => x.skill_id == refOperatorInfo.active_skill_id);
		activeSkillNameLabel.text = (activeSkill != null) ? activeSkill.skill_name : string.Empty;
		activeSkillInfoLabel.text = (activeSkill != null) ? activeSkill.explanation : string.Empty;

		// The passive skill has a row per level; the operator's level picks it, level 1 when there
		// is no row for that level.
		ref_operator_skill passiveSkill = OperatorDataManager.Ins.refOperatorPassiveSkill.FirstOrDefault(x => x.skill_id == refOperatorInfo.passive_skill_id && x.skill_level == operatorInfo.operator_level)
			?? OperatorDataManager.Ins.refOperatorPassiveSkill.FirstOrDefault(x => x.skill_id == refOperatorInfo.passive_skill_id && x.skill_level == 1);
		passiveSkillNameLabel.text = (passiveSkill != null) ? passiveSkill.skill_name : string.Empty;
		passiveSkillInfoLabel.text = (passiveSkill != null) ? passiveSkill.explanation : string.Empty;

		// Only the value 1 counts as locked. The main select button is hidden while locked and
		// also when this costume is already selected.
		bool isLocked = (operatorInfo.is_lock == 1);
		goUnlockButton.SetActive(isLocked);
		goMainSelectButton.SetActive(!isLocked && operatorInfo.is_select != 1);
		if (isLocked)
		{
			// When the player has the rank, the label reads, for example, "Rank.30"; otherwise it
			// shows the price with group separators, such as 12000 as "12,000" under an English
			// culture.
			unlockButtonLabel.text = CanUnlockByRank() ? "Rank." + operatorInfo.unlock_level : refOperatorInfo.price.ToString("N0");
		}

		// The handlers switch these colliders off while a request is pending, so every init turns
		// them back on.
		goUnlockButton.collider.enabled = true;
		goMainSelectButton.collider.enabled = true;
		goBackButton.collider.enabled = true;
	}

	/// <summary>
	/// Progress within the current level, as in the gift effect; the last level shows a full bar.
	/// </summary>
	void UpdateLevelAndExp()
	{
		int currentLevel = operatorInfo.operator_level;
		levelLabel.text = currentLevel.ToString();

		ref_operator_needexp currentNeed = OperatorDataManager.Ins.refOperatorNeedExp.FirstOrDefault(x => x.operator_level == currentLevel);
		ref_operator_needexp nextNeed = OperatorDataManager.Ins.refOperatorNeedExp.FirstOrDefault(x => x.operator_level == currentLevel + 1);

		// Example: at level 3 with need_exp 100 and at level 4 with need_exp 250, an exp of 160
		// gives 60 of 150, so the bar is at 0.4 and the label reads "60/150". A missing row, a
		// span that is not positive, or level 20 falls through to the full bar.
		if (currentLevel < OPERATOR_MAX_LEVEL && currentNeed != null && nextNeed != null && nextNeed.need_exp > currentNeed.need_exp)
		{
			int levelExp = operatorInfo.operator_exp - currentNeed.need_exp;
			int levelSpan = nextNeed.need_exp - currentNeed.need_exp;
			expProgressBar.value = levelExp / (float)levelSpan;
			expLabel.text = levelExp + "/" + levelSpan;
		}
		else
		{
			expProgressBar.value = 1f;
			expLabel.text = "MAX";
		}
	}

	bool CanUnlockByRank()
	{
		// An unlock_level of zero or less means the costume has no rank unlock. With unlock_level
		// 30, a player at rank 32 qualifies and one at rank 29 does not.
		return operatorInfo.unlock_level > 0 && UserDataManager.Ins.userData.player_level >= operatorInfo.unlock_level;
	}

	void LoadOperatorSprite(int aImageId)
	{
		// SingleOrDefault yields null when no bundle row matches and throws when more than one
		// does.
		Model.bl_assetbundle assetbundle = LoadAssetManager.Ins.assetInfoList
			.Where(r => r.assetbundle_no == 26)
			.Where(r => r.assetbundle_name == "Operator")
			.SingleOrDefault();

		// The atlas and the sprite are both named after the image id; for example, image 1005 uses
		// atlas "1005Atlas" and sprite "1005".
		operatorSprite.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetbundle, aImageId + "Atlas");
		operatorSprite.spriteName = aImageId.ToString();
		operatorSprite.MakePixelPerfect();
	}

	void ClickUnlockButton(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		// The rank check comes first, so a player with the rank is never asked to pay.
		if (CanUnlockByRank())
		{
			// Before rank 50 the rank unlock is a single choice, which the rank 30 notice says.
			string notice = (UserDataManager.Ins.userData.player_level < 50) ? Message.Ins.OPERATOR_SELECT_NOTICE_LV30 : Message.Ins.OPERATOR_SELECT_NOTICE_LV50;
			PopUpManager.Instance.PopUp_YesORNo(notice, delegate(GameObject goYes)
			{
				// The collider stays off until the callback's OperatorInfoInit turns it back on,
				// which blocks a second request.
				goUnlockButton.collider.enabled = false;
				operatorManager.OperatorUnlock(operatorInfo, OnUnlockFinish);
			});
			return;
		}

		// When Lon is short, the popup's yes opens the Lon shop and no purchase is attempted.
		if (UserDataManager.Ins.userData.lon < refOperatorInfo.price)
		{
			PopUpManager.Instance.PopUp_YesORNo(Message.Ins.OPERATOR_BUY_NOT_ENOUGH_LON, ShopDataManager.Ins.LoadShopForLon);
			return;
		}

		GameObject goPopup = Instantiate(Resources.Load(BUY_POPUP_PREFAB_PATH)) as GameObject;
		// The popup is placed under the top panel at the origin with unit scale, so it appears
		// centred above the page.
		goPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		goPopup.transform.localPosition = Vector3.zero;
		goPopup.transform.localScale = Vector3.one;
		goPopup.AddComponent<OperatorBuyPopup>().InitPanel(refOperatorInfo,
		                                                 delegate(GameObject goYes)
		                                                 {
			                                                 goUnlockButton.collider.enabled = false;
			                                                 operatorManager.OperatorUnlock(operatorInfo, OnBuyFinish);
		                                                 },
		                                                 delegate(GameObject goNo) { });
	}

	void OnUnlockFinish()
	{
		PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.OPERATOR_OPEN_SUCCESS, null);
		RefreshAfterUnlock();
	}

	void OnBuyFinish()
	{
		PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.OPERATOR_BUY_SUCCESS, null);
		// The purchase spends Lon, so the player's data is read again.
		StartCoroutine(UserDataManager.Ins.UpdateData());
		RefreshAfterUnlock();
	}

	/// <summary>
	/// The manager replaced the operator list; this page and the costume list take the fresh rows.
	/// </summary>
	void RefreshAfterUnlock()
	{
		// The uid identifies the row in the replaced list. If it is not found, the page keeps
		// showing the old row.
		player_operator freshInfo = OperatorDataManager.Ins.playerOperator.SingleOrDefault(x => x.operator_uid == operatorInfo.operator_uid);
		if (freshInfo != null)
		{
			OperatorInfoInit(freshInfo);
		}
		// The costume list is refreshed whether or not the fresh row was found.
		operatorManager.operatorCostumeSelectCtr.SelectCostumeUpdateFinish();
	}

	/// <summary>
	/// The choice is sent and answered on the costume list, which this returns to.
	/// </summary>
	void ClickMainSelectButton(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		PopUpManager.Instance.PopUp_YesORNo(Message.Ins.OPERATOR_MAIN_SELECTE, delegate(GameObject goYes)
		{
			// The collider is turned back on only by the next OperatorInfoInit, when this page is
			// shown again.
			goMainSelectButton.collider.enabled = false;
			operatorManager.SelectCostumeUpdate(operatorInfo);
			operatorManager.ToCostumeSelect();
		});
	}

	void ClickBackButton(GameObject go)
	{
		// Leaving the page sends nothing to the server.
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		operatorManager.ToCostumeSelect();
	}
}
