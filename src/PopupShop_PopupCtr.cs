using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Model;

/// <summary>
/// Popup shop window: the goods of one package (random offers, the four-star draw offer, the offer
/// after a defeat, the rank-up bonus store and the enhance-card discount), each with its items,
/// counts and price. Buying goes to the store's billing with the goods' product id; the popup shop
/// manager finishes the purchase and greys out the goods' button. The bonus store's reward goods
/// are claimed instead of bought.
/// </summary>
public class PopupShop_PopupCtr : MonoBehaviour
{
	const int MAX_GOODS_ITEM = 5;

	GameObject mainPanel;
	GameObject close_Button;
	UILabel title_Label;
	UILabel explain_Label;

	List<ref_PopupShop_Sell> sellList = new List<ref_PopupShop_Sell>();

	void Awake()
	{
		mainPanel = transform.FindChild("MainPanel").gameObject;
		close_Button = mainPanel.transform.FindChild("Close_Button").gameObject;
		title_Label = mainPanel.transform.FindChild("Title_Label").GetComponent<UILabel>();
		explain_Label = mainPanel.transform.FindChild("Explain_Label").GetComponent<UILabel>();

		UIEventListener.Get(close_Button).onClick = Click_CloseButton;
	}

	#region Init : one per package kind

	/// <summary>Random offers shown during battles (packages 101 to 104).</summary>
	public void Init_Shop101(List<ref_PopupShop_Sell> aSellList)
	{
		Init_Goods(aSellList, Message.Ins.POPUPSHOP_EXPLAIN_TEXT);
	}

	public void Init_Shop102(List<ref_PopupShop_Sell> aSellList)
	{
		Init_Goods(aSellList, Message.Ins.POPUPSHOP_EXPLAIN_TEXT);
	}

	public void Init_Shop103(List<ref_PopupShop_Sell> aSellList)
	{
		Init_Goods(aSellList, Message.Ins.POPUPSHOP_EXPLAIN_TEXT);
	}

	public void Init_Shop104(List<ref_PopupShop_Sell> aSellList)
	{
		Init_Goods(aSellList, Message.Ins.POPUPSHOP_EXPLAIN_TEXT);
	}

	/// <summary>The offer after a four-star card is drawn (package 201).</summary>
	public void Init_Shop201(List<ref_PopupShop_Sell> aSellList)
	{
		Init_Goods(aSellList, Message.Ins.POPUPSHOP_EXPLAIN_TEXT);
	}

	/// <summary>The offer after a defeat (package 501).</summary>
	public void Init_Shop501(List<ref_PopupShop_Sell> aSellList)
	{
		Init_Goods(aSellList, Message.Ins.POPUPSHOP_EXPLAIN_TEXT);
	}

	/// <summary>The rank-up bonus store (packages 315, 325, 335 and 345).</summary>
	public void Init_BonusStore_Shop300(List<ref_PopupShop_Sell> aSellList)
	{
		Init_Goods(aSellList, string.Empty);
	}

	/// <summary>The enhance-card discount of one attribute (packages 401 to 403).</summary>
	public void Init_ShopEnhanceCard(List<ref_PopupShop_Sell> aSellList)
	{
		Init_Goods(aSellList, Message.Ins.POPUPSHOP_EXPLAIN_TEXT);
	}

	#endregion

	/// <summary>
	/// The window's goods slots are Goods1, Goods2... under MainPanel/Goods, one per goods of the
	/// package; each shows the goods' name, price and up to five items with their counts.
	/// </summary>
	void Init_Goods(List<ref_PopupShop_Sell> aSellList, string aExplain)
	{
		sellList = aSellList ?? new List<ref_PopupShop_Sell>();

		title_Label.text = (sellList.Count > 0) ? sellList[0].shop_name : string.Empty;
		explain_Label.text = aExplain;

		Transform goodsRoot = mainPanel.transform.FindChild("Goods");
		for (int i = 0; i < sellList.Count; i++)
		{
			ref_PopupShop_Sell goods = sellList[i];
			Transform goodsSlot = goodsRoot.FindChild("Goods" + (i + 1));

			goodsSlot.FindChild("Name_Label").GetComponent<UILabel>().text = goods.shop_name;
			goodsSlot.FindChild("Price_Label").GetComponent<UILabel>().text = PriceText(goods);

			int[] itemIds = { goods.item1, goods.item2, goods.item3, goods.item4, goods.item5 };
			int[] itemNums = { goods.item1_num, goods.item2_num, goods.item3_num, goods.item4_num, goods.item5_num };
			for (int k = 0; k < MAX_GOODS_ITEM; k++)
			{
				Init_GoodsItem(goodsSlot.FindChild("Item" + (k + 1)), itemIds[k], itemNums[k]);
			}

			GameObject buy_Button = goodsSlot.FindChild("Buy_Button").gameObject;
			// Goods already bought once cannot be bought again.
			if (PopupShopManager.Ins.list_PopupShop_BuyLog.Exists(r => r.package_id == goods.package_id && r.item_id == goods.item_id))
			{
				buy_Button.collider.enabled = false;
				buy_Button.GetComponent<UISprite>().color = new Color32(150, 150, 150, 255);
			}
			else
			{
				UIEventListener.Get(buy_Button).onClick = delegate(GameObject go) { Click_BuyButton(go, goods); };
			}
		}
	}

	/// <summary>
	/// An item id of 0 is an empty item slot. Memory pieces show their card; other items show the
	/// sprite named after their id.
	/// </summary>
	void Init_GoodsItem(Transform aItemSlot, int aItemId, int aItemNum)
	{
		if (aItemId == 0)
		{
			aItemSlot.gameObject.SetActive(false);
			return;
		}

		aItemSlot.gameObject.SetActive(true);
		aItemSlot.FindChild("Num_Label").GetComponent<UILabel>().text = "x" + aItemNum.ToString("N0");

		ref_summongacha_memory piece = InitGameManager.Ins.ref_summongacha_memory.FirstOrDefault(x => x.piece_id == aItemId);
		if (piece != null)
		{
			aItemSlot.FindChild("Sprite").gameObject.SetActive(false);
			GameObject goPiece = aItemSlot.FindChild("PF_Memory_Piece").gameObject;
			goPiece.SetActive(true);
			goPiece.AddComponent<SummongachaMemoryPiece>().Init(piece, aItemNum);
		}
		else
		{
			aItemSlot.FindChild("Sprite").GetComponent<UISprite>().spriteName = aItemId.ToString();
		}
	}

	string PriceText(ref_PopupShop_Sell aGoods)
	{
		if (IsBonusReward(aGoods.item_id))
		{
			return "FREE";
		}
		return "\\" + aGoods.cash_price.ToString("N0");
	}

	/// <summary>
	/// The bonus store's reward goods (787011, 787021, 787031, 787041) are given for reaching the
	/// rank, not sold.
	/// </summary>
	bool IsBonusReward(int aItemId)
	{
		return aItemId == 787011 || aItemId == 787021 || aItemId == 787031 || aItemId == 787041;
	}

	void Click_BuyButton(GameObject go, ref_PopupShop_Sell aGoods)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		if (IsBonusReward(aGoods.item_id))
		{
			go.collider.enabled = false;
			StartCoroutine(PopupShopManager.Ins.Give_BonusShop_Goods(aGoods.package_id));
			return;
		}

		string googleGoodsID = GoogleGoodsID(aGoods.item_id);
		if (googleGoodsID == null)
		{
			return;
		}

		// The manager greys this button out once the purchase has gone through.
		PopupShopManager.Ins.off_BuyButton = go;
		GoogleInAppManager.Instance.GetProductDataFromGooglePlay(googleGoodsID);
	}

	/// <summary>
	/// The store's product id of goods, the reverse of PopupShopManager.Swich_ItemID_FromGoogleGoodsID;
	/// null for goods the store does not sell.
	/// </summary>
	string GoogleGoodsID(int aItemId)
	{
		switch (aItemId)
		{
		case 786011: return "enhance_card_package_1_knife";
		case 786012: return "enhance_card_package_1_gun";
		case 786013: return "enhance_card_package_1_cannon";
		case 786021: return "enhance_card_package_2_knife";
		case 786022: return "enhance_card_package_2_gun";
		case 786023: return "enhance_card_package_2_cannon";
		case 786031: return "piece_package_50";
		case 786032: return "piece_package_150";
		case 786041: return "gacha_package_knife";
		case 786042: return "gacha_package_gun";
		case 786043: return "gacha_package_cannon";
		case 786051: return "burning_package1_1hour";
		case 786052: return "burning_package1_2hour";
		case 786061: return "knife_enhance_card_package_rare2";
		case 786062: return "knife_enhance_card_package_rare3";
		case 786063: return "gun_enhance_card_package_rare2";
		case 786064: return "gun_enhance_card_package_rare3";
		case 786065: return "cannon_enhance_card_package_rare2";
		case 786066: return "cannon_enhance_card_package_rare3";
		case 787012: return "rankup_15_lon250";
		case 787022: return "rankup_25_lon750";
		case 787032: return "rankup_35_lon1000";
		case 787042: return "rankup_45_lon1300";
		default: return null;
		}
	}

	/// <summary>
	/// Closing gives up the offer for the day, so the player is asked first.
	/// </summary>
	void Click_CloseButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		PopUpManager.Instance.PopUp_YesORNo(Message.Ins.POPUP_SHOP_NOTICE, ClosePopupShop);
	}

	void ClosePopupShop(GameObject go)
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// The question after a purchase, whose goods wait in the station: Confirm closes the question
	/// and the shop.
	/// </summary>
	public void Click_inAskMoveStation_ConfirmButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		Destroy(go.transform.parent.gameObject);
		Destroy(gameObject);
	}

	/// <summary>
	/// Move goes to the main scene, which opens the station when popupShop_StationOn is set.
	/// </summary>
	public void Click_inAskMoveStation_MoveButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		PopupShopManager.Ins.popupShop_StationOn = true;
		SceneManager.Ins.LoadScene("MainScene");
		Destroy(gameObject);
	}
}
