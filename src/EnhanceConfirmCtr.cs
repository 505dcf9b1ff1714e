/*
 * Runs the confirm panel for enhancing a base card with up to ten material cards. UpdateConfirmCtr
 * stores the cards and shows the total price, which is a per-card price looked up by the base
 * card's rarity and enhance count, times the material count. On Confirm, if any material card has
 * a skill above level 1, the player must accept a yes/no popup first. Then CoClickConfirm checks
 * the network, grants a mission reward and runs RequestEnhance. RequestEnhance sums a bonus ratio,
 * posts the card uids, decodes the reply, drops used materials from inventory, shows a success,
 * fail or error result, resets shared enhance state and destroys this panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using System.Linq;
using JsonFx.Json;

public class EnhanceConfirmCtr : MonoBehaviour
{
	public EnhanceConfirmCtr()
	{
	}

	private GameObject go_LabelPrice;
	private GameObject go_ConfirmButton;
	private GameObject go_CancelButton;
	private GameObject go_labelWarning;

	private Model.player_card _baseCardInfo;
	/// <summary>
	/// Ten slots, where index i matches materialCardSlot(i+1), and an empty slot is null.
	/// UpdateConfirmCtr replaces this array with the caller's, and every loop here reads indices 0
	/// to 9, so the array passed in needs at least ten entries.
	/// </summary>
	private Model.player_card[] _materialCardInfo = new Model.player_card[10];

	/// <summary>
	/// True while RequestEnhance runs, so a second call ends at once instead of sending another
	/// request. It is cleared on a network error and at the end.
	/// </summary>
	private bool isEnhanceActive;

	void Awake()
	{
		// Children are found by fixed names under this panel, and the warning label starts hidden.
		go_LabelPrice = transform.FindChild("Price").FindChild("Label_ConfirmPrice").gameObject;
		go_ConfirmButton = transform.FindChild("ConfirmButton").gameObject;
		go_CancelButton = transform.FindChild("CancelButton").gameObject;
		go_labelWarning = transform.FindChild("labelWarning").gameObject;
		go_labelWarning.SetActive(false);
		UIEventListener.Get(go_ConfirmButton).onClick = ClickConfirm;
		UIEventListener.Get(go_CancelButton).onClick = ClickCancel;
	}

	// enhance 조건을 충족시켰을 때 Instantiate됨
	public void UpdateConfirmCtr(Model.player_card baseCardInfo, Model.player_card[] materialCardInfo)
	{
		// Both click paths and the price read these fields, so this must run before the player can
		// press Confirm.
		_baseCardInfo = baseCardInfo;
		_materialCardInfo = materialCardInfo;

		UpdateEnhancePrice();
	}


	// 강화필요한 총 가격을 구해오는 함수
	private void UpdateEnhancePrice()
	{
		// 재료카드 합계 : 기본카드 => [레어도 + enhance 횟수]에 따른 price.
		int tRarity = _baseCardInfo.rare_type;
		// Single throws unless the price table has exactly one row for this rarity and enhance
		// count.
		int tEnhanceCount = _baseCardInfo.enhance_cnt;

		// 레어도와 강화 횟수에 해당하는 재료카드 1장당 가격.
		int tPrice = InitGameManager.Ins.data_Ref_enhancePrice.Where
			(r => (r.rare_type == tRarity && r.enhance_count == tEnhanceCount)).
				Select(r => r.price).Single();

		// The count comes from CardDeckDataManager, not from the non-null slots here. For example,
		// a per-card price of 1500 with 3 materials gives 4500, shown as "4,500".
		int totalPrice = tPrice * CardDeckDataManager.Ins.materialCardCount;
		go_LabelPrice.GetComponent<UILabel>().text = totalPrice.ToString("#,##0");
	}


	private void ClickConfirm(GameObject go)
	{
		// Turning off the collider blocks repeat clicks while the check or the popup is pending.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// Check Activated To Enter
		for (int i = 0; i < 10; i++)
		{
			if (_materialCardInfo[i] != null)
			{
				var chCard = _materialCardInfo[i];
				// If a material card's skill levels are not both 1, only the Yes callback starts
				// CoClickConfirm. The button is turned back on, so after No the player can click
				// again.
				if (chCard.skill1_level != 1 || chCard.skill2_level != 1)
				{
					PopUpManager.Instance.PopUp_YesORNo(Message.Ins.AWAKE_MATERIAL_CARD_ENHANCED_NOTICE, (goYesButton) =>
					{
						StartCoroutine(CoClickConfirm(go));
					});
					go.collider.enabled = true;
					return;
				}
			}
		}
		// This is reached only when every non-null material has both skill levels at 1.
		StartCoroutine(CoClickConfirm(go));
	}

	// 강화버튼 클릭이벤트
	private IEnumerator CoClickConfirm(GameObject go)
	{
		// The network check must finish before the reward is given and the request is sent.
		yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());

		#region [용병단 이벤트] 강화
		// The reward call with 4 runs before the request, whatever the enhance result turns out to
		// be.
		MessengerDataManager.Ins.GiveMessengerMissionClearReward(4);
		#endregion

		yield return StartCoroutine(RequestEnhance());

		// 강화에 사용된 카드들 Destroy.
		for (int i = 0; i < 10; i++)
		{
			if (_materialCardInfo[i] != null)
			{
				// This clears slot i in both slot tables and destroys the card object at
				// EnhanceCard/MaterialCard/materialCardSlot(i+1)/(card_uid).
				CardDeckDataManager.Ins.cardDeckManager.enhanceManager.go_MaterialCard[i] = null;
				CardDeckDataManager.Ins.materialCardSlot[i] = 0;
				Destroy(GameObject.Find("EnhanceCard").transform.FindChild("MaterialCard").FindChild("materialCardSlot" + (i + 1)).FindChild(_materialCardInfo[i].card_uid.ToString()).gameObject);
			}
		}

	}

	// 취소버튼 클릭이벤트
	private void ClickCancel(GameObject go)
	{
		// The panel closes without sending anything, and the stored card data goes with it.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));

		if (this.gameObject != null)
		{
			Destroy(this.gameObject);
		}
	}
		
	private IEnumerator RequestEnhance()
	{
		if (isEnhanceActive)
			yield break;

		isEnhanceActive = true;

		#region 강화 성공수치 계산
		// Each material adds the table bonus for the pair of base rarity and material rarity. Ids
		// that start with "12" count double if their attribute matches the base card, or 1.5 times
		// if not. Example: bonuses of 0.4 on a matching "12" card and 0.3 on another card give 0.8
		// + 0.3 = 1.1.
		float tempEnhanceBonusRatio = 0;
		for (int i = 0; i < _materialCardInfo.Length; i++)
		{
			var targetCard = _materialCardInfo[i];
			if (targetCard == null)
			{
				continue;
			}
	
			float tRatio = 0f;
			tRatio =
				InitGameManager.Ins.data_Ref_enhanceProbability.Where(
					r => (r.base_rare_type == _baseCardInfo.rare_type && r.sub_rare_type == targetCard.rare_type)).
					Select(r => r.bonus).Single();

			// Substring throws if the card id has fewer than two digits.
			if (targetCard.card_id.ToString().Substring(0, 2) == "12")
			{
				if (targetCard.attribute == _baseCardInfo.attribute)
				{
					tRatio *= 2;
				}
				else
				{
					tRatio *= 1.5f;
				}
			}

			tempEnhanceBonusRatio = tempEnhanceBonusRatio + tRatio;
		}

		// 재료카드별 수치의 합산이 1 미만일 경우 0으로 처리한다.
		if(tempEnhanceBonusRatio < 1)
		{
			// A total below 1 counts as 0. For example, 0.4 + 0.5 = 0.9 reaches CreateFail as 0.
			tempEnhanceBonusRatio = 0;
		}
		#endregion

		yield return null;

		string send_url = Define.Ins.serverPath + "page/Enhance/GetEnhanceInfo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("puid", UserDataManager.Ins.player_uid);
		form.AddField("bcuid", _baseCardInfo.card_uid);	// 베이스 카드 uid

		// Ten fields, mcuid1 to mcuid10, are always sent, with 0 for an empty slot.
		for (int i = 0; i < 10; i++)
		{
			if (_materialCardInfo[i] != null)
				form.AddField("mcuid" + (i + 1), _materialCardInfo[i].card_uid);
			else
				form.AddField("mcuid" + (i + 1), 0);
		}
		form.AddField("materialCardCount", CardDeckDataManager.Ins.materialCardCount);

		WWW www = new WWW(send_url, form);
		yield return www;

		// On a transport error the flag is cleared and the method returns before the reset and
		// destroy, so the panel stays open.
		if (www.error != null)
		{
			SceneManager.Ins.FailToLoadData();
			isEnhanceActive = false;
			yield break;
		}

		// Deserializing 전 인코딩된 문자열을 디코딩 한다.
		string serializeString = Common.Base64Decode(www.text);

		// The Base64-decoded text is JSON: data1 holds the status rows and data2 holds the base
		// card after the enhance.
		var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		Model.Return_status tStatus = new Model.Return_status();
		var data1 = (IList)reader["data1"];
		// If data1 has several rows, the last one wins. If it has none, rt_type keeps its default
		// of 0.
		foreach (IDictionary data in data1)
		{
			// return_status 업데이트
			tStatus.rt_type = System.Convert.ToInt32(data["rt_type"].ToString());
			tStatus.rt_desc = data["rt_desc"].ToString();
		}

		//////////////////////////////////////////////////
		// 강화의 결과가 성공이든 실패든 강화 수행 후 기본 카드 정보와 재료카드 정보 받음.

		//강화 후 data2 (enhance 후 기본카드정보 전달 (cnt, bpoint, status))
		Model.player_card afterCardInfo = FromWeb.GetPlCardInfoFromIlist((IList)reader["data2"]).Single();

		//강화 전 기본카드 정보
		Model.player_card beforeCardInfo = _baseCardInfo;

		//강화에 사용했떤 재료카드를 인벤토리에서 제거할 수 있게 CardDataManager에 정보 넘겨줌.
		Model.player_card materialCardInfo = null;
		// Materials leave the local inventory only when rt_type is 0 or 1. With -1 or -2 they
		// stay.
		for (int i = 0; i < 10; i++)
		{
			if (_materialCardInfo[i] != null)
			{
				materialCardInfo = _materialCardInfo[i];
				switch (tStatus.rt_type)
				{
					case 0://0 강화 실패
						CardDataManager.Ins.RemoveCardInfo(materialCardInfo.card_uid);
						break;
					case 1://1 강화 성공
						CardDataManager.Ins.RemoveCardInfo(materialCardInfo.card_uid);
						break;
					case -2://-2 기본카드의 강화회수가 0이하(강화실패)
						break;
					case -1://-1 강화불가능 또는 엔피크리티컬.. 등 프로시져에서만 체크하는 에러
						break;
				}
			}
		}

		////////////////////////////////////////////////////
		switch (tStatus.rt_type)
		{
			// A fail result gets the server's updated card and the bonus ratio, and a success
			// result gets the card before and after. For -1 and -2 the server's message is shown,
			// and any other value shows nothing.
			case 0://0 강화 실패
				#region 카드 강화 실패
				CreateFail(afterCardInfo, tempEnhanceBonusRatio);
				break;
			#endregion
			case 1://1 강화 성공
				#region 카드 강화 성공
				CreateSuccess(beforeCardInfo, afterCardInfo);
				break;
			#endregion
			case -2://-2 기본카드의 강화회수가 0이하(강화실패)
			case -1://-1 강화불가능 또는 엔피크리티컬.. 등 프로시져에서만 체크하는 에러
				#region 팝업으로 에러 알림
				PopUpManager.Instance.displayerPopup_ReadyToTouch(tStatus.rt_desc, null);
				break;
			#endregion
		}

		////////////////////////////////////////////////////

		// 강화 관련 값 초기화.
		CardDeckDataManager.Ins.materialCardCount = 0;
		// These resets run for every outcome once a reply has been read.
		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.totalPrice = 0;


		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.go_EnhanceProbability.GetComponent<UILabel>().text = string.Empty;
		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.go_EnhanceProbabilityPlus.GetComponent<UILabel>().text = string.Empty;

		CardDeckDataManager.Ins.cardDeckManager.enhanceManager.materialCardOrder = 0;

		// Player 덱에 현재 강화된 카드가 셋팅되어 있다면 ( InDeck ) 데이터를 강화된 카드로 교체.
		if (_baseCardInfo.cardDeckInState == State.CARDDECK_LIST.INDECK)
		{
			// If the base card is in the player's deck, its deck entry is replaced with the
			// server's updated card.
			CardDeckDataManager.Ins.cardDeckManager.cardDeckInfoManager.UpdateDeckCardAfterEnhance(afterCardInfo, CardDeckDataManager.Ins.numberOfSlot);
		}

		GameObject.Find("PF_TopInfoMain(Clone)").GetComponent<TopInfoCtr>().UpdateTopInfo();

		// The flag is cleared before the panel is destroyed.
		isEnhanceActive = false;

		if (this.gameObject != null)
		{
			Destroy(this.gameObject);
		}

	}

	private void CreateSuccess(Model.player_card beforeCardInfo, Model.player_card afterCardInfo)
	{
		// The result panel is placed at the top panel's origin with unit scale. The component is
		// added and filled at once, so its Awake runs before the card data arrives.
		GameObject copy = Instantiate(PrefabManager.Ins.PF_EnhanceSuccess) as GameObject;
		copy.transform.parent = SceneManager.Ins.topPanel.transform;
		copy.transform.localPosition = Vector3.zero;
		copy.transform.localScale = new Vector3(1, 1, 1);

		EnhanceSuccessCtr success = copy.AddComponent<EnhanceSuccessCtr>();
		success.UpdateCardInfo(beforeCardInfo, afterCardInfo);
	}

	private void CreateFail(Model.player_card baseCardInfo, float aBonusPoint)
	{
		GameObject copy = Instantiate(PrefabManager.Ins.PF_EnhanceFail) as GameObject;
		copy.transform.parent = SceneManager.Ins.topPanel.transform;
		copy.transform.localPosition = Vector3.zero;
		copy.transform.localScale = new Vector3(1, 1, 1);

		EnhanceFailCtr fail = copy.AddComponent<EnhanceFailCtr>();
		fail.UpdateFailInfo(baseCardInfo, aBonusPoint);
	}

}
