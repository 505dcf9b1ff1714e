using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

/// <summary>
/// Confirm popup of the card evolution: the base and material cards side by side and the warning
/// that the material card is used up. OK sends the evolution; on success the material card leaves
/// the local card list and the evolved card replaces the base card on the evolution screen.
/// </summary>
public class EvolutionConfirmCtr : MonoBehaviour {

	private GameObject go_BaseCard;
	private GameObject go_MaterialCard;
	private UILabel label_Warning;
	private GameObject cancelButton;
	private GameObject okButton;

	private Model.player_card _baseCardInfo;
	private Model.player_card _materialCardInfo;

	void Awake()
	{
		go_BaseCard = transform.FindChild("BaseCard").FindChild("pf_CardMini").gameObject;
		go_MaterialCard = transform.FindChild("MaterialCard").FindChild("pf_CardMini").gameObject;
		label_Warning = transform.FindChild("Label_Warning").GetComponent<UILabel>();
		cancelButton = transform.FindChild("CancelButton").gameObject;
		okButton = transform.FindChild("OKButton").gameObject;
		UIEventListener.Get(cancelButton).onClick = Click_Cancel;
		UIEventListener.Get(okButton).onClick = Click_OK;
	}

	public void UpdateConfirmCtr(Model.player_card baseCardInfo, Model.player_card materialCardInfo)
	{
		_baseCardInfo = baseCardInfo;
		_materialCardInfo = materialCardInfo;

		go_BaseCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(_baseCardInfo);
		go_MaterialCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfo(_materialCardInfo);

		label_Warning.text = CardDeckDataManager.Ins.EvolutionType == State.EVOLUTION_TYPE.FIXED_EVOLUTION
			? Message.Ins.FIXED_EVOLUTION_CONFIRM_WARNING
			: Message.Ins.EVOLUTION_CONFIRM_WARNING;
	}

	void Click_Cancel(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		Destroy(gameObject);
	}

	void Click_OK(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		cancelButton.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(RequestEvolution());
	}

	/// <summary>
	/// The answer's data1[0] holds rt_type (1 success, -1 refused with rt_desc) and data2 the
	/// evolved card.
	/// </summary>
	IEnumerator RequestEvolution()
	{
		SceneManager.Ins.WaitSpr_On_Off(true);

		string send_url = Define.Ins.serverPath + "page/Evolution/FixedEvolution.aspx";
		WWWForm form = new WWWForm();
		form.AddField("puid", UserDataManager.Ins.player_uid);
		form.AddField("bcuid", _baseCardInfo.card_uid);
		form.AddField("mcuid", _materialCardInfo.card_uid);
		form.AddField("etype", (int)CardDeckDataManager.Ins.EvolutionType);

		WWW www = new WWW(send_url, form);
		yield return www;

		SceneManager.Ins.WaitSpr_On_Off(false);

		if (www.error != null)
		{
			Destroy(gameObject);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> result = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		Model.Return_status returnStatus = new Model.Return_status();
		foreach (IDictionary dataset in (IList)result["data1"])
		{
			returnStatus.rt_type = Convert.ToInt32(dataset["rt_type"].ToString());
			returnStatus.rt_desc = dataset["rt_desc"].ToString();
		}

		if (returnStatus.rt_type != 1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(returnStatus.rt_desc, null);
			Destroy(gameObject);
			yield break;
		}

		Model.player_card afterCardInfo = FromWeb.GetPlCardInfoFromIlist((IList)result["data2"]).SingleOrDefault();

		CardDataManager.Ins.RemoveCardInfo(_materialCardInfo.card_uid);
		CardDataManager.Ins.RemoveCardInfo(_baseCardInfo.card_uid);
		CardDataManager.Ins.AddCardInfoData(afterCardInfo);
		CardDeckDataManager.Ins.cardDeckManager.cardDeckListManager.UpdateCardList();
		CardDeckDataManager.Ins.SaveCardDeck(0);
		CardDeckDataManager.Ins.cardDeckManager.topInfoCtr.UpdateTopInfo();

		// The evolution screen shows the evolved card as its new base card, with the material slot
		// emptied.
		FixedEvolutionManager fixedEvolutionManager = GameObject.Find("PF_FixedEvolution").GetComponent<FixedEvolutionManager>();
		fixedEvolutionManager.UpdateBaseCardInfo(afterCardInfo);
		fixedEvolutionManager.UpdateMaterialCardInfo(null);

		Destroy(gameObject);
	}
}
