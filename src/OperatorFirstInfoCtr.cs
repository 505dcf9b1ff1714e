/*
 * Shows one candidate operator during the first operator choice, with the data the caller
 * supplies. OperatorFirstInfoInit fills the page. The select button opens a yes/no popup, and only
 * its yes runs ConfirmSelect, which switches off both buttons and hands the operator to the
 * manager. The back button only asks the manager to close the page.
 */
using UnityEngine;
using System.Linq;
using Model;

/// <summary>
/// Info page of an operator during the first choice: the picture, profile and skills of the
/// operator, a select button that asks to confirm and sends the choice, and a back button to the
/// choice list.
/// </summary>
public class OperatorFirstInfoCtr : MonoBehaviour
{
	/// <summary>
	/// Set by the manager before the page is shown; both buttons call back into it.
	/// </summary>
	public OperatorManager operatorManager { get; set; }

	/// <summary>
	/// The candidate passed to OperatorFirstInfoInit, which ConfirmSelect sends.
	/// </summary>
	ref_operator_info selectedOperator;

	UISprite operatorSprite;
	UILabel nameLabel;
	UILabel profileLabel;
	UILabel historyLabel;
	UILabel activeSkillNameLabel;
	UILabel activeSkillInfoLabel;
	UISprite activeSkillIcon;
	UILabel passiveSkillNameLabel;
	UILabel passiveSkillInfoLabel;
	UISprite passiveSkillIcon;

	GameObject goSelectButton;
	GameObject goBackButton;

	void Awake()
	{
		operatorSprite = transform.FindChild("OperatorImage").FindChild("Sprite").GetComponent<UISprite>();

		Transform tranInfo = transform.FindChild("InfoPanel");
		nameLabel = tranInfo.FindChild("NameLabel").GetComponent<UILabel>();
		profileLabel = tranInfo.FindChild("ProfileLabel").GetComponent<UILabel>();
		historyLabel = tranInfo.FindChild("HistoryLabel").GetComponent<UILabel>();

		Transform tranActive = tranInfo.FindChild("ActiveSkill");
		activeSkillNameLabel = tranActive.FindChild("NameLabel").GetComponent<UILabel>();
		activeSkillInfoLabel = tranActive.FindChild("InfoLabel").GetComponent<UILabel>();
		activeSkillIcon = tranActive.FindChild("Icon").GetComponent<UISprite>();

		Transform tranPassive = tranInfo.FindChild("PassiveSkill");
		passiveSkillNameLabel = tranPassive.FindChild("NameLabel").GetComponent<UILabel>();
		passiveSkillInfoLabel = tranPassive.FindChild("InfoLabel").GetComponent<UILabel>();
		passiveSkillIcon = tranPassive.FindChild("Icon").GetComponent<UISprite>();

		goSelectButton = transform.FindChild("Buttons").FindChild("SelectButton").gameObject;
		goBackButton = transform.FindChild("Buttons").FindChild("BackButton").gameObject;

		UIEventListener.Get(goSelectButton).onClick = ClickSelectButton;
		UIEventListener.Get(goBackButton).onClick = ClickBackButton;
	}

	/// <summary>
	/// Both skills must be non-null, since their fields are read without checks.
	/// </summary>
	public void OperatorFirstInfoInit(ref_operator_info aSelectedOperator, ref_operator_skill aActiveSkill, ref_operator_skill aPassiveSkill)
	{
		selectedOperator = aSelectedOperator;

		LoadOperatorSprite(selectedOperator.image_id);

		nameLabel.text = selectedOperator.operator_name;
		// For example, a planet "Terra", age 17 and height 160 read "Terra / 17 / 160cm".
		profileLabel.text = selectedOperator.planet + " / " + selectedOperator.age + " / " + selectedOperator.height + "cm";
		historyLabel.text = selectedOperator.history;

		activeSkillNameLabel.text = aActiveSkill.skill_name;
		activeSkillInfoLabel.text = aActiveSkill.explanation;
		// Skill icons are named after the skill id, as in the skill use popup.
		activeSkillIcon.spriteName = aActiveSkill.skill_id.ToString();

		passiveSkillNameLabel.text = aPassiveSkill.skill_name;
		passiveSkillInfoLabel.text = aPassiveSkill.explanation;
		passiveSkillIcon.spriteName = aPassiveSkill.skill_id.ToString();

		// ConfirmSelect switches these colliders off, so each init turns them on again.
		goSelectButton.collider.enabled = true;
		goBackButton.collider.enabled = true;
	}

	void LoadOperatorSprite(int aImageId)
	{
		Model.bl_assetbundle assetbundle = LoadAssetManager.Ins.assetInfoList
			.Where(r => r.assetbundle_no == 26)
			.Where(r => r.assetbundle_name == "Operator")
			.SingleOrDefault();

		// Uses the same bundle lookup and naming as the costume page: the image id plus "Atlas"
		// names the atlas, and the id alone names the sprite.
		operatorSprite.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetbundle, aImageId + "Atlas");
		operatorSprite.spriteName = aImageId.ToString();
		operatorSprite.MakePixelPerfect();
	}

	void ClickSelectButton(GameObject go)
	{
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// If the player answers no, nothing is sent and the buttons stay active.
		PopUpManager.Instance.PopUp_YesORNo(Message.Ins.OPERATOR_FIRST_SELECT, ConfirmSelect);
	}

	/// <summary>
	/// The buttons stay off while the choice is sent; the manager loads the lobby when it is done.
	/// </summary>
	void ConfirmSelect(GameObject go)
	{
		goSelectButton.collider.enabled = false;
		goBackButton.collider.enabled = false;
		operatorManager.SelectOperatorFirstUpdate(selectedOperator);
	}

	void ClickBackButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		operatorManager.CloseFirstOperatorInfo();
	}
}
