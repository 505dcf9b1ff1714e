using UnityEngine;
using System.Collections;

/// <summary>
/// Sells the store's products (Lon packs, flat and other packages) through the phone's billing
/// service. A paid purchase is handed, with its receipt, to the game server through
/// ShopDataManager.SetInAppDataAndVerify, which checks it and only then gives the goods; an unpaid
/// one shows that the purchase was cancelled.
/// </summary>
public class GoogleInAppManager : MonoBehaviour
{
	private static GoogleInAppManager instance = null;

	public static GoogleInAppManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(GoogleInAppManager)) as GoogleInAppManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_GoogleInAppManager");
				instance = go.AddComponent(typeof(GoogleInAppManager)) as GoogleInAppManager;
			}

			return instance;
		}
	}

	/// <summary>
	/// True from the request of a purchase until the store and the server have answered, so that a
	/// second tap does not start a second purchase.
	/// </summary>
	private bool isPurchasing = false;

	void OnApplicationQuit()
	{
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Asks the store to sell productID (the store's sku, e.g. "lon33first", "fat_flat_30_days").
	/// </summary>
	public void GetProductDataFromGooglePlay(string productID)
	{
		if (isPurchasing)
		{
			return;
		}

		StartCoroutine(CoPurchase(productID));
	}

	private IEnumerator CoPurchase(string productID)
	{
		isPurchasing = true;
		SceneManager.Ins.WaitSpr_On_Off(true);

		bool isAnswered = false;
		Model.purchase_info purchase = new Model.purchase_info();

		Services.Billing.Purchase(productID, delegate(Services.BillingPurchase answer)
		{
			purchase.result = answer.paid ? "OK" : "CANCEL";
			purchase.orderId = answer.orderId;
			purchase.sku = answer.sku;
			purchase.purchaseData = answer.purchaseData;
			purchase.signature = answer.signature;
			isAnswered = true;
		});

		while (!isAnswered)
		{
			yield return null;
		}

		SceneManager.Ins.WaitSpr_On_Off(false);

		if (purchase.result != "OK")
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.LON_BUY_CANCEL, null);
			isPurchasing = false;
			yield break;
		}

		// The receipt goes to the server, which checks it; the goods are given only on its answer.
		yield return StartCoroutine(ShopDataManager.Ins.SetInAppDataAndVerify(purchase.orderId, purchase.sku, purchase.purchaseData, purchase.signature));

		isPurchasing = false;
	}
}
