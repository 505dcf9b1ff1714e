/*
 * Runs a confirmation popup for expanding the equipment inventory. Confirm greys out and disables
 * both buttons, then either offers the lon shop when the balance is below 6 or posts the player
 * uid to the server. The reply is Base64-encoded JSON whose status decides which message is shown.
 * Cancel, request errors and handled replies all destroy the popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;
using UnityEngine;

public class EquipmentNeoInvenExpandCtr : MonoBehaviour
{
	private const int REQUIRE_LON = 6;

	private GameObject cancel_Button;

	private GameObject confirm_Button;

	/// <summary>
	/// The owner sets this; it is invoked without a null check when the server reports success.
	/// </summary>
	public Init_AfterInvenExpend_Delegate Init_AfterInvenExpend_inInvenExpendminiPopup;

	public delegate IEnumerator Init_AfterInvenExpend_Delegate();

	private void Awake()
	{
		cancel_Button = base.transform.FindChild("CancelButton").gameObject;
		confirm_Button = base.transform.FindChild("ConfirmButton").gameObject;
		UIEventListener.Get(cancel_Button).onClick = Click_Cancel;
		UIEventListener.Get(confirm_Button).onClick = Click_Confirm;
	}

	private void Start()
	{
		base.transform.localPosition = Vector3.zero;
		base.transform.localScale = Vector3.one;
	}

	private void Click_Confirm(GameObject go)
	{
		// Disabling both colliders blocks a second submission or a cancel while the request is in
		// flight.
		go.collider.enabled = false;
		cancel_Button.collider.enabled = false;
		go.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
		cancel_Button.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		// A balance of 5 opens the shop prompt and closes this popup, while 6 or more sends the
		// request.
		if (UserDataManager.Ins.userData.lon < 6)
		{
			PopUpManager.Instance.PopUp_YesORNo(Message.Ins.SHOP_NO_LON, ShopDataManager.Ins.LoadShopForLon);
			go.GetComponent<BoxCollider>().enabled = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			StartCoroutine(Co_Click_Confirm(go));
		}
	}

	private IEnumerator Co_Click_Confirm(GameObject go)
	{
		int player_uid = UserDataManager.Ins.player_uid;
		string send_url = Define.Ins.serverPath + "page/EquipmentNeo/invenExpendEquipmentNeo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("player_uid", player_uid);
		WWW www = new WWW(send_url, form);
		// An error response closes the popup and ends the coroutine.
		yield return www;
		if (www.error != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			yield break;
		}
		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		Return_status ep = new Return_status();
		IList data1 = (IList)reader["data1"];
		// With several entries the last one wins, and an empty list leaves the default status.
		foreach (IDictionary data in data1)
		{
			ep.rt_type = Convert.ToInt32(data["rt_type"].ToString());
			ep.rt_desc = data["rt_desc"].ToString();
		}
		switch (ep.rt_type)
		{
		case 0:
			break;
		case 1:
			// The inventory refresh completes before the success message appears.
			yield return StartCoroutine(Init_AfterInvenExpend_inInvenExpendminiPopup());
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EQUIPMENTNEO_INVEN_EXPEND, null);
			break;
		case -1:
			// Status -1 shows the server's own text, and status 0 shows nothing.
			PopUpManager.Instance.displayerPopup_ReadyToTouch(ep.rt_desc, null);
			break;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void Click_Cancel(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
