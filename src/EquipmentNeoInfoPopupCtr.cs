/*
 * Builds and drives an NGUI info popup for one piece of equipment. Awake finds every child widget
 * by name and wires the button click handlers. InfoPopupOn_Init then fills the popup from a player
 * equipment record, a display state and the card the item belongs to. The state picks the layout
 * and the visible buttons, and InitGameManager's reference tables supply names, scale factors, sub
 * effect texts and set effect texts. Each button handler disables its own collider, then either
 * shows a message popup or opens a follow-up popup with the current item, the card and a callback
 * on the EquipmentNeoUIManager found on equNeoUIManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class EquipmentNeoInfoPopupCtr : MonoBehaviour {
	/***** Constant Field *****/
	const int SUBEFFECT_NUM = 5;

	// External state bind field
	State.EquNeoIconState POPUPSTATE;

	// Instance Field
	public GameObject equNeoUIManager; //Singleton EquNeoUIManager (BackGround) 
	/// <summary>
	/// Card the item is shown for, stored by InfoPopupOn_Init and handed to the enhance, reinforce
	/// and disarm popups; the stat comparison builds a copy from it and reads its base and enhance
	/// stats.
	/// </summary>
	Model.player_card baseCard;
	/// <summary>
	/// Item currently shown; every button handler acts on this record, so InfoPopupOn_Init must run
	/// before any click.
	/// </summary>
	public Model.player_equipmentNeo nowEquNeo;
	/// <summary>
	/// Passed on to the sell mini popup only in the BATTLE_REWARD state.
	/// </summary>
	public Transform passBattleResultIcon;

	// Get Child Instance Field
	GameObject equNeoEnhancePopup; //강화하러가기

	/// <summary>
	/// Each holds the last mini popup of its kind; every click instantiates a new one and
	/// overwrites the field.
	/// </summary>
	GameObject pf_EquNeoSell_miniPopup;
	GameObject pf_EquNeoReinforce_miniPopup;
	GameObject pf_EquNeoDisarming_miniPopup;

	GameObject backSprAndCancelButton;
	UISprite backSpr;
	GameObject closeButton;

	/// <summary>
	/// Dimming sprite, hidden in Awake and shown again only by the EQU_NOT_IN_INVEN and
	/// BATTLE_REWARD layouts.
	/// </summary>
	GameObject blackSprite;

	UILabel name_Label;
	UISprite grade_Panel;

	GameObject infoMainEffect;
	GameObject equipmentNeoIcon;
	UILabel mainEffectLabel;
	UILabel equNeoPosition_Label;
	UILabel grade_Label;

	/// <summary>
	/// Indexed 1 to SUBEFFECT_NUM to line up with the item's sub_effect1 to sub_effect5 fields;
	/// slot 0 stays null.
	/// </summary>
	UILabel[] subEffect_Label;
	GameObject infoSubEffect;

	GameObject infoStatCompare_Obj;
	UILabel compare_Atk_Label;
	UILabel compare_Def_Label;
	UILabel compare_Hp_Label;
	UILabel compare_Cri_Label;
	UILabel compare_Speed_Label;
	/// <summary>
	/// The card's current total stats. Init_InfoStatCompare subtracts these from the stats with
	/// this item fitted, so a caller has to assign it before opening the popup in the EQU_IN_INVEN
	/// state.
	/// </summary>
	public EquNeo_stat oriCardStat;

	GameObject infoSetEffect;
	UILabel setNameLabel;
	UILabel setNum_Label;
	UILabel setTypeValue_Label;

	GameObject buttonSet;
	GameObject disarming_Button;
	GameObject reinforce_Button;
	GameObject enhance_Button;
	GameObject sell_Button;
	GameObject lvUp_Button;

	// Use this for initialization
	void Awake () {
		// Children are found by exact name, so a renamed prefab child makes FindChild return null
		// and the following .gameObject or GetComponent access throw a NullReferenceException.
		Transform backSprtf = transform.FindChild("BackSprAndCancelButton");
		blackSprite = transform.FindChild("Black_Spr").gameObject;
		blackSprite.SetActive (false);
		backSprAndCancelButton = backSprtf.gameObject;
		backSpr = backSprtf.FindChild ("BackSpr").GetComponent<UISprite> ();
		closeButton = backSprtf.FindChild ("CloseButton").gameObject;
		UIEventListener.Get (closeButton).onClick = Click_CloseButton;

		Transform titletf = transform.FindChild ("ItemTitle");
		name_Label = titletf.FindChild ("Name_Label").GetComponent<UILabel> ();
		grade_Panel = titletf.FindChild ("Grade_Panel").GetComponent<UISprite> ();

		Transform maintf = transform.FindChild ("InfoMainEffect");
		infoMainEffect = maintf.gameObject;
		equipmentNeoIcon = maintf.FindChild ("PF_EquipmentNeoIcon").gameObject;
		// The icon controller is added at runtime here; Init_InfoMainEffect later fetches it with
		// GetComponent.
		equipmentNeoIcon.AddComponent<EquipmentNeoIconCtr> ();
		mainEffectLabel = maintf.FindChild ("MainEffectLabel").GetComponent<UILabel> ();
		equNeoPosition_Label = maintf.FindChild ("EquNeoPosition_Label").GetComponent<UILabel>();
		grade_Label = maintf.FindChild ("Grade_Label").GetComponent<UILabel>();

		Transform subtf = transform.FindChild ("InfoSubEffect");
		infoSubEffect = subtf.gameObject;
		// One extra slot so the labels can be addressed 1 to 5 like the item fields.
		subEffect_Label = new UILabel[SUBEFFECT_NUM+1];
		subEffect_Label [1] = subtf.FindChild ("SubEffect1").GetComponent<UILabel> ();
		subEffect_Label [2] = subtf.FindChild ("SubEffect2").GetComponent<UILabel> ();
		subEffect_Label [3] = subtf.FindChild ("SubEffect3").GetComponent<UILabel> ();
		subEffect_Label [4] = subtf.FindChild ("SubEffect4").GetComponent<UILabel> ();
		subEffect_Label[5] = subtf.FindChild ("SubEffect5").GetComponent<UILabel>();

		Transform settf = transform.FindChild ("InfoSetEffect");
		infoSetEffect = settf.gameObject;
		setNameLabel = settf.FindChild ("Title").FindChild("SetNameLabel").GetComponent<UILabel>();
		setNum_Label = settf.FindChild ("SetNum_Label").GetComponent<UILabel>();
		setTypeValue_Label = settf.FindChild ("SetTypeValue_Label").GetComponent<UILabel>();

		Transform comparetf = transform.FindChild ("InfoStatCompare");
		infoStatCompare_Obj = comparetf.gameObject;
		compare_Atk_Label = comparetf.FindChild("Atk_Label").GetComponent<UILabel>();
		compare_Def_Label = comparetf.FindChild("Def_Label").GetComponent<UILabel>();
		compare_Hp_Label = comparetf.FindChild("Hp_Label").GetComponent<UILabel>();
		compare_Cri_Label = comparetf.FindChild("Cri_Label").GetComponent<UILabel>();
		compare_Speed_Label = comparetf.FindChild("Speed_Label").GetComponent<UILabel>();

		Transform buttontf = transform.FindChild ("Buttons");
		buttonSet = buttontf.gameObject;
		disarming_Button = buttontf.FindChild ("Disarming_Button").gameObject;
		reinforce_Button = buttontf.FindChild ("Reinforce_Button").gameObject;
		enhance_Button = buttontf.FindChild ("Enhance_Button").gameObject;
		sell_Button = buttontf.FindChild ("Sell_Button").gameObject;
		lvUp_Button = buttontf.FindChild ("LvUp_Button").gameObject;

		UIEventListener.Get (disarming_Button).onClick = Click_DisarmingButton;
		UIEventListener.Get (reinforce_Button).onClick = Click_ReinforceButton;
		UIEventListener.Get (enhance_Button).onClick = Click_EnhanceButton;
		UIEventListener.Get (sell_Button).onClick = Click_SellButton;
		UIEventListener.Get (lvUp_Button).onClick = Click_LvUpButton;

		// Outside the battle scene the enhance popup is looked up under CardDeck, which must exist
		// there; in the battle scene the field stays null and the card-editing buttons are hidden.
		// Init_BackGround sets button visibility again per state, so these settings last only
		// until a popup is opened.
		if (SceneManager.Ins.s_currentScene != "BattleScene") {
			equNeoEnhancePopup = GameObject.Find ("CardDeck").transform.FindChild ("PF_EquipmentNeo").FindChild ("EquNeoEnhance_PopUp").gameObject;
		} else {
			enhance_Button.SetActive(false);
			reinforce_Button.SetActive(false);
			lvUp_Button.SetActive(false);
			disarming_Button.SetActive(false);
		}
	}

	/// <summary>
	/// Entry point after instantiation. The fields are stored first because Init_BackGround and
	/// Init_InfoSetEffect read POPUPSTATE and Init_InfoStatCompare reads baseCard and nowEquNeo.
	/// Only EQU_IN_INVEN fills the comparison panel; the other known states hide it in
	/// Init_BackGround.
	/// </summary>
	public void InfoPopupOn_Init(Model.player_equipmentNeo _equNeoInfo, State.EquNeoIconState popupState, Model.player_card _baseCard) {
		POPUPSTATE = popupState;
		baseCard = _baseCard;
		nowEquNeo = _equNeoInfo;

		Init_BackGround ();
		Init_ItemTitle (_equNeoInfo);
		Init_InfoMainEffect (_equNeoInfo);
		Init_InfoSubEffect (_equNeoInfo);
		Init_InfoSetEffect (_equNeoInfo);

		if (popupState == State.EquNeoIconState.EQU_IN_INVEN) {
			Init_InfoStatCompare (_equNeoInfo);
		}
	}

	/// <summary>
	/// Lays out the popup per state with fixed local positions and sizes. EQU_NOT_IN_INVEN offers
	/// disarm, enhance and level up. EQU_IN_INVEN offers reinforce, enhance and level up and
	/// rearranges the main, sub and set panels into a compact layout. SELL_SELECT shows no buttons
	/// and BATTLE_REWARD only sell. Any other state deactivates the whole popup, though the
	/// remaining Init_ steps still run.
	/// </summary>
	void Init_BackGround() {
		transform.localScale = Vector3.one * 1.0f;

		if (POPUPSTATE == State.EquNeoIconState.EQU_NOT_IN_INVEN) {
			backSprAndCancelButton.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			transform.localPosition = new Vector3 (235.0f, -10.0f, 0.0f);
			backSpr.SetDimensions (451, 500);
			buttonSet.gameObject.transform.localPosition = new Vector3 (0.0f, -200.0f);
			infoStatCompare_Obj.SetActive (false);
			disarming_Button.SetActive (true);
			reinforce_Button.SetActive (false);
			enhance_Button.SetActive (true);
			sell_Button.SetActive(false);
			lvUp_Button.SetActive (true);
			blackSprite.SetActive (true);
			blackSprite.transform.localPosition = new Vector3 (0.0f, -12.0f);
			blackSprite.GetComponent<UISprite>().SetDimensions(528, 499);
		} else if (POPUPSTATE == State.EquNeoIconState.EQU_IN_INVEN) {
			transform.localPosition = new Vector3 (-265.0f, 0.0f, 0.0f);
			backSpr.SetDimensions (465, 520);
			buttonSet.gameObject.transform.localPosition = new Vector3 (0.0f, -245.0f);
			mainEffectLabel.transform.localPosition = new Vector3 (-100.0f, 84.0f);
			equNeoPosition_Label.transform.localPosition = new Vector3 (-100.0f, 50.0f);
			grade_Label.transform.localPosition = new Vector3 (168.0f, 84.0f);
			infoMainEffect.transform.localPosition = new Vector3 (0.0f, 65.0f);
			infoMainEffect.transform.FindChild("BackSpr").transform.localPosition = new Vector3(-2.0f, -38.0f);
			infoMainEffect.transform.FindChild("BackSpr").GetComponent<UISprite>().SetDimensions(440, 318);
			infoSubEffect.transform.FindChild("BackSpr").GetComponent<UISprite>().SetDimensions(450, 99);
			infoSetEffect.transform.FindChild("BackSpr").GetComponent<UISprite>().SetDimensions(440, 80);
			equipmentNeoIcon.transform.localScale = Vector3.one;
			equipmentNeoIcon.transform.localPosition = new Vector3 (-160.0f, 68.0f);
			infoSubEffect.transform.localScale = new Vector3 (0.9f, 0.9f);
			infoSubEffect.transform.localPosition = new Vector3 (-3.0f, 38.0f);
			infoSetEffect.transform.localPosition = new Vector3 (0.0f, -187.0f);
			// Sub effect labels form two columns: odd slots on the left at x -204, even slots on
			// the right at x 25, with rows at y 30, 0 and -30.
			subEffect_Label [1].transform.localPosition = new Vector3 (-204.0f, 30.0f);
			subEffect_Label [3].transform.localPosition = new Vector3 (-204.0f, 0.0f);
			subEffect_Label [5].transform.localPosition = new Vector3 (-204.0f, -30.0f);
			subEffect_Label [2].transform.localPosition = new Vector3 (25.0f, 30.0f);
			subEffect_Label [4].transform.localPosition = new Vector3 (25.0f, 0.0f);
			disarming_Button.SetActive (false);
			reinforce_Button.SetActive (true);
			enhance_Button.SetActive (true);
			sell_Button.SetActive(false);
			lvUp_Button.SetActive (true);
		} else if (POPUPSTATE == State.EquNeoIconState.SELL_SELECT) {
			transform.localPosition = new Vector3 (-265.0f, -10.0f, 0.0f);
			backSpr.SetDimensions (451, 440);
			buttonSet.gameObject.transform.localPosition = new Vector3 (0.0f, -200.0f);
			infoStatCompare_Obj.SetActive (false);
			disarming_Button.SetActive (false);
			reinforce_Button.SetActive (false);
			enhance_Button.SetActive (false);
			sell_Button.SetActive(false);
			lvUp_Button.SetActive (false);
		}
		else if(POPUPSTATE == State.EquNeoIconState.BATTLE_REWARD) {
			backSprAndCancelButton.transform.localScale = Vector3.one * 1.0f;
			transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
			backSpr.SetDimensions (451, 500);
			buttonSet.gameObject.transform.localPosition = new Vector3 (0.0f, -200.0f);
			infoStatCompare_Obj.SetActive (false);
			disarming_Button.SetActive (false);
			reinforce_Button.SetActive (false);
			enhance_Button.SetActive (false);
			sell_Button.SetActive(true);
			sell_Button.transform.localPosition = Vector3.one;
			lvUp_Button.SetActive (false);
			blackSprite.SetActive (true);
		}
		else {
			gameObject.SetActive(false);
		}
	}

	void Init_ItemTitle(Model.player_equipmentNeo equNeoInfo) {
		// Single throws unless exactly one equipment row has this equipment_id, so a missing or
		// duplicated table entry stops initialisation here.
		name_Label.text = InitGameManager.Ins.data_ref_equipmentNeo_list
			.Where (r => r.equipment_id == equNeoInfo.equipment_id).Single ().name;
		name_Label.AssumeNaturalSize ();
		// Grade 0 selects sprite item_rare_panel_1 and grade 5 item_rare_panel_6.
		grade_Panel.spriteName = "item_rare_panel_" + (equNeoInfo.sub_effect_grade + 1);
	}

	void Init_InfoMainEffect(Model.player_equipmentNeo equNeoInfo) {
		equipmentNeoIcon.GetComponent<EquipmentNeoIconCtr> ().InInven_UpdateIcon (equNeoInfo);

		// Per-enhance-level increment from the equipment table, used by every main effect type
		// below.
		int tmpEnhanceValue = InitGameManager.Ins.data_ref_equipmentNeo_list
			.Where (r => r.equipment_id == equNeoInfo.equipment_id).Single ().enh_addvalue;

		/* Decide the enhance scale */
		float mainEffectTypeScale = 0.0f;
		int mainEffectTypeValue = 0;
		// Types 1 to 3 scale multiplicatively: (main_effect_value + enhance_level * enh_addvalue)
		// * (1 + scale * (main_effect_level - 1)). Example: value 100, enhance level 3 and
		// addvalue 10 give 130; scale 0.1 at level 3 gives a factor of 1.2, so the label shows
		// +156. At level 1 the factor is 1.
		if (equNeoInfo.main_effect_type == 1) {
			mainEffectTypeScale = InitGameManager.Ins.data_ref_EquNeo_LevelEffect
				.Where (r => r.rare_type == equNeoInfo.rare_type).Single ().type1_atk;
			mainEffectLabel.text = "[7CAEFF]공격력 [12FF00]+" + ((equNeoInfo.main_effect_value+equNeoInfo.enhance_level*tmpEnhanceValue)*(1.0f+mainEffectTypeScale*(equNeoInfo.main_effect_level-1))).ToString("N0");
		} 
		else if (equNeoInfo.main_effect_type == 2) {
			mainEffectTypeScale = InitGameManager.Ins.data_ref_EquNeo_LevelEffect
				.Where (r => r.rare_type == equNeoInfo.rare_type).Single ().type2_def;
			mainEffectLabel.text = "[7CAEFF]방어력 [12FF00]+" + ((equNeoInfo.main_effect_value+equNeoInfo.enhance_level*tmpEnhanceValue)*(1.0f+mainEffectTypeScale*(equNeoInfo.main_effect_level-1))).ToString("N0");
		} 
		else if (equNeoInfo.main_effect_type == 3) {
			mainEffectTypeScale = InitGameManager.Ins.data_ref_EquNeo_LevelEffect
				.Where (r => r.rare_type == equNeoInfo.rare_type).Single ().type3_hp;
			mainEffectLabel.text = "[7CAEFF]체력 [12FF00]+" + ((equNeoInfo.main_effect_value+equNeoInfo.enhance_level*tmpEnhanceValue)*(1.0f+mainEffectTypeScale*(equNeoInfo.main_effect_level-1))).ToString("N0");
		} 
		else if (equNeoInfo.main_effect_type == 4) {
			// Types 4 and 5 add a flat per-level amount instead of scaling. Example: value 10,
			// enhance level 2, addvalue 1, per-level 3 at level 4 gives 10 + 2 + 9 = 21.
			mainEffectTypeValue = InitGameManager.Ins.data_ref_EquNeo_LevelEffect
				.Where (r => r.rare_type == equNeoInfo.rare_type).Single ().type4_speed;
			mainEffectLabel.text = "[7CAEFF]공격속도 [12FF00]+" + (equNeoInfo.main_effect_value+equNeoInfo.enhance_level*tmpEnhanceValue+mainEffectTypeValue*(equNeoInfo.main_effect_level-1)).ToString("N0");
		} 
		else if (equNeoInfo.main_effect_type == 5) {
			mainEffectTypeValue = InitGameManager.Ins.data_ref_EquNeo_LevelEffect
				.Where (r => r.rare_type == equNeoInfo.rare_type).Single ().type5_cri;
			mainEffectLabel.text = "[7CAEFF]치명타 [12FF00]+" + (equNeoInfo.main_effect_value+equNeoInfo.enhance_level*tmpEnhanceValue+mainEffectTypeValue*(equNeoInfo.main_effect_level-1)).ToString("N0");
		}
		/* End decide the enhance scale */

		//EquNeo Position
		if (equNeoInfo.equipment_type == 1) {
			// Types 1 to 6 are the same six slots that Init_InfoStatCompare maps to card fields;
			// any other value leaves the label's previous text.
			equNeoPosition_Label.text = "착용부위 : 무기"; 
		} else if (equNeoInfo.equipment_type == 2) {
			equNeoPosition_Label.text = "착용부위 : 의복"; 
		} else if (equNeoInfo.equipment_type == 3) {
			equNeoPosition_Label.text = "착용부위 : 헬멧"; 
		} else if (equNeoInfo.equipment_type == 4) {
			equNeoPosition_Label.text = "착용부위 : 장갑"; 
		} else if (equNeoInfo.equipment_type == 5) {
			equNeoPosition_Label.text = "착용부위 : 반지"; 
		} else if (equNeoInfo.equipment_type == 6) {
			equNeoPosition_Label.text = "착용부위 : 목걸이"; 
		}

		//EquNeo Grade
		switch (equNeoInfo.sub_effect_grade) {
		// Each grade's text carries an NGUI color tag; a grade outside 0 to 5 leaves the label
		// unchanged.
		case 0:
			grade_Label.text = "노멀"; 
			break;
		case 1:
			grade_Label.text = "[18FF00]매직"; 
			break;
		case 2:
			grade_Label.text = "[00D2FF]에픽"; 
			break;
		case 3:
			grade_Label.text = "[B141FF]유니크"; 
			break;
		case 4:
			grade_Label.text = "[FFF000]레전드"; 
			break;
		case 5:
			grade_Label.text = "[FF5C8E]히어로"; 
			break;
		}
	}

	void Init_InfoSubEffect(Model.player_equipmentNeo equNeoInfo) {
		// SingleOrDefault turns an id with no table row into null, and that slot's label is
		// cleared below; a duplicated row still throws.
		Model.ref_equipmentNeo_sub_effect[] sub_effect = new Model.ref_equipmentNeo_sub_effect[SUBEFFECT_NUM + 1];
		sub_effect [1] = InitGameManager.Ins.data_ref_equipmentNeo_sub_effect.Where 
			(r => r.sub_effect_id == equNeoInfo.sub_effect1).SingleOrDefault();
		sub_effect [2] = InitGameManager.Ins.data_ref_equipmentNeo_sub_effect.Where 
			(r => r.sub_effect_id == equNeoInfo.sub_effect2).SingleOrDefault();
		sub_effect [3] = InitGameManager.Ins.data_ref_equipmentNeo_sub_effect.Where 
			(r => r.sub_effect_id == equNeoInfo.sub_effect3).SingleOrDefault();
		sub_effect [4] = InitGameManager.Ins.data_ref_equipmentNeo_sub_effect.Where 
			(r => r.sub_effect_id == equNeoInfo.sub_effect4).SingleOrDefault();
		sub_effect [SUBEFFECT_NUM] = InitGameManager.Ins.data_ref_equipmentNeo_sub_effect.Where 
			(r => r.sub_effect_id == equNeoInfo.sub_effect5).SingleOrDefault();

		// Levels use the same 1-based indexing as sub_effect so the loop can pair them.
		int[] sub_effect_level = new int[SUBEFFECT_NUM + 1];
		sub_effect_level [1] = equNeoInfo.sub_effect1_level;
		sub_effect_level [2] = equNeoInfo.sub_effect2_level;
		sub_effect_level [3] = equNeoInfo.sub_effect3_level;
		sub_effect_level [4] = equNeoInfo.sub_effect4_level;
		sub_effect_level [SUBEFFECT_NUM] = equNeoInfo.sub_effect5_level;

		//SubEffect Initialization
		for (int loop = 1; loop <= SUBEFFECT_NUM; loop++) {
			if (sub_effect [loop] == null) {
				subEffect_Label [loop].text = null; 
				continue;
			}

			// The value is basic_value + level * enh_addvalue; for example 2.0 + 3 * 0.5 shows as
			// +3.5%. Types 1 to 4 print one decimal with a percent sign, and types 11, 22, 33 and
			// 44 print whole numbers. Type 5 prints a whole number without a percent sign. An
			// unlisted type leaves the label's previous text.
			switch (sub_effect [loop].sub_effect_type) {
			case 1:
				subEffect_Label [loop].text = "[7CAEFF]공격력 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N1") + "%"; 
				break;
			case 11:
				subEffect_Label [loop].text = "[7CAEFF]공격력 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N0"); 
				break;
			case 2:
				subEffect_Label [loop].text = "[7CAEFF]방어력 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N1") + "%"; 
				break;
			case 22:
				subEffect_Label [loop].text = "[7CAEFF]방어력 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N0"); 
				break;
			case 3:
				subEffect_Label [loop].text = "[7CAEFF]체력 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N1") + "%"; 
				break;
			case 33:
				subEffect_Label [loop].text = "[7CAEFF]체력 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N0"); 
				break;
			case 4:
				subEffect_Label [loop].text = "[7CAEFF]공격속도 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N1") + "%"; 
				break;
			case 44:
				subEffect_Label [loop].text = "[7CAEFF]공격속도 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N0"); 
				break;
			case 5:
				subEffect_Label [loop].text = "[7CAEFF]치명타 [FFFE00]+" + 
					(sub_effect [loop].basic_value + sub_effect_level [loop] * sub_effect [loop].enh_addvalue).ToString ("N0"); 
				break;
			}
		}
	}

	void Init_InfoSetEffect(Model.player_equipmentNeo equNeoInfo) {
		// A missing set row is expected and handled by the else branch.
		Model.ref_equipmentNeo_set_effect setInfo = InitGameManager.Ins.data_ref_equipmentNeo_set_effect.Where
			(r => r.set_effect_id == equNeoInfo.set_effect).SingleOrDefault ();

		if (setInfo != null) {
			// The color is reset first so a highlight from an earlier call does not carry over.
			setNameLabel.color = new Color32 (255, 255, 255, 255);

			/* Decide SetName Color */
			if (POPUPSTATE == State.EquNeoIconState.EQU_NOT_IN_INVEN) {
				// Highlighting happens only in the EQU_NOT_IN_INVEN state, and only when the set
				// id matches one of the first three entries of CardDataManager's applied set list.
				if (CardDataManager.Ins.Apply_setEffect_id [0] == setInfo.set_effect_id
				    || CardDataManager.Ins.Apply_setEffect_id [1] == setInfo.set_effect_id
				    || CardDataManager.Ins.Apply_setEffect_id [2] == setInfo.set_effect_id) {
					setNameLabel.color = new Color32 (240, 255, 0, 255);
				}
			}

			setNameLabel.text = setInfo.modifier + "의 세트효과 (" + setInfo.require_count + "세트)";
			setNum_Label.text = setInfo.require_count + "세트효과 : ";
			setTypeValue_Label.text = setInfo.set_effect_explain;
		} else {
			setNameLabel.color = new Color32 (255, 255, 255, 255);

			setNameLabel.text = "세트효과 없음";
			setNum_Label.text = null;
			setTypeValue_Label.text = null;
		}
	}

	/// <summary>
	/// Shows the card's stats as they would be with this item fitted. A card built from baseCard
	/// gets the item's uid in the slot matching equipment_type, and CardDataManager computes that
	/// card's equipment stats. Atk, def and hp add both the basic and the enhance values, while cri
	/// and speed add only the basic value. Each total is then compared with oriCardStat.
	/// </summary>
	void Init_InfoStatCompare(Model.player_equipmentNeo equNeoInfo) {
		//changed copy card info
		Model.player_card copyLocalCard = new Model.player_card(baseCard);
		switch (nowEquNeo.equipment_type) {
		case 1:
			copyLocalCard.equipment_weapon = nowEquNeo.equipment_uid;
			break;
		case 2:
			copyLocalCard.equipment_defense = nowEquNeo.equipment_uid;
			break;
		case 3:
			copyLocalCard.equipment_helmet = nowEquNeo.equipment_uid;
			break;
		case 4:
			copyLocalCard.equipment_gloves = nowEquNeo.equipment_uid;
			break;
		case 5:
			copyLocalCard.equipment_accessory1 = nowEquNeo.equipment_uid;
			break;
		case 6:
			copyLocalCard.equipment_accessory2 = nowEquNeo.equipment_uid;
			break;
		}
		// Single throws unless the card table has exactly one row for this card id.
		Model.ref_card ref_card = InitGameManager.Ins.data_ref_card_list
			.Where (r => r.card_id == baseCard.card_id).Single ();

		EquNeo_stat copyStat = new EquNeo_stat ();
		EquNeo_stat fakeStat = new EquNeo_stat ();
		EquNeo_stat diffStat = new EquNeo_stat ();

		//calculate equNeo stat
		copyStat = CardDataManager.Ins.CalCulateEquNeoStat (copyLocalCard, ref_card);
		fakeStat.atk = baseCard.basicAtk + baseCard.enhanceAtk + copyStat.atk;
		fakeStat.def = baseCard.basicDef + baseCard.enhanceDef + copyStat.def;
		fakeStat.hp = baseCard.basicHp + baseCard.enhanceHp + copyStat.hp;
		fakeStat.cri = baseCard.basicCri + copyStat.cri;
		fakeStat.speed = baseCard.basicSpeed + copyStat.speed;

		// Requires oriCardStat to be assigned; a positive difference means the item raises that
		// stat.
		diffStat.atk = fakeStat.atk - oriCardStat.atk;
		diffStat.def = fakeStat.def - oriCardStat.def;
		diffStat.hp = fakeStat.hp - oriCardStat.hp;
		diffStat.cri = fakeStat.cri - oriCardStat.cri;
		diffStat.speed = fakeStat.speed - oriCardStat.speed;

		// ATK
		int tmp = 0;
		// Rounds half away from zero: 2.5 becomes 3, -2.5 becomes -3, and 0.4 becomes 0. A nonzero
		// result appends a green up arrow or a red down arrow with the difference, where the down
		// arrow is followed by the negative number itself (▼-3). A zero result shows only the
		// total.
		if (0.0f <= diffStat.atk) {
			tmp = (int)(diffStat.atk + 0.5f);
		} else if (diffStat.atk < 0.0f) {
			tmp = (int)(diffStat.atk - 0.5f);
		}

		if (tmp != 0) {
			if (0 < tmp) {
				compare_Atk_Label.text = "[B0FF76]" + fakeStat.atk.ToString ("N0") + "[18FE00](▲" + tmp.ToString ("N0") + ")";
			} else if (tmp < 0) {
				compare_Atk_Label.text = "[F66262]" + fakeStat.atk.ToString ("N0") + "[FF1A1A](▼" + tmp.ToString ("N0") + ")";
			}
		} else {
			compare_Atk_Label.text = fakeStat.atk.ToString("N0");
		}

		// DEF
		int tmp2 = 0;
		// Defense, hp, critical and speed below repeat the attack rounding and label format.
		if (0.0f <= diffStat.def) {
			tmp2 = (int)(diffStat.def + 0.5f);
		} else if (diffStat.def < 0.0f) {
			tmp2 = (int)(diffStat.def - 0.5f);
		}

		if (tmp2 != 0) {
			if (0 < tmp2) {
				compare_Def_Label.text = "[B0FF76]" + fakeStat.def.ToString ("N0") + "[18FE00](▲" + tmp2.ToString ("N0") + ")";
			} else if (tmp2 < 0) {
				compare_Def_Label.text = "[F66262]" + fakeStat.def.ToString ("N0") + "[FF1A1A](▼" + tmp2.ToString ("N0") + ")";
			}
		} else {
			compare_Def_Label.text = fakeStat.def.ToString("N0");
		}

		// HP
		int tmp3 = 0;
		if (0.0f <= diffStat.hp) {
			tmp3 = (int)(diffStat.hp + 0.5f);
		} else if (diffStat.hp < 0.0f) {
			tmp3 = (int)(diffStat.hp - 0.5f);
		}

		if (tmp3 != 0) {
			if (0 < tmp3) {
				compare_Hp_Label.text = "[B0FF76]" + fakeStat.hp.ToString ("N0") + "[18FE00](▲" + tmp3.ToString ("N0") + ")";
			} else if (tmp3 < 0) {
				compare_Hp_Label.text = "[F66262]" + fakeStat.hp.ToString ("N0") + "[FF1A1A](▼" + tmp3.ToString ("N0") + ")";
			}
		} else {
			compare_Hp_Label.text = fakeStat.hp.ToString("N0");
		}

		// CRITICAL
		int tmp4 = 0;
		if (0.0f <= diffStat.cri) {
			tmp4 = (int)(diffStat.cri + 0.5f);
		} else if (diffStat.cri < 0.0f) {
			tmp4 = (int)(diffStat.cri - 0.5f);
		}

		if (tmp4 != 0) {
			if (0 < tmp4) {
				compare_Cri_Label.text = "[B0FF76]" + fakeStat.cri.ToString ("N0") + "[18FE00](▲" + tmp4.ToString ("N0") + ")";
			} else if (tmp4 < 0) {
				compare_Cri_Label.text = "[F66262]" + fakeStat.cri.ToString ("N0") + "[FF1A1A](▼" + tmp4.ToString ("N0") + ")";
			}
		} else {
			compare_Cri_Label.text = fakeStat.cri.ToString("N0");
		}

		//SPEED
		int tmp5 = 0;
		if (0.0f <= diffStat.speed) {
			tmp5 = (int)(diffStat.speed + 0.5f);
		} else if (diffStat.speed < 0.0f) {
			tmp5 = (int)(diffStat.speed - 0.5f);
		}

		if (tmp5 != 0) {
			if (0 < tmp5) {
				compare_Speed_Label.text = "[B0FF76]" + fakeStat.speed.ToString ("N0") + "[18FE00](▲" + tmp5.ToString ("N0") + ")";
			} else if (tmp5 < 0) {
				compare_Speed_Label.text = "[F66262]" + fakeStat.speed.ToString ("N0") + "[FF1A1A](▼" + tmp5.ToString ("N0") + ")";
			}
		} else {
			compare_Speed_Label.text = fakeStat.speed.ToString("N0");
		}
	}

	#region Button_Section
	/// <summary>
	/// close button pressed.
	/// </summary>
	/// <param name="go">Go.</param>
	void Click_CloseButton(GameObject go) {
		// The collider is switched off so repeated taps are ignored before the popup is destroyed.
		go.collider.enabled = false;
		StartCoroutine (SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy (gameObject);
	}

	/// <summary>
	/// Click_s the enhance button.
	/// </summary>
	/// <param name="go">Go.</param>
	void Click_EnhanceButton(GameObject go) {
		go.collider.enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));

		// 15 is the enhance ceiling; at that level a message is shown and the button is re-enabled
		// instead of opening the enhance popup.
		if (nowEquNeo.enhance_level == 15) {
			PopUpManager.Instance.displayerPopup_ReadyToTouch (Message.Ins.EQUIPMENTNEO_MAX_ENHANCE);
			go.collider.enabled = true;
			return;
		}

		// Relies on equNeoEnhancePopup from Awake, which is only found outside the battle scene.
		// The enhance popup gets the UI manager's Init_AfterEnhance as its callback, and this
		// popup is deactivated rather than destroyed.
		equNeoEnhancePopup.SetActive (true);
		equNeoEnhancePopup.GetComponent<EquipmentNeoEnhancePopupCtr> ().PopupOn_Init (nowEquNeo, baseCard);
		equNeoEnhancePopup.GetComponent<EquipmentNeoEnhancePopupCtr> ().Init_AfterEnhance_inEnhancePopup 
			= new EquipmentNeoEnhancePopupCtr.Init_AfterEnhance_Delegate (equNeoUIManager.GetComponent<EquipmentNeoUIManager> ().Init_AfterEnhance);
		gameObject.SetActive (false);
		go.collider.enabled = true;

	}

	/// <summary>
	/// Click_s the sell button.
	/// </summary>
	/// <param name="go">Go.</param>
	void Click_SellButton(GameObject go) {
		go.collider.enabled = false;

		StartCoroutine (EffectManager.Ins.ClickButton (go));

		// Each click creates a new sell mini popup that is parented under the scene's top panel.
		pf_EquNeoSell_miniPopup = Instantiate (PrefabManager.Ins.PF_EquNeoSell_miniPopup) as GameObject;
		EquipmentNeoSellCtr tmpEquipmentNeoSell_Ctr = pf_EquNeoSell_miniPopup.AddComponent<EquipmentNeoSellCtr> ();
		tmpEquipmentNeoSell_Ctr.POPUPSTATE = POPUPSTATE;

		// For battle rewards no UI manager callback is set; the sell popup instead gets the result
		// icon and this popup's transform. In every other state the UI manager's Init_AfterSell is
		// the callback.
		if (POPUPSTATE == State.EquNeoIconState.BATTLE_REWARD) {
			tmpEquipmentNeoSell_Ctr.transform.parent = SceneManager.Ins.topPanel.transform;
			tmpEquipmentNeoSell_Ctr.passBattleResultIcon = passBattleResultIcon;
			tmpEquipmentNeoSell_Ctr.Init_AfterSell_inSellminiPopup = null;
			tmpEquipmentNeoSell_Ctr.passEquNeoInfoPopup = transform;
		}
		else {
			tmpEquipmentNeoSell_Ctr.Init_AfterSell_inSellminiPopup 
				= new EquipmentNeoSellCtr.Init_AfterSell_Delegate (equNeoUIManager.GetComponent<EquipmentNeoUIManager> ().Init_AfterSell);
			tmpEquipmentNeoSell_Ctr.transform.parent = SceneManager.Ins.topPanel.transform;	
		}

		// The sell popup takes a list, which here holds only this item.
		List<Model.player_equipmentNeo> equNeoSellList = new List<Model.player_equipmentNeo>();
		equNeoSellList.Add(nowEquNeo);
		tmpEquipmentNeoSell_Ctr.Send_SellList(equNeoSellList);

		go.collider.enabled = true;
	}

	/// <summary>
	/// Click_s the reinforce button.
	/// </summary>
	/// <param name="go">Go.</param>
	void Click_ReinforceButton(GameObject go) {
		go.collider.enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));

		// A weapon (type 1) can only be reinforced onto a card with the same attribute; other
		// equipment types skip this check.
		if (nowEquNeo.equipment_type == 1 && baseCard.attribute != nowEquNeo.attribute) {
			PopUpManager.Instance.displayerPopup_ReadyToTouch (Message.Ins.EQUIPMENTNEO_NO_EQUAL_ATTRIBUTE);
			go.collider.enabled = true;
		}
		else {
			pf_EquNeoReinforce_miniPopup = Instantiate (PrefabManager.Ins.PF_EquNeoReinforce_miniPopup) as GameObject;
			EquipmentNeoReinforceCtr tmpEquipmentNeoReinforce_Ctr = pf_EquNeoReinforce_miniPopup.AddComponent<EquipmentNeoReinforceCtr> ();

			tmpEquipmentNeoReinforce_Ctr.transform.parent = SceneManager.Ins.topPanel.transform;
			tmpEquipmentNeoReinforce_Ctr.reinforced_equNeo = nowEquNeo;
			tmpEquipmentNeoReinforce_Ctr.baseCard = baseCard;
			tmpEquipmentNeoReinforce_Ctr.Init_AfterReinforce_inReinforceminiPopup = new EquipmentNeoReinforceCtr.Init_AfterReinforced_Delegate 
				(equNeoUIManager.GetComponent<EquipmentNeoUIManager> ().Init_AfterReinforce);
			go.collider.enabled = true;
		}
	}

	/// <summary>
	/// Click_s the disarming button.
	/// </summary>
	/// <param name="go">Go.</param>
	void Click_DisarmingButton(GameObject go) {
		go.collider.enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));

		// Refused once the number of items with card_reinforced == 0 reaches the user's
		// equInvenCnt; for example, a limit of 50 with 50 such items shows the inventory-limit
		// message.
		if (UserDataManager.Ins.userData.equInvenCnt <= EquipmentDataManager.Ins.playerEquipmentNeoList.Where (r => r.card_reinforced == 0).Count ()) {
			PopUpManager.Instance.displayerPopup_ReadyToTouch (Message.Ins.EQUIPMENTNEO_INVEN_LIMIT_IN_INVEN);
			go.collider.enabled = true;
		}
		else {
			pf_EquNeoDisarming_miniPopup = Instantiate (PrefabManager.Ins.PF_EquNeoDisarming_miniPopup) as GameObject;
			EquipmentNeoDisarmingCtr tmpEquipmentNeoDisarming_Ctr = pf_EquNeoDisarming_miniPopup.AddComponent<EquipmentNeoDisarmingCtr> ();

			tmpEquipmentNeoDisarming_Ctr.transform.parent = SceneManager.Ins.topPanel.transform;
			tmpEquipmentNeoDisarming_Ctr.disarming_equNeo = nowEquNeo;
			tmpEquipmentNeoDisarming_Ctr.baseCard = baseCard;
			// The disarm popup receives the item, the card and the UI manager's
			// Init_AfterDisarming callback.
			tmpEquipmentNeoDisarming_Ctr.Init_AfterDisarming_inDisarmingminiPopup = new EquipmentNeoDisarmingCtr.Init_AfterReinforced_Delegate 
				(equNeoUIManager.GetComponent<EquipmentNeoUIManager> ().Init_AfterDisarming);
			go.collider.enabled = true;
		}
	}

	/// <summary>
	/// Click_s the level up button.
	/// </summary>
	/// <param name="go">Go.</param>
	void Click_LvUpButton(GameObject go) {
		go.collider.enabled = false;
		StartCoroutine (EffectManager.Ins.ClickButton (go));

		// The main effect level cap is rare_type * 5 + 15. For example, rare_type 2 gives 25, so
		// an item already at level 25 or above shows a message instead.
		if (nowEquNeo.rare_type * 5 + 15 <= nowEquNeo.main_effect_level) {
			PopUpManager.Instance.displayerPopup_ReadyToTouch (Message.Ins.EQUIPMENTNEO_NOT_LEVEL_UP);
			go.collider.enabled = true;
		}
		else {
			GameObject equNeoLvUpPopup = Instantiate(PrefabManager.Ins.PF_EquNeoLvUp_Popup) as GameObject;
			EquipmentNeoLevelUpPopupCtr equNeoLvUpPopup_Ctr = equNeoLvUpPopup.AddComponent<EquipmentNeoLevelUpPopupCtr>();
			// Before this info popup is destroyed, the UI manager stores the level-up controller
			// and switches its inventory mode to LVUP.
			equNeoUIManager.GetComponent<EquipmentNeoUIManager> ().EquNeoLvUpPopup_Ctr = equNeoLvUpPopup_Ctr;
			equNeoLvUpPopup_Ctr.equNeoUIManager = equNeoUIManager.GetComponent<EquipmentNeoUIManager>();
			equNeoLvUpPopup_Ctr.Init_LevelUpPopup(nowEquNeo);

			equNeoUIManager.GetComponent<EquipmentNeoUIManager>().EquNeo_Inven_Mode = State.EQUNEO_INVEN_MODE.LVUP;

			equNeoLvUpPopup.transform.parent = SceneManager.Ins.topPanel.transform;
			equNeoLvUpPopup.transform.localPosition = new Vector3(-265.0f,-25.0f);
			equNeoLvUpPopup.transform.localScale = Vector3.one;
			// Unity destroys the object at the end of the frame, so the collider line below still
			// runs.
			Destroy(gameObject);

			go.collider.enabled = true;
		}
	}
	#endregion	//Button_Section
}//EquipmentNeoInfoPopupCtr Class
