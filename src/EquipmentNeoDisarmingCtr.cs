using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

/// <summary>
/// Mini popup asking to take a piece of equipment off its card. Confirm sends the request; on
/// success the equipment screen's callback refreshes the card and the inventory before the popup
/// closes.
/// </summary>
public class EquipmentNeoDisarmingCtr : MonoBehaviour
{
	/// <summary>
	/// The equipment to take off and the card wearing it; both are set before Start reads them.
	/// </summary>
	public Model.player_equipmentNeo disarming_equNeo;
	public Model.player_card baseCard;

	public Init_AfterReinforced_Delegate Init_AfterDisarming_inDisarmingminiPopup;

	UILabel disarmingQuestion_Label;
	GameObject cancel_Button;
	GameObject confirm_Button;

	void Awake()
	{
		disarmingQuestion_Label = transform.FindChild("DisarmingQuestion_Label").GetComponent<UILabel>();

		cancel_Button = transform.FindChild("CancelButton").gameObject;
		confirm_Button = transform.FindChild("ConfirmButton").gameObject;

		UIEventListener.Get(cancel_Button).onClick = Click_Cancel;
		UIEventListener.Get(confirm_Button).onClick = Click_Confirm;
	}

	void Start()
	{
		// Single throws if the reference table has no entry, or more than one, for this
		// equipment_id.
		disarmingQuestion_Label.text =
			InitGameManager.Ins.data_ref_equipmentNeo_list.Where(r => r.equipment_id == disarming_equNeo.equipment_id).Single().name + Message.Ins.EQUIPMENT_DISARMED_MSG;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
	}

	void Click_Cancel(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(gameObject);
	}

	void Click_Confirm(GameObject go)
	{
		// Both buttons are disabled before the request so a second tap cannot send it twice.
		go.collider.enabled = false;
		cancel_Button.collider.enabled = false;
		go.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
		cancel_Button.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		SceneManager.Ins.WaitSpr_On_Off(true);
		StartCoroutine(Co_Click_Confirm());
	}

	/// <summary>
	/// The request is the fitting request's counterpart: player, card and equipment uids; the Base64
	/// JSON answer's "data1" rows carry rt_type (1 done, -1 refused with rt_desc shown) and rt_desc.
	/// </summary>
	IEnumerator Co_Click_Confirm()
	{
		string send_url = Define.Ins.serverPath + "page/EquipmentNeo/disarmingEquipmentNeo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", UserDataManager.Ins.player_uid);
		form.AddField("card_uid", baseCard.card_uid);
		form.AddField("equipment_uid", disarming_equNeo.equipment_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			SceneManager.Ins.WaitSpr_On_Off(false);
			Destroy(gameObject);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		Model.Return_status Re_status = new Model.Return_status();

		foreach (IDictionary data in (IList)reader["data1"])
		{
			Re_status.rt_type = Convert.ToInt32(data["rt_type"].ToString());
			Re_status.rt_desc = data["rt_desc"].ToString();
		}

		switch (Re_status.rt_type)
		{
		case 1:
			yield return StartCoroutine(Init_AfterDisarming_inDisarmingminiPopup(baseCard, disarming_equNeo));
			break;
		case -1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Re_status.rt_desc, null);
			break;
		}

		Destroy(gameObject);
		SceneManager.Ins.WaitSpr_On_Off(false);
	}

	public delegate IEnumerator Init_AfterReinforced_Delegate(Model.player_card baseCard, Model.player_equipmentNeo disarming_equNeo);
}
