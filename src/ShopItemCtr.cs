using UnityEngine;
using System.Linq;
using Model;
using State;

/// <summary>
/// One goods entry of the shop list: its picture, name, what it gives and its price. Goods sold
/// for game currency open the purchase confirmation; Lon packs are real-money goods and go straight
/// to the purchase, which the store's billing answers. A first purchase takes the first-purchase
/// discount when the goods have one. A VIP good shows what is left of its weekly limit at the
/// player's VIP level (ref_vip_benefit, less what getVIPBuy counts bought); with none left it is
/// refused.
/// </summary>
public class ShopItemCtr : MonoBehaviour
{
	// Currency ids, which are also the names of their sprites.
	const int MONEY_TYPE_FP = 710103;
	const int MONEY_TYPE_LUNA = 710104;
	const int MONEY_TYPE_LON = 710105;

	/// <summary>
	/// Assigned by the shop scene right after AddComponent; Start reads it.
	/// </summary>
	public ref_shop refShop { get; set; }

	bool isBuyFirst;
	int vipRemain;
	int finalMoneyType;
	int finalMoneyAmount;

	UILabel labelTitle;
	UILabel labelBonus;
	UISprite spriteItem;
	GameObject spriteFirst;
	GameObject buttonBuy;
	UILabel labelAmount;
	UISprite spriteMoney;

	void Awake()
	{
		labelTitle = transform.FindChild("labelTitle").GetComponent<UILabel>();
		labelBonus = transform.FindChild("labelBonus").GetComponent<UILabel>();
		spriteItem = transform.FindChild("spriteItem").GetComponent<UISprite>();
		spriteFirst = transform.FindChild("spriteFirst").gameObject;
		buttonBuy = transform.FindChild("buttonBuy").gameObject;
		labelAmount = buttonBuy.transform.FindChild("labelAmount").GetComponent<UILabel>();
		spriteMoney = buttonBuy.transform.FindChild("spriteMoney").GetComponent<UISprite>();

		UIEventListener.Get(buttonBuy).onClick = ClickButtonBuy;
	}

	void Start()
	{
		// Goods bought once before are listed in playerBuyFirst by their item id.
		isBuyFirst = !ShopDataManager.Ins.playerBuyFirst.Exists(x => x.buy_id == refShop.item_id);

		labelTitle.text = refShop.item_name;
		// Item pictures are named after their image id.
		spriteItem.spriteName = refShop.image_id.ToString();

		int discountRate = (isBuyFirst && refShop.init_discount_rate > 0) ? refShop.init_discount_rate : refShop.discount_rate;
		spriteFirst.SetActive(isBuyFirst && refShop.init_discount_rate > 0);

		switch ((ITEM_TYPE)refShop.shop_type)
		{
		case ITEM_TYPE.LUNA:
			labelBonus.text = BonusText(refShop.luna_bonus);
			break;
		case ITEM_TYPE.LON:
			labelBonus.text = BonusText(refShop.lon_bonus);
			break;
		case ITEM_TYPE.VIP:
			vipRemain = VIPRemain();
			labelBonus.text = vipRemain + "개 구입 가능";
			break;
		default:
			labelBonus.text = string.Empty;
			break;
		}

		if ((ITEM_TYPE)refShop.shop_type == ITEM_TYPE.LON)
		{
			// Real-money goods show their price in won and no currency sprite.
			finalMoneyType = 0;
			finalMoneyAmount = refShop.won_amount;
			labelAmount.text = "\\" + refShop.won_amount.ToString("N0");
			spriteMoney.alpha = 0f;
			return;
		}

		// Luna goods are bought with Lon (their luna_amount is what they give); other goods are
		// priced in one currency: Lon first, then Luna, then friend points.
		if ((ITEM_TYPE)refShop.shop_type == ITEM_TYPE.LUNA || refShop.lon_amount > 0)
		{
			finalMoneyType = MONEY_TYPE_LON;
			finalMoneyAmount = refShop.lon_amount;
		}
		else if (refShop.luna_amount > 0)
		{
			finalMoneyType = MONEY_TYPE_LUNA;
			finalMoneyAmount = refShop.luna_amount;
		}
		else
		{
			finalMoneyType = MONEY_TYPE_FP;
			finalMoneyAmount = refShop.FP_amount;
		}

		// A discount rate is a percentage off, e.g. 20 makes 100 Lon cost 80.
		finalMoneyAmount = finalMoneyAmount * (100 - discountRate) / 100;

		labelAmount.text = finalMoneyAmount.ToString("N0");
		spriteMoney.spriteName = finalMoneyType.ToString();
		spriteMoney.MakePixelPerfect();
	}

	string BonusText(int aBonus)
	{
		return (aBonus > 0) ? "+" + aBonus.ToString("N0") : string.Empty;
	}

	/// <summary>
	/// A tier's VIP goods are numbered (item id's last two digits) in the order the VIP benefits
	/// list their weekly limits: the premium ticket, the ★2, ★3 and ★4 enhance sets, Luna, the
	/// secret memory.
	/// </summary>
	int VIPRemain()
	{
		ref_vip_benefit benefit = InitGameManager.Ins.data_ref_vip_benefit.Single(x => x.vip_level == UserDataManager.Ins.userData.vip_level);
		player_vip_buy bought = ShopDataManager.Ins.playerVIPBuy.First();
		switch (refShop.item_id % 100)
		{
		case 1:
			return benefit.premium_ticket - bought.premium_ticket;
		case 2:
			return benefit.enhcard2 - bought.two_enhance_set;
		case 3:
			return benefit.enhcard3 - bought.three_enhance_set;
		case 4:
			return benefit.enhcard4 - bought.four_enhance_set;
		case 5:
			return benefit.luna - bought.luna_sell;
		default:
			return benefit.secret_memory - bought.secret_memory;
		}
	}

	void ClickButtonBuy(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		if ((ITEM_TYPE)refShop.shop_type == ITEM_TYPE.LON)
		{
			ShopDataManager.Ins.BuyItem(refShop, finalMoneyType, isBuyFirst);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		if ((ITEM_TYPE)refShop.shop_type == ITEM_TYPE.VIP && vipRemain <= 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NO_MORE_VIP_ITEM, null);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		GameObject goConfirm = Instantiate(PrefabManager.Ins.PF_Confirm) as GameObject;
		goConfirm.transform.parent = SceneManager.Ins.topPanel.transform;
		goConfirm.transform.localPosition = Vector3.zero;
		goConfirm.transform.localScale = Vector3.one;

		// The price fields must be set before UpdateConfirm, which shows and checks them.
		ShopItemConfirmCtr confirmCtr = goConfirm.AddComponent<ShopItemConfirmCtr>();
		confirmCtr.finalMoneyType = finalMoneyType;
		confirmCtr.finalMoneyAmount = finalMoneyAmount;
		confirmCtr.UpdateConfirm(refShop, isBuyFirst);

		go.GetComponent<BoxCollider>().enabled = true;
	}
}
