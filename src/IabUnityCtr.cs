using UnityEngine;
using System.Linq;
using Model;

/// <summary>
/// Receiver of verified in-app purchases, on the scene's IAB_UNITY object. Once the game server has
/// accepted a purchase's receipt, GetIDFromIAB hands the purchased product to the request that
/// gives its goods: Lon packs, the packages of the shop and lobby, and the popup shop's goods.
/// </summary>
public class IabUnityCtr : MonoBehaviour
{
	public void GetIDFromIAB(string sku)
	{
		// A first purchase has its own product id ending in "first"; both give the same Lon pack.
		string lonSku = sku.EndsWith("first") ? sku.Substring(0, sku.Length - "first".Length) : sku;
		int lonItemId = LonItemId(lonSku);

		if (lonItemId != 0)
		{
			ref_shop refShop = InitGameManager.Ins.data_ref_shop.Single(r => r.item_id == lonItemId);
			StartCoroutine(ShopDataManager.Ins.CoBuyLon(refShop));
		}
		else if (sku.EndsWith("_flat_30_days"))
		{
			StartCoroutine(ShopDataManager.Ins.Buy_FlatPackage(sku));
		}
		else if (sku.StartsWith("growup_pack"))
		{
			StartCoroutine(ShopDataManager.Ins.Buy_GrowUpPackage(sku));
		}
		else if (sku.StartsWith("doubledouble_pack"))
		{
			StartCoroutine(ShopDataManager.Ins.Buy_DoubleDoublePackage(sku));
		}
		else if (sku.StartsWith("blazbluecollabor_pack"))
		{
			StartCoroutine(ShopDataManager.Ins.Buy_BlazBlueCollaborPackage(sku));
		}
		else if (sku.StartsWith("chaoscollabor_pack"))
		{
			StartCoroutine(ShopDataManager.Ins.Buy_ChaosCollaborPackage(sku));
		}
		else if (sku.StartsWith("recommand"))
		{
			StartCoroutine(ShopDataManager.Ins.Buy_RecommandPackage(sku));
		}
		else if (PopupShopManager.Ins.Swich_ItemID_FromGoogleGoodsID(sku) != 0)
		{
			// The popup shop greys out the button that bought the goods.
			StartCoroutine(PopupShopManager.Ins.Buy_PopupshopPackage(sku, PopupShopManager.Ins.off_BuyButton));
		}
	}

	/// <summary>
	/// Shop item id of a Lon pack product, as the shop asks the store for them; 0 for other
	/// products.
	/// </summary>
	int LonItemId(string aLonSku)
	{
		switch (aLonSku)
		{
		case "lon33":
			return 783007;
		case "lon55":
			return 783006;
		case "lon99":
			return 783005;
		case "lon330":
			return 783004;
		case "lon550":
			return 783003;
		case "lon990":
			return 783002;
		default:
			return 0;
		}
	}
}
