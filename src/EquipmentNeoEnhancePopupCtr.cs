/*
 * Drives a popup that shows one equipment item's enhancement state and sends an enhancement
 * request to the server. PopupOn_Init must run before the popup is used: it stores the item and
 * card, then fills the item panel, the main-effect panel and the sub-effect panel from reference
 * tables in InitGameManager. Pressing the start button checks the level cap and the luna balance,
 * then starts a coroutine that posts the request and decodes the reply. On success the popup is
 * rebuilt from the returned item and plays the result animation. The back key and both buttons
 * stay locked from the click until the outcome is handled.
 */
using Holoville.HOTween;
using JsonFx.Json;
using Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EquipmentNeoEnhancePopupCtr : MonoBehaviour
{
	/// <summary>
	/// Signature of the caller-supplied coroutine that is run after a successful enhancement and
	/// before the popup is rebuilt.
	/// </summary>
	public delegate IEnumerator Init_AfterEnhance_Delegate();

	private const int SUBEFFECT_NUM = 5;

	/// <summary>
	/// Public and not read by the code shown here.
	/// </summary>
	public Transform equNeoUIManager;

	/// <summary>
	/// Kept only so that it can be passed back into PopupOn_Init when the popup is rebuilt after a
	/// success.
	/// </summary>
	private player_card baseCard;

	/// <summary>
	/// The item being shown. Co_Click_EnhanceStart replaces it with the server's result on success,
	/// so later level checks see the new level.
	/// </summary>
	private player_equipmentNeo enhancedEquNeo;

	/// <summary>
	/// Invoked without a null check in the success branch of Co_Click_EnhanceStart, so it must be
	/// set before any enhancement can succeed.
	/// </summary>
	public EquipmentNeoEnhancePopupCtr.Init_AfterEnhance_Delegate Init_AfterEnhance_inEnhancePopup;

	private GameObject equipmentNeoIcon;

	private UILabel equNeoNameAndEnhance_Label;

	private GameObject enhancePrice;

	private UILabel enhancePrice_Label;

	private GameObject enhanceEffect;

	private GameObject enhanceSuccessEffect;

	private UISprite enhanceSuccessEffect2;

	private GameObject enhanceSuccessEffect3;

	private GameObject enhanceSuccessEffect4;

	private UISprite enhanceSuccessLabel;

	private UISprite enhanceFailLabel;

	private UILabel mainEffectValue_Label;

	private UILabel mainEffectEnhanceValue_Label;

	/// <summary>
	/// Holds six slots, with index 0 left empty so that indices 1 to 5 match the item's sub_effect1
	/// to sub_effect5 fields.
	/// </summary>
	private UILabel[] subEffect_Label;

	private GameObject subEffectAddNotice;

	private UILabel lunaAmount_Label;

	private GameObject closeButton;

	private GameObject enhanceStartButton;

	private UISprite enhanceStartButton_Spr;

	/// <summary>
	/// Resolves every widget by its child name, so renaming a node in the prefab makes FindChild
	/// return null and fails here. Starts with the result labels and flash sprite invisible, the
	/// labels at their origin and the enhance effect off, so that EnhanceEffect_Ctr always tweens
	/// from a known state.
	/// </summary>
	private void Awake()
	{
		this.equipmentNeoIcon = base.transform.FindChild("ItemInfoPanel").FindChild("PF_EquipmentNeoIcon").gameObject;
		// Added here because Init_ItemInfoPanel fetches this component on every refresh.
		this.equipmentNeoIcon.AddComponent<EquipmentNeoIconCtr>();
		this.equNeoNameAndEnhance_Label = base.transform.FindChild("ItemInfoPanel").FindChild("ItemNameAndEnhance_Label").GetComponent<UILabel>();
		this.enhancePrice = base.transform.FindChild("ItemInfoPanel").FindChild("EnhancePrice").gameObject;
		this.enhancePrice_Label = this.enhancePrice.transform.FindChild("EnhancePrice_Label").GetComponent<UILabel>();
		Transform transform = base.transform.FindChild("ItemInfoPanel").FindChild("Effect").transform;
		this.enhanceEffect = transform.FindChild("EnhanceEffect").gameObject;
		this.enhanceSuccessEffect = transform.FindChild("EnhanceSuccessEffect").FindChild("Sub").gameObject;
		this.enhanceSuccessEffect2 = transform.FindChild("EnhanceSuccessEffect").FindChild("Sub2").FindChild("Sprite").GetComponent<UISprite>();
		this.enhanceSuccessEffect3 = transform.FindChild("EnhanceSuccessEffect").FindChild("Sub3").gameObject;
		this.enhanceSuccessEffect4 = transform.FindChild("EnhanceSuccessEffect").FindChild("Sub4").gameObject;
		this.enhanceSuccessLabel = transform.FindChild("ResultLabel").FindChild("SuccessLabel").GetComponent<UISprite>();
		this.enhanceFailLabel = transform.FindChild("ResultLabel").FindChild("FailLabel").GetComponent<UISprite>();
		this.enhanceEffect.SetActive(false);
		this.enhanceSuccessLabel.transform.localPosition = Vector3.zero;
		this.enhanceSuccessLabel.alpha = 0f;
		this.enhanceSuccessEffect2.alpha = 0f;
		this.enhanceFailLabel.transform.localPosition = Vector3.zero;
		this.enhanceFailLabel.alpha = 0f;
		transform = base.transform.FindChild("EnhanceInfoPanel").FindChild("EnhanceEffectInfo").FindChild("MainEffectInfo");
		this.mainEffectValue_Label = transform.FindChild("MainEffectValue").GetComponent<UILabel>();
		this.mainEffectEnhanceValue_Label = transform.FindChild("MainEffectEnhanceValue").GetComponent<UILabel>();
		transform = base.transform.FindChild("EnhanceInfoPanel").FindChild("EnhanceEffectInfo").FindChild("SubEffectInfo");
		// Index 0 is never filled, and the loop in Init_SubEffectInfo only reads 1 to 5.
		this.subEffect_Label = new UILabel[6];
		this.subEffect_Label[1] = transform.FindChild("SubEffect1").GetComponent<UILabel>();
		this.subEffect_Label[2] = transform.FindChild("SubEffect2").GetComponent<UILabel>();
		this.subEffect_Label[3] = transform.FindChild("SubEffect3").GetComponent<UILabel>();
		this.subEffect_Label[4] = transform.FindChild("SubEffect4").GetComponent<UILabel>();
		this.subEffect_Label[5] = transform.FindChild("SubEffect5").GetComponent<UILabel>();
		this.subEffectAddNotice = base.transform.FindChild("EnhanceInfoPanel").FindChild("EnhanceEffectInfo").FindChild("SubEffectAddNotice").gameObject;
		this.lunaAmount_Label = base.transform.FindChild("EnhanceInfoPanel").FindChild("LunaInfo").FindChild("LunaAmount_Label").GetComponent<UILabel>();
		this.enhanceStartButton = base.transform.FindChild("EnhanceInfoPanel").FindChild("EnhancStartButton").gameObject;
		this.enhanceStartButton_Spr = this.enhanceStartButton.GetComponent<UISprite>();
		this.closeButton = base.transform.FindChild("CloseButton").gameObject;
		
		// The handlers forward the clicked GameObject, and both click methods toggle that object's
		// collider to block repeat taps.
		UIEventListener.Get(this.closeButton).onClick = delegate(GameObject go)
		{
			this.Click_CloseButton(go);
		};
		UIEventListener.Get(this.enhanceStartButton).onClick = delegate(GameObject go)
		{
			this.Click_EnhanceStart(go);
		};
	}

	/// <summary>
	/// Entry point for opening the popup, and also the refresh step after a successful enhancement.
	/// The notice is hidden first because Init_SubEffectInfo only ever switches it on. The price
	/// panel is shown first because Init_ItemInfoPanel only hides it at the level cap.
	/// </summary>
	public void PopupOn_Init(player_equipmentNeo _equNeoInfo, player_card _baseCard)
	{
		this.baseCard = _baseCard;
		this.enhancedEquNeo = _equNeoInfo;
		this.subEffectAddNotice.SetActive(false);
		this.enhancePrice.SetActive(true);
		this.Init_ItemInfoPanel();
		this.Init_MainEffectInfo();
		this.Init_SubEffectInfo();
	}

	/// <summary>
	/// Shows the icon, the name with the current enhance level, and the cost of the next step.
	/// Single throws if the equipment id is missing from the reference list or appears in it more
	/// than once.
	/// </summary>
	private void Init_ItemInfoPanel()
	{
		this.equipmentNeoIcon.GetComponent<EquipmentNeoIconCtr>().InInven_UpdateIcon(this.enhancedEquNeo);
		this.equNeoNameAndEnhance_Label.text = InitGameManager.Ins.data_ref_equipmentNeo_list.Where((ref_equipmentNeo r) => r.equipment_id == this.enhancedEquNeo.equipment_id).Single().name + "[10FF00](+" + this.enhancedEquNeo.enhance_level + ")";
		// Level 15 is the cap, and at the cap neither the price nor the start button is shown.
		if (this.enhancedEquNeo.enhance_level < 15)
		{
			// These defaults are always overwritten by the two queries. Each query needs exactly
			// one matching row, or Single throws.
			int enhance_cost = 5000;
			float rare_cost_rate = 1f;
			enhance_cost = (from r in InitGameManager.Ins.data_ref_equipmentNeo_enhance_list
			where r.enhance_level == this.enhancedEquNeo.enhance_level
			select r).Single<ref_equipmentNeo_enhance>().enhance_cost;
			rare_cost_rate = (from r in InitGameManager.Ins.data_ref_equipmentNeo_enhance_list
			where r.equNeo_rare == this.enhancedEquNeo.rare_type
			select r).Single<ref_equipmentNeo_enhance>().rare_cost_rate;
			// Cost is the base cost of the current level times the rarity rate. For example, 5000
			// × 1.2 = 6000, which is shown as "6,000".
			float num = (float)enhance_cost * rare_cost_rate;
			this.enhancePrice_Label.text = num.ToString("N0");
			this.enhanceStartButton.SetActive(true);
		}
		else
		{
			this.enhanceStartButton.SetActive(false);
			this.enhancePrice.SetActive(false);
		}
	}

	/// <summary>
	/// Computes the current main-effect value from the item's base value, its enhance level and its
	/// main-effect level, then shows the preview value for one more level. Types 1 to 3 scale by a
	/// per-rarity rate, while types 4 and 5 add a flat per-rarity step. Any other type leaves num3
	/// at 0 and the value label untouched.
	/// </summary>
	private void Init_MainEffectInfo()
	{
		float num = 0f;
		int num2 = 0;
		float num3 = 0f;
		int enh_addvalue = (from r in InitGameManager.Ins.data_ref_equipmentNeo_list
		where r.equipment_id == this.enhancedEquNeo.equipment_id
		select r).Single<ref_equipmentNeo>().enh_addvalue;
		if (this.enhancedEquNeo.main_effect_type == 1)
		{
			num = (from r in InitGameManager.Ins.data_ref_EquNeo_LevelEffect
			where r.rare_type == this.enhancedEquNeo.rare_type
			select r).Single<ref_EquNeo_LevelEffect>().type1_atk;
			// Multiplicative formula. For example, with value 100, enhance level 3, add value 10,
			// rate 0.05 and main level 3, the result is (100 + 30) × (1 + 0.05 × 2) = 143.
			num3 = (float)(this.enhancedEquNeo.main_effect_value + this.enhancedEquNeo.enhance_level * enh_addvalue) * (1f + num * (float)(this.enhancedEquNeo.main_effect_level - 1));
			this.mainEffectValue_Label.text = "공격력 [FFFE00]+" + num3.ToString("N0");
		}
		else if (this.enhancedEquNeo.main_effect_type == 2)
		{
			num = (from r in InitGameManager.Ins.data_ref_EquNeo_LevelEffect
			where r.rare_type == this.enhancedEquNeo.rare_type
			select r).Single<ref_EquNeo_LevelEffect>().type2_def;
			num3 = (float)(this.enhancedEquNeo.main_effect_value + this.enhancedEquNeo.enhance_level * enh_addvalue) * (1f + num * (float)(this.enhancedEquNeo.main_effect_level - 1));
			this.mainEffectValue_Label.text = "방어력 [FFFE00]+" + num3.ToString("N0");
		}
		else if (this.enhancedEquNeo.main_effect_type == 3)
		{
			num = (from r in InitGameManager.Ins.data_ref_EquNeo_LevelEffect
			where r.rare_type == this.enhancedEquNeo.rare_type
			select r).Single<ref_EquNeo_LevelEffect>().type3_hp;
			num3 = (float)(this.enhancedEquNeo.main_effect_value + this.enhancedEquNeo.enhance_level * enh_addvalue) * (1f + num * (float)(this.enhancedEquNeo.main_effect_level - 1));
			this.mainEffectValue_Label.text = "체력 [FFFE00]+" + num3.ToString("N0");
		}
		else if (this.enhancedEquNeo.main_effect_type == 4)
		{
			num2 = (from r in InitGameManager.Ins.data_ref_EquNeo_LevelEffect
			where r.rare_type == this.enhancedEquNeo.rare_type
			select r).Single<ref_EquNeo_LevelEffect>().type4_speed;
			// Additive formula. For example, with value 20, enhance level 3, add value 2, step 1
			// and main level 3, the result is 20 + 6 + 2 = 28.
			num3 = (float)(this.enhancedEquNeo.main_effect_value + this.enhancedEquNeo.enhance_level * enh_addvalue + num2 * (this.enhancedEquNeo.main_effect_level - 1));
			this.mainEffectValue_Label.text = "공격속도 [FFFE00]+" + num3.ToString("N0");
		}
		else if (this.enhancedEquNeo.main_effect_type == 5)
		{
			num2 = (from r in InitGameManager.Ins.data_ref_EquNeo_LevelEffect
			where r.rare_type == this.enhancedEquNeo.rare_type
			select r).Single<ref_EquNeo_LevelEffect>().type5_cri;
			num3 = (float)(this.enhancedEquNeo.main_effect_value + this.enhancedEquNeo.enhance_level * enh_addvalue + num2 * (this.enhancedEquNeo.main_effect_level - 1));
			this.mainEffectValue_Label.text = "치명타 [FFFE00]+" + num3.ToString("N0");
		}
		// This threshold is tested against sub_effect_grade, not enhance_level. When it is not
		// reached, the preview is the current value plus one level's add value, so 143 + 10 shows
		// "+ 153".
		if (15 <= this.enhancedEquNeo.sub_effect_grade)
		{
			this.mainEffectEnhanceValue_Label.text = string.Empty;
		}
		else
		{
			this.mainEffectEnhanceValue_Label.text = "+ " + (num3 + (float)enh_addvalue).ToString("N0");
		}
		// Shown again after each server round trip, in Co_Click_EnhanceStart.
		this.lunaAmount_Label.text = UserDataManager.Ins.userData.luna.ToString("N0");
	}

	/// <summary>
	/// Looks up each of the five sub-effect ids with SingleOrDefault. An id that has no row leaves
	/// that slot null and blanks its label.
	/// </summary>
	private void Init_SubEffectInfo()
	{
		ref_equipmentNeo_sub_effect[] array = new ref_equipmentNeo_sub_effect[6];
		array[1] = (from r in InitGameManager.Ins.data_ref_equipmentNeo_sub_effect
		where r.sub_effect_id == this.enhancedEquNeo.sub_effect1
		select r).SingleOrDefault<ref_equipmentNeo_sub_effect>();
		array[2] = (from r in InitGameManager.Ins.data_ref_equipmentNeo_sub_effect
		where r.sub_effect_id == this.enhancedEquNeo.sub_effect2
		select r).SingleOrDefault<ref_equipmentNeo_sub_effect>();
		array[3] = (from r in InitGameManager.Ins.data_ref_equipmentNeo_sub_effect
		where r.sub_effect_id == this.enhancedEquNeo.sub_effect3
		select r).SingleOrDefault<ref_equipmentNeo_sub_effect>();
		array[4] = (from r in InitGameManager.Ins.data_ref_equipmentNeo_sub_effect
		where r.sub_effect_id == this.enhancedEquNeo.sub_effect4
		select r).SingleOrDefault<ref_equipmentNeo_sub_effect>();
		array[5] = (from r in InitGameManager.Ins.data_ref_equipmentNeo_sub_effect
		where r.sub_effect_id == this.enhancedEquNeo.sub_effect5
		select r).SingleOrDefault<ref_equipmentNeo_sub_effect>();
		// Levels use the same 1-based indexing as the reference rows above.
		int[] array2 = new int[6];
		array2[1] = this.enhancedEquNeo.sub_effect1_level;
		array2[2] = this.enhancedEquNeo.sub_effect2_level;
		array2[3] = this.enhancedEquNeo.sub_effect3_level;
		array2[4] = this.enhancedEquNeo.sub_effect4_level;
		array2[5] = this.enhancedEquNeo.sub_effect5_level;
		for (int i = 1; i <= 5; i++)
		{
			if (array[i] == null)
			{
				this.subEffect_Label[i].text = null;
			}
			else
			{
				// Each value is basic_value + level × enh_addvalue. Types 1 to 4 are shown with
				// one decimal and a percent sign, while types 5, 11, 22, 33 and 44 are whole
				// numbers. For example, basic 2.5 at level 3 with add 0.5 gives "+4.0%". A type
				// not listed here keeps the label's earlier text.
				switch (array[i].sub_effect_type)
				{
				case 1:
					this.subEffect_Label[i].text = "[7CAEFF]공격력 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N1") + "%";
					break;
				case 2:
					this.subEffect_Label[i].text = "[7CAEFF]방어력 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N1") + "%";
					break;
				case 3:
					this.subEffect_Label[i].text = "[7CAEFF]체력 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N1") + "%";
					break;
				case 4:
					this.subEffect_Label[i].text = "[7CAEFF]공격속도 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N1") + "%";
					break;
				case 5:
					this.subEffect_Label[i].text = "[7CAEFF]치명타 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N0");
					break;
				case 11:
					this.subEffect_Label[i].text = "[7CAEFF]공격력 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N0");
					break;
				case 22:
					this.subEffect_Label[i].text = "[7CAEFF]방어력 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N0");
					break;
				case 33:
					this.subEffect_Label[i].text = "[7CAEFF]체력 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N0");
					break;
				case 44:
					this.subEffect_Label[i].text = "[7CAEFF]공격속도 [FFFE00]+" + (array[i].basic_value + (float)array2[i] * (float)array[i].enh_addvalue).ToString("N0");
					break;
				}
			}
		}
		// Shows the notice at levels 2, 5, 8, 11 and 14, since each gives a remainder of 2 when
		// divided by 3.
		if (this.enhancedEquNeo.enhance_level % 3 == 2)
		{
			this.subEffectAddNotice.SetActive(true);
		}
	}

	/// <summary>
	/// The collider is disabled during the click and re-enabled before returning. Because the popup
	/// object is deactivated in between, the button still responds the next time the popup opens.
	/// </summary>
	private void Click_CloseButton(GameObject go)
	{
		go.collider.enabled = false;
		base.StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		base.gameObject.SetActive(false);
		go.collider.enabled = true;
	}

	/// <summary>
	/// Locks the back key, both colliders and both buttons before deciding anything. The two
	/// early-exit branches restore exactly what was locked, and Co_Click_EnhanceStart restores
	/// everything on its own paths.
	/// </summary>
	private void Click_EnhanceStart(GameObject go)
	{
		InitGameManager.Ins.backKeyWork = false;
		go.collider.enabled = false;
		this.closeButton.collider.enabled = false;
		base.StartCoroutine(EffectManager.Ins.ClickButton(go));
		this.enhanceStartButton_Spr.gameObject.SetActive(false);
		this.closeButton.SetActive(false);
		if (15 <= this.enhancedEquNeo.enhance_level)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EQUIPMENTNEO_MAX_ENHANCE, null);
			this.enhanceStartButton_Spr.gameObject.SetActive(true);
			this.closeButton.SetActive(true);
			this.closeButton.collider.enabled = true;
			go.collider.enabled = true;
			InitGameManager.Ins.backKeyWork = true;
		}
		else
		{
			// This check compares luna against the level's base enhance_cost, without the rarity
			// rate used for the displayed price. When the balance is short, the user is offered
			// the luna shop.
			if (UserDataManager.Ins.userData.luna < (from r in InitGameManager.Ins.data_ref_equipmentNeo_enhance_list
			where r.enhance_level == this.enhancedEquNeo.enhance_level
			select r).Single<ref_equipmentNeo_enhance>().enhance_cost)
			{
				PopUpManager.Instance.PopUp_YesORNo(Message.Ins.SHOP_NO_LUNA, new UIEventListener.VoidDelegate(ShopDataManager.Ins.LoadShopForLuna));
				this.enhanceStartButton_Spr.gameObject.SetActive(true);
				this.closeButton.SetActive(true);
				this.closeButton.collider.enabled = true;
				go.collider.enabled = true;
				InitGameManager.Ins.backKeyWork = true;
			}
			else
			{
				base.StartCoroutine(this.Co_Click_EnhanceStart(go));
			}
		}
	}

	/// <summary>
	/// Verifies the network, shows the in-progress effect and posts the player and equipment uids.
	/// The reply is Base64-encoded JSON holding an "enhancedEquNeo" list and a "success" list.
	/// </summary>
	private IEnumerator Co_Click_EnhanceStart(GameObject go)
	{
		yield return base.StartCoroutine(SceneManager.Ins.VerifyNetworkState());
		this.enhanceEffect.SetActive(true);
		int player_uid = UserDataManager.Ins.player_uid;
		string send_url = Define.Ins.serverPath + "page/EquipmentNeo/LOGIC_enhanceEquipmentNeo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", player_uid);
		form.AddField("equipment_uid", this.enhancedEquNeo.equipment_uid);
		WWW www = new WWW(send_url, form);
		yield return www;
		// When the request fails, the else branch below restores the buttons, colliders and back
		// key.
		if (www.error == null)
		{
			// Refreshes the top info bar before the luna label is read, so that the label can show
			// the balance after the server's charge.
			yield return base.StartCoroutine(CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.CrUpdateTopinfo());
			this.lunaAmount_Label.text = UserDataManager.Ins.userData.luna.ToString("N0");
			string serializeString = Common.Base64Decode(www.text);
			Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
			player_equipmentNeo eqNeoResult = new player_equipmentNeo();
			int enhSuccess = -1;
			// Each entry overwrites the same object, so if the list has several entries the last
			// one wins. An empty list leaves a default item.
			foreach (IDictionary data in ((IList)reader["enhancedEquNeo"]))
			{
				eqNeoResult.equipment_uid = Convert.ToInt32(data["equipment_uid"].ToString());
				eqNeoResult.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				eqNeoResult.equipment_id = Convert.ToInt32(data["equipment_id"].ToString());
				eqNeoResult.equipment_type = Convert.ToInt32(data["equipment_type"].ToString());
				eqNeoResult.attribute = Convert.ToInt32(data["attribute"].ToString());
				eqNeoResult.rare_type = Convert.ToInt32(data["rare_type"].ToString());
				eqNeoResult.main_effect_value = Convert.ToInt32(data["main_effect_value"].ToString());
				eqNeoResult.main_effect_type = Convert.ToInt32(data["main_effect_type"].ToString());
				eqNeoResult.main_effect_level = Convert.ToInt32(data["main_effect_level"].ToString());
				eqNeoResult.main_effect_exp = Convert.ToInt32(data["main_effect_exp"].ToString());
				eqNeoResult.sub_effect_grade = Convert.ToInt32(data["sub_effect_grade"].ToString());
				eqNeoResult.sub_effect1 = Convert.ToInt32(data["sub_effect1"].ToString());
				eqNeoResult.sub_effect1_level = Convert.ToInt32(data["sub_effect1_level"].ToString());
				eqNeoResult.sub_effect2 = Convert.ToInt32(data["sub_effect2"].ToString());
				eqNeoResult.sub_effect2_level = Convert.ToInt32(data["sub_effect2_level"].ToString());
				eqNeoResult.sub_effect3 = Convert.ToInt32(data["sub_effect3"].ToString());
				eqNeoResult.sub_effect3_level = Convert.ToInt32(data["sub_effect3_level"].ToString());
				eqNeoResult.sub_effect4 = Convert.ToInt32(data["sub_effect4"].ToString());
				eqNeoResult.sub_effect4_level = Convert.ToInt32(data["sub_effect4_level"].ToString());
				eqNeoResult.sub_effect5 = Convert.ToInt32(data["sub_effect5"].ToString());
				eqNeoResult.sub_effect5_level = Convert.ToInt32(data["sub_effect5_level"].ToString());
				eqNeoResult.enhance_level = Convert.ToInt32(data["enhance_level"].ToString());
				eqNeoResult.set_effect = Convert.ToInt32(data["set_effect"].ToString());
				eqNeoResult.card_reinforced = Convert.ToInt32(data["card_reinforced"].ToString());
			}
			// rt_type 1 means success and 0 means failure. If the list is empty, enhSuccess stays
			// -1 and the error branch runs.
			foreach (IDictionary successweb in ((IList)reader["success"]))
			{
				enhSuccess = Convert.ToInt32(successweb["rt_type"].ToString());
			}
			// Holds the in-progress effect on screen for at least one second before the result is
			// shown.
			yield return new WaitForSeconds(1f);
			switch (enhSuccess)
			{
			case 0:
				this.enhanceEffect.SetActive(false);
				// Failure leaves enhancedEquNeo unchanged and only plays the fail animation.
				base.StartCoroutine(this.EnhanceEffect_Ctr(enhSuccess));
				break;
			case 1:
				// The delegate finishes before PopupOn_Init, which replaces enhancedEquNeo, so the
				// animation and the checks below see the new level.
				yield return base.StartCoroutine(this.Init_AfterEnhance_inEnhancePopup.Invoke());
				this.PopupOn_Init(eqNeoResult, this.baseCard);
				this.enhanceEffect.SetActive(false);
				base.StartCoroutine(this.EnhanceEffect_Ctr(enhSuccess));
				break;
			case -1:
				PopUpManager.Instance.displayerPopup_ReadyToTouch("네트워크 에러", null);
				break;
			}
			// EnhanceEffect_Ctr runs alongside this wait rather than being awaited, so the buttons
			// return about one second after the result starts playing.
			yield return new WaitForSeconds(1f);
			// Uses the level after any rebuild, so reaching level 15 keeps the start button
			// hidden.
			if (this.enhancedEquNeo.enhance_level < 15)
			{
				this.enhanceStartButton_Spr.gameObject.SetActive(true);
			}
			else
			{
				this.enhanceStartButton_Spr.gameObject.SetActive(false);
			}
			this.closeButton.SetActive(true);
			this.closeButton.collider.enabled = true;
			go.collider.enabled = true;
			InitGameManager.Ins.backKeyWork = true;
		}
		else
		{
			this.enhanceEffect.SetActive(false);
			PopUpManager.Instance.displayerPopup_ReadyToTouch("네트워크 에러", null);
			this.enhanceStartButton_Spr.gameObject.SetActive(true);
			this.closeButton.SetActive(true);
			this.closeButton.collider.enabled = true;
			go.collider.enabled = true;
			InitGameManager.Ins.backKeyWork = true;
		}
	}

	/// <summary>
	/// Plays the result animation. Success emits particles, raises the success label while its
	/// scale tweens in from 1.5 and fades it out after 1 second, and sweeps the flash sprite
	/// diagonally. Failure runs the same label motion on the fail label.
	/// </summary>
	private IEnumerator EnhanceEffect_Ctr(int enhSuccess)
	{
		// Positions are reset because the previous run left the labels 60 units up.
		this.enhanceSuccessLabel.transform.localPosition = Vector3.zero;
		this.enhanceFailLabel.transform.localPosition = Vector3.zero;
		if (enhSuccess == 1)
		{
			base.StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ITEM_GET_960102));
			// By the time this runs on success, enhancedEquNeo already holds the returned item, so
			// this matches the step that reaches level 5.
			if (this.enhancedEquNeo.enhance_level == 5)
			{
				MessengerDataManager.Ins.GiveMessengerMissionClearReward(8);
			}
			this.enhanceSuccessEffect.particleSystem.Emit(5);
			this.enhanceSuccessEffect3.particleSystem.Emit(1);
			this.enhanceSuccessEffect4.particleSystem.Emit(15);
			this.enhanceSuccessLabel.alpha = 1f;
			this.enhanceSuccessEffect2.alpha = 1f;
			// The flash starts at the top-left and, after 0.6 seconds, moves to the bottom-right
			// over 0.2 seconds while fading out.
			this.enhanceSuccessEffect2.transform.localPosition = new Vector3(-50f, 50f, 0f);
			HOTween.To(this.enhanceSuccessLabel.transform, 1.5f, new TweenParms().Prop("localPosition", Vector3.up * 60f).Ease(EaseType.EaseOutCirc));
			HOTween.From(this.enhanceSuccessLabel.transform, 1.5f, new TweenParms().Prop("localScale", Vector3.one * 1.5f).Ease(EaseType.EaseOutElastic));
			HOTween.To(this.enhanceSuccessLabel, 0.5f, new TweenParms().Prop("alpha", 0f).Delay(1f));
			HOTween.To(this.enhanceSuccessEffect2.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(50f, -50f, 0f)).Ease(EaseType.Linear).Delay(0.6f));
			HOTween.To(this.enhanceSuccessEffect2, 0.2f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.Linear).Delay(0.6f));
			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			base.StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_ITEM_GET_960103));
			this.enhanceFailLabel.alpha = 1f;
			HOTween.To(this.enhanceFailLabel.transform, 1.5f, new TweenParms().Prop("localPosition", Vector3.up * 60f).Ease(EaseType.EaseOutCirc));
			HOTween.From(this.enhanceFailLabel.transform, 1.5f, new TweenParms().Prop("localScale", Vector3.one * 1.5f).Ease(EaseType.EaseOutElastic));
			HOTween.To(this.enhanceFailLabel, 0.5f, new TweenParms().Prop("alpha", 0f).Delay(1f));
			yield return new WaitForSeconds(0.5f);
		}
		// Called after half a second on both success and failure.
		OperatorDataManager.Ins.OperatorNoticePopup(null);
		yield break;
	}
}
