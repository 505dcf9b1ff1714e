/*
 * Fills a purchase confirmation dialog for a gacha entry or a master-coin item, and records the
 * chosen currency and price in the GachaDataManager singleton. Awake caches the child widgets and
 * wires both buttons. UpdateConfirm or UpdateMCConfirm must run before OK is tapped, because
 * ClickOk branches on the moneyType they stored and passes the cached _ref_gacha or _ref_mc to the
 * purchase call. Either button disables its collider, plays a click effect and destroys the
 * dialog.
 */
using UnityEngine;

public class GachaConfirmCtr : MonoBehaviour {
	private const float DISCOUNT_RATE_OF_ONCE_MORE_11 = 0.0f;
	
	Model.ref_gacha _ref_gacha;
	Model.ref_mc _ref_mc;
	
	GameObject confirm;
	
	GameObject go_ButtonOk;
	GameObject go_ButtonCancel;
	
	UILabel labelTitle;
	UILabel labelExplain2;
	UILabel labelAmount;
	
	UISprite spriteMoney;
	
	/// <summary>
	/// Set by the caller before UpdateConfirm, and only consulted for 11-draw entries of gacha_type
	/// 2 and 3.
	/// </summary>
	public bool isOnceMore_11;

	/// <summary>
	/// Children are looked up by fixed names under "Confirm". If one is missing, FindChild returns
	/// null and the member access that follows throws, so renaming prefab children breaks the
	/// dialog.
	/// </summary>
	void Awake () {
		confirm 			= transform.FindChild("Confirm").gameObject;
		
		go_ButtonOk 		= transform.FindChild("Confirm").FindChild("ButtonOk").gameObject;
		go_ButtonCancel 	= transform.FindChild("Confirm").FindChild("ButtonCancel").gameObject;
		
		labelTitle 			= confirm.transform.FindChild("labelTitle").GetComponent<UILabel>();
		labelExplain2 		= confirm.transform.FindChild("labelExplain2").GetComponent<UILabel>();
		labelAmount 		= confirm.transform.FindChild("labelAmount").GetComponent<UILabel>();
		
		spriteMoney 		= confirm.transform.FindChild("spriteMoney").GetComponent<UISprite>();
		
		UIEventListener.Get(go_ButtonOk).onClick 		= ClickOk;
		UIEventListener.Get(go_ButtonCancel).onClick 	= ClickCancel;
	}
	
	/// <summary>
	/// Any gacha_type other than 1 to 4 changes only the title. GachaDataManager's moneyType and
	/// moneyAmount then keep whatever an earlier call wrote, and ClickOk and the server request use
	/// those values.
	/// </summary>
	public void UpdateConfirm(Model.ref_gacha ref_gacha) {
		_ref_gacha = ref_gacha;
		
		labelTitle.text = _ref_gacha.gacha_name.ToString();
		
		switch (_ref_gacha.gacha_type) {
		case 1:
			spriteMoney.spriteName 		= _ref_gacha.money_type.ToString();
			spriteMoney.MakePixelPerfect();
		
			GachaDataManager.Ins.moneyType 	= _ref_gacha.money_type;

			labelExplain2.text = Message.Ins.GACHA_ARE_YOU_CONFIRM;
			// The draw count is the friend points divided by 100 and truncated. For example, 750
			// points give 7 draws priced 700, and 99 points give 0 draws priced 0.
			if (_ref_gacha.gacha_id == 791005 && UserDataManager.Ins.userData.friend_point < 1000)
			{
				int friendPointGachaCount = UserDataManager.Ins.userData.friend_point/100;
				
				labelTitle.text = "일반 "+friendPointGachaCount+"회";
				labelAmount.text = (friendPointGachaCount*100).ToString("N0");
				GachaDataManager.Ins.moneyAmount = friendPointGachaCount*100;
				labelExplain2.text = "을(를) 사용해서 [FFFE00]"+friendPointGachaCount+"회 [FFFFFF]뽑으시겠습니까?";
			}
			else
			{
				labelAmount.text = _ref_gacha.money_amount.ToString("N0");
				GachaDataManager.Ins.moneyAmount = _ref_gacha.money_amount;
			}
			break;
		case 2:
			// A single draw with gacha_property 0 uses the first currency the user can pay with:
			// at least 10 mileage, else at least one ticket, else the listed price. With 12
			// mileage and 3 tickets, mileage wins and the stored amount is 10.
			if (_ref_gacha.gacha_count == (int)1) {
				if (_ref_gacha.gacha_property == (int)0) {
					if (UserDataManager.Ins.userData.gacha_mileage >= 10) {
						labelAmount.text = "마일리지";
						labelAmount.transform.localPosition = new Vector3(55, 24, 0);
						spriteMoney.spriteName = string.Empty;
						GachaDataManager.Ins.moneyType 		= 710108;
						GachaDataManager.Ins.moneyAmount 	= 10;
					} else if (UserDataManager.Ins.userData.gacha_ticket > 0) {
						labelAmount.text = "1";
						spriteMoney.spriteName 				= "gacha_ticket_icon";
						GachaDataManager.Ins.moneyType 		= 720101;
						GachaDataManager.Ins.moneyAmount 	= 1;
					} else {
						labelAmount.text = _ref_gacha.money_amount.ToString("N0");
						spriteMoney.spriteName 				= _ref_gacha.money_type.ToString();
						GachaDataManager.Ins.moneyType 		= _ref_gacha.money_type;
						GachaDataManager.Ins.moneyAmount 	= _ref_gacha.money_amount;
					}
				} else {
					labelAmount.text = _ref_gacha.money_amount.ToString("N0");
					spriteMoney.spriteName = _ref_gacha.money_type.ToString();
					GachaDataManager.Ins.moneyType 		= _ref_gacha.money_type;
					GachaDataManager.Ins.moneyAmount 	= _ref_gacha.money_amount;
				}
			} else if (_ref_gacha.gacha_count == (int)11) {
				if (isOnceMore_11) {
					var recountedPrice = (int)(_ref_gacha.money_type * (1 - DISCOUNT_RATE_OF_ONCE_MORE_11));
					labelAmount.text = _ref_gacha.money_amount.ToString("N0");
				} else {
					labelAmount.text = _ref_gacha.money_amount.ToString("N0");
				}
				
				spriteMoney.spriteName = _ref_gacha.money_type.ToString();
				
				GachaDataManager.Ins.moneyType = _ref_gacha.money_type;
				GachaDataManager.Ins.moneyAmount = _ref_gacha.money_amount;
			}
			
			labelExplain2.text = Message.Ins.GACHA_ARE_YOU_CONFIRM;
		break;
			
		// gacha_type 3 follows exactly the rules of type 2.
		case 3:
			if (_ref_gacha.gacha_count == (int)1) {
				if (_ref_gacha.gacha_property == (int)0) {
					if (UserDataManager.Ins.userData.gacha_mileage >= 10) {
						labelAmount.text = "마일리지";
						labelAmount.transform.localPosition = new Vector3(55, 24, 0);
						spriteMoney.spriteName = string.Empty;
						GachaDataManager.Ins.moneyType = 710108;
						GachaDataManager.Ins.moneyAmount = 10;
					} else if (UserDataManager.Ins.userData.gacha_ticket > 0) {
						labelAmount.text = "1";
						spriteMoney.spriteName = "gacha_ticket_icon";
						GachaDataManager.Ins.moneyType = 720101;
						GachaDataManager.Ins.moneyAmount = 1;
					} else {
						labelAmount.text = _ref_gacha.money_amount.ToString("N0");
						spriteMoney.spriteName = _ref_gacha.money_type.ToString();
						GachaDataManager.Ins.moneyType = _ref_gacha.money_type;
						GachaDataManager.Ins.moneyAmount = _ref_gacha.money_amount;
					}
				} else {
					labelAmount.text = _ref_gacha.money_amount.ToString("N0");
					spriteMoney.spriteName = _ref_gacha.money_type.ToString();
					GachaDataManager.Ins.moneyType = _ref_gacha.money_type;
					GachaDataManager.Ins.moneyAmount = _ref_gacha.money_amount;
				}
			} else if (_ref_gacha.gacha_count == (int)11) {
				if (isOnceMore_11) {
					var recountedPrice = (int)(_ref_gacha.money_type * (1 - DISCOUNT_RATE_OF_ONCE_MORE_11));
					labelAmount.text = _ref_gacha.money_amount.ToString("N0");
				} else {
					labelAmount.text = _ref_gacha.money_amount.ToString("N0");
				}
				
				spriteMoney.spriteName = _ref_gacha.money_type.ToString();
				
				GachaDataManager.Ins.moneyType = _ref_gacha.money_type;
				GachaDataManager.Ins.moneyAmount = _ref_gacha.money_amount;
			}
			
			labelExplain2.text = Message.Ins.GACHA_ARE_YOU_CONFIRM;
		break;
		
		// gacha_type 4 always takes the listed currency and price, with no balance checks.
		case 4:
			labelExplain2.text = Message.Ins.GACHA_ARE_YOU_CONFIRM;
			labelAmount.text = _ref_gacha.money_amount.ToString("N0");
			spriteMoney.spriteName = _ref_gacha.money_type.ToString();
			GachaDataManager.Ins.moneyType = _ref_gacha.money_type;
			GachaDataManager.Ins.moneyAmount = _ref_gacha.money_amount;
		break;
		}
	}
	
	/// <summary>
	/// Leaves _ref_gacha untouched. Both mc_type cases store 710106, and that is the only moneyType
	/// for which ClickOk uses _ref_mc. The amount uses plain ToString, so unlike "N0" it has no
	/// thousands separators.
	/// </summary>
	public void UpdateMCConfirm(Model.ref_mc ref_mc) {
		_ref_mc = ref_mc;
		
		labelTitle.text = _ref_mc.mc_name.ToString();
		
		switch (_ref_mc.mc_type) {
		case 1:
			labelExplain2.text = Message.Ins.GACHA_MC_ARE_YOU_CONFIRM;
			labelAmount.text = _ref_mc.sell_amount.ToString();
			spriteMoney.spriteName = "710106";
		
			GachaDataManager.Ins.moneyType = 710106;
			GachaDataManager.Ins.moneyAmount = _ref_mc.sell_amount;
			break;
		case 2:
			labelExplain2.text = Message.Ins.GACHA_MC_ARE_YOU_CONFIRM;
			labelAmount.text = _ref_mc.sell_amount.ToString();
			spriteMoney.spriteName = "710106";
			
			GachaDataManager.Ins.moneyType = 710106;
			GachaDataManager.Ins.moneyAmount = _ref_mc.sell_amount;
		break;
		}
	}
	
	/// <summary>
	/// The collider is disabled first, so a second tap cannot start another purchase before the
	/// dialog is gone. Balance checks compare against the stored moneyAmount, except friend points,
	/// which only need at least 100. A moneyType with no case starts nothing, but the dialog is
	/// still destroyed.
	/// </summary>
	void ClickOk(GameObject go) {
		go.GetComponent<BoxCollider>().enabled 	= false;
	
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		switch (GachaDataManager.Ins.moneyType) {
		case 710103://FP
			if (UserDataManager.Ins.userData.friend_point < 100) {
				PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NO_FP, null);
			} else {
				GachaDataManager.Ins.BuyGacha(_ref_gacha);
			}
			break;
		case 710105:
			if (UserDataManager.Ins.userData.lon < GachaDataManager.Ins.moneyAmount) {
				//상점으로 이동할 수 있는 팝업
				PopUpManager.Instance.PopUp_YesORNo(Message.Ins.AWAKE_NORON, ShopDataManager.Ins.LoadShopForLon);
			} else {
				GachaDataManager.Ins.BuyGacha(_ref_gacha);
			}
			break;
		case 710106:
			// On a shortfall no purchase starts; the yes answer runs LoadCardDeck.
			if (UserDataManager.Ins.userData.master_coin < GachaDataManager.Ins.moneyAmount) {
				PopUpManager.Instance.PopUp_YesORNo(Message.Ins.GACHA_NO_MC, LoadCardDeck);
			} else {
				GachaDataManager.Ins.BuyGachaForMC(_ref_mc);
			}
			break;
		// Mileage and tickets need no check here, since UpdateConfirm only chose them when the
		// balance sufficed.
		case 710108://마일리지
			GachaDataManager.Ins.BuyGacha(_ref_gacha);
			break;
		case 720101://초보자용 티켓
			GachaDataManager.Ins.BuyGacha(_ref_gacha);
			break;
		}
		
		// The purchase coroutines run on GachaDataManager, so destroying the dialog does not stop
		// them. The click-effect coroutine belongs to this component and ends with it.
		if (gameObject != null) {
			Destroy(gameObject);
		}
	}
	
	void ClickCancel(GameObject go) {
		go.GetComponent<BoxCollider>().enabled 	= false;
		
		StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		
		if (gameObject != null) {
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Yes-callback of the master-coin popup, where go is the tapped button. It sets mainSceneType
	/// to NO_MC before loading CardInvenScene, then destroys the object two levels above the
	/// button.
	/// </summary>
	void LoadCardDeck(GameObject go) {
		go.GetComponent<BoxCollider>().enabled 	= false;
		
		CardDeckDataManager.Ins.mainSceneType 	= State.MAIN_SCENE_TYPE.NO_MC;
		
		SceneManager.Ins.LoadScene("CardInvenScene");
		
		Destroy(go.transform.parent.parent.gameObject);
	}
}
