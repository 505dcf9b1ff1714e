/*
 * Fills and shows a popup for one stage and difficulty. It shows the fortress name, the difficulty
 * labels, the enemy attribute icon, the equipment set effect and the equipment icons.
 * SetStageEquipmentInfoAndShowPopup is the entry point: it calls Init to find every widget by
 * fixed child paths, looks up the stage's equipment row and fills the widgets. The popup becomes
 * visible only at the end of that method. Closing destroys the popup, and OnDisable then
 * re-enables the button that opened it.
 */
using UnityEngine;
using System.Collections;
using Model;
using System.Linq;

public class StargeRewardPopup : MonoBehaviour {

	const string ATTRIBUTE_SWORD_SPRITE_NAME = "card_knife";
	const string ATTRIBUTE_GUN_SPRITE_NAME = "card_gun";
	const string ATTRIBUTE_CANNON_SPRITE_NAME = "card_cannon";
	const string ATTRIBUTE_NEUTRAL_SPRITE_NAME = "card_neutral";

	Transform _rootTran;

	UIPanel panel;

	// Popup Title
	UILabel	difficultyLabel1;
	UILabel	difficultyLabel2;
	UILabel	stageNameLabel;

	/// Set Effect
	UILabel	setEffectNameLabel;
	UILabel	setEffectInfoLabel;
	UISprite sprSetEffectIcon;

	/// <summary>
	/// One slot for each child of EquipmentIconPanel, in child order, with up to eight slots.
	/// </summary>
	GameObject[] goEquipMentSlot = new GameObject[8];

	UISprite sprEnemyAttributeIcon;

	GameObject goCloseButton;

	GameObject originButton;

	data_ref_stage_equipment_info stageEquipmentInfo {get;set;}

	void Init () {
		_rootTran = transform;
		panel = _rootTran.GetComponent<UIPanel>();

		stageNameLabel		= _rootTran.FindChild ("Title").FindChild ("Label").GetComponent<UILabel>();
		difficultyLabel1	= _rootTran.FindChild ("Title").FindChild ("LevelIcon").FindChild ("Label1").GetComponent<UILabel>();
		difficultyLabel2	= _rootTran.FindChild ("Title").FindChild ("LevelIcon").FindChild ("Label2").GetComponent<UILabel>();

		setEffectNameLabel	= _rootTran.FindChild ("GetEnableEquipmentSetEffect").FindChild ("EffectInfo").FindChild ("EffectTitleLabel").GetComponent<UILabel>();
		setEffectInfoLabel	= _rootTran.FindChild ("GetEnableEquipmentSetEffect").FindChild ("EffectInfo").FindChild ("EffectInfoLabel").GetComponent<UILabel>();
		sprSetEffectIcon	= _rootTran.FindChild ("GetEnableEquipmentSetEffect").FindChild ("GetEnableSetEffect").FindChild ("IconSprite").GetComponent<UISprite>();

		sprEnemyAttributeIcon = _rootTran.FindChild ("AttributeInfoPanel").FindChild ("EnemyMainAttribute").FindChild ("AttributeIcon").GetComponent<UISprite>();

		Transform tr = _rootTran.FindChild ("GetEnableEquipmentSetEffect").FindChild ("EquipmentIconPanel");
		for (int i = 0; i < tr.childCount; i ++) {
			goEquipMentSlot[i]		= tr.GetChild (i).FindChild ("PF_EquipmentNeoIcon").gameObject;
		}
		
		goCloseButton		= _rootTran.FindChild ("CloseButton").gameObject;
		UIEventListener.Get( goCloseButton ).onClick = ClickCloseButton;
		
		
	}

	/// <summary>
	/// Init is called here, so the popup's widgets are ready only after this method starts.
	/// </summary>
	public void SetStageEquipmentInfoAndShowPopup (int aStageId, State.AREA_DIFFICULT aDifficultLevel, GameObject aButton) {
		Init();

		originButton = aButton;

		// HARD becomes 2, VERY_HARD becomes 3 and every other level becomes 1. This number is
		// compared with the difficulty column of the data rows.
		int DifficultLevelNum = 1;

		switch (aDifficultLevel) {
			case State.AREA_DIFFICULT.HARD:
				DifficultLevelNum = 2;
				break;
			case State.AREA_DIFFICULT.VERY_HARD:
				DifficultLevelNum = 3;
				break;
			default :
				DifficultLevelNum = 1;
				break;
		}

		// Single throws unless exactly one row matches both the stage and the difficulty number.
		stageEquipmentInfo = InitGameManager.Ins.data_ref_stage_equipment_info.Single(r=>r.stage_id == aStageId && r.difficulty == DifficultLevelNum);
		stageNameLabel.text = stageEquipmentInfo.fortress_name;

		var planetData =  MissionDataManager.Ins.playerAreaInfo
			.Where (r => r.stage_id == aStageId).ToList ();


		// The set-effect name selects an icon sprite id. A name that is not listed keeps this
		// default id.
		string setEffectIconId = "767001";
		switch(stageEquipmentInfo.set_effect) {
		case "철벽" :
			setEffectIconId = "767003";
			break;
		case "의지":
			setEffectIconId = "767002";
			break;
		case "광폭":
			setEffectIconId = "767001";
			break;
		case "바람":
			setEffectIconId = "767004";
			break;
		case "노림수":
			setEffectIconId = "767005";
			break;
		}
		sprSetEffectIcon.spriteName = setEffectIconId;


		// 적 속성 아이콘
		switch ((State.ATTRIBUTE_TYPE)stageEquipmentInfo.attribute) { 
		case State.ATTRIBUTE_TYPE.SWORD :
			sprEnemyAttributeIcon.spriteName = ATTRIBUTE_SWORD_SPRITE_NAME; 
			break;
		case State.ATTRIBUTE_TYPE.GUN :
			sprEnemyAttributeIcon.spriteName = ATTRIBUTE_GUN_SPRITE_NAME; 
			break;
		case State.ATTRIBUTE_TYPE.CANNON :
			sprEnemyAttributeIcon.spriteName = ATTRIBUTE_CANNON_SPRITE_NAME; 
			break;
		default :
			sprEnemyAttributeIcon.spriteName = ATTRIBUTE_NEUTRAL_SPRITE_NAME;
			break;
		}

		// Both labels get the same text. A difficulty outside these three cases leaves the labels
		// as they are.
		switch (aDifficultLevel) {
		case State.AREA_DIFFICULT.NORMAL :
			difficultyLabel1.text = "보통";
			difficultyLabel2.text = "보통";
			break;
		case State.AREA_DIFFICULT.HARD :
			difficultyLabel1.text = "어려움";
			difficultyLabel2.text = "어려움";
			break;
		case State.AREA_DIFFICULT.VERY_HARD :
			difficultyLabel1.text = "매우어려움";
			difficultyLabel2.text = "매우어려움";
			break;
		}


		setEffectNameLabel.text = stageEquipmentInfo.set_effect + " : ";
		setEffectInfoLabel.text = stageEquipmentInfo.set_effect_explain;

		for (var i = 0; i < goEquipMentSlot.Length; i++) {
			// Slot i shows the equipment whose id is at index i of the row's equipment list.
			// Single throws if that id is not in the equipment data.
			var ref_data = InitGameManager.Ins.data_ref_equipmentNeo_list.Single(r => r.equipment_id == stageEquipmentInfo.equipment[i]);
			var instance = goEquipMentSlot[i].gameObject;

			var iconScrtipt = instance.AddComponent<EquipmentNeoIconCtr>();

			iconScrtipt.Init_RefEquNeoIcon(ref_data);
		}

		// The panel becomes fully opaque only after every label and icon is filled.
		panel.alpha = 1.0f;

	}


	void OnDisable () {
		// This also runs when the popup is destroyed, so originButton must be set by
		// SetStageEquipmentInfoAndShowPopup before that happens.
		originButton.collider.enabled = true;
	}

	void ClickCloseButton (GameObject go) {

		Destroy (this.gameObject);
	}

	
	void ClickGetRewardButton(GameObject go) {
		// The button is hidden and its collider turned off before the click effect, so it cannot
		// be claimed twice.
		go.SetActive (false);
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton( go ));
		StartCoroutine(CoClickGetRewardButton());
	}
	
	IEnumerator CoClickGetRewardButton() {
		// Waiting one frame lets the button click effect start before the message popup appears.
		yield return null;
		PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.MESSENGER_RECEIVE_FINAL_REWARD, null);
		// The notice icon is hidden once the count drops to zero or below. For example, a count of
		// 1 drops to 0 and hides it.
		MessengerDataManager.Ins.finalRewardCnt--;
		if(MessengerDataManager.Ins.finalRewardCnt <= 0) {
			MessengerDataManager.Ins.goNoticeIcon.SetActive(false);
		}
	}
}
