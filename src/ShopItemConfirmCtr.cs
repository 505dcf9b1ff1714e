/*
 * Shows a purchase confirmation for one shop item and, on OK, checks the player's balance in the
 * chosen currency before asking ShopDataManager to buy it. The caller sets finalMoneyType and
 * finalMoneyAmount, then calls UpdateConfirm to fill the labels and the currency sprite. Awake
 * must run first because it caches the child widgets and wires the two buttons. Both buttons
 * destroy this dialog object. The OK button also sends analytics through RecordOnToast when the
 * purchase uses type 710105.
 */
using UnityEngine;
using Model;
using JsonFx.Json;

public class ShopItemConfirmCtr : MonoBehaviour
{
    /// <summary>
    /// The item being confirmed. It is stored by UpdateConfirm and later passed to BuyItem and read
    /// for item_id in RecordOnToast.
    /// </summary>
    private ref_shop _ref_shop;
	/// <summary>
	/// Passed through unchanged to ShopDataManager.BuyItem. This class never reads it otherwise.
	/// </summary>
	private bool _isBuyFirst;
    
    private GameObject confirm;
    private GameObject go_ButtonOk;
    private GameObject go_ButtonCancel;
    private UILabel labelTitle;
    private UILabel labelExplain1;
    private UILabel labelExplain2;
    private UILabel labelAmount;
    private UISprite spriteMoney;
    /// <summary>
    /// Currency type code. It selects both the sprite in UpdateConfirm and the balance check in
    /// ClickOk, so it must be assigned before UpdateConfirm runs.
    /// </summary>
    public int finalMoneyType;
    /// <summary>
    /// Price in that currency. It is shown in labelAmount and compared against the player's balance
    /// on OK.
    /// </summary>
    public int finalMoneyAmount;
    
    /// <summary>
    /// Looks up children by fixed names under "Confirm". If any child or component is missing,
    /// FindChild or GetComponent returns null and a later access throws.
    /// </summary>
    void Awake()
    {
        confirm = transform.FindChild("Confirm").gameObject;
        go_ButtonOk=transform.FindChild("Confirm").FindChild("ButtonOk").gameObject;        
        go_ButtonCancel=transform.FindChild("Confirm").FindChild("ButtonCancel").gameObject;        
        labelTitle=confirm.transform.FindChild("labelTitle").GetComponent<UILabel>();
        labelExplain2=confirm.transform.FindChild("labelExplain2").GetComponent<UILabel>();
        labelAmount=confirm.transform.FindChild("labelAmount").GetComponent<UILabel>();
        spriteMoney=confirm.transform.FindChild("spriteMoney").GetComponent<UISprite>();
        UIEventListener.Get(go_ButtonOk).onClick=ClickOk;
        UIEventListener.Get(go_ButtonCancel).onClick=ClickCancel;
    }

    /// <summary>
    /// Copies the purchase context into fields and refreshes the visible text. The labels show only
    /// the values present at this call, so changing finalMoneyAmount afterwards does not update the
    /// display.
    /// </summary>
    public void UpdateConfirm(ref_shop ref_shop,bool isBuyFirst)
    {
	    _isBuyFirst=isBuyFirst;
        _ref_shop=ref_shop;
        labelTitle.text=_ref_shop.item_name;
        labelExplain2.text=Message.Ins.SHOP_ARE_YOU_CONFIRM;
        // The "N0" format adds group separators and drops decimals; for example, 25000 shows as
        // "25,000" under a culture that groups with commas.
        labelAmount.text=finalMoneyAmount.ToString("N0");
        // The sprite name is simply the type code as text. A type not listed here leaves the
        // sprite as it was.
        switch(finalMoneyType)
        {
            case 710104:
                spriteMoney.spriteName="710104";
                break;
            case 710105:
                spriteMoney.spriteName="710105";
                break;
            case 710103:
                spriteMoney.spriteName="710103";
                break;
            case 710109:
                spriteMoney.spriteName="710109";
                break;
        }
        // Resizes the sprite to the native size of the newly chosen image, so sprites of different
        // sizes don't stretch.
        spriteMoney.MakePixelPerfect();
    }

    /// <summary>
    /// Validates funds, then buys, logs analytics for type 710105, and closes the dialog. On
    /// insufficient funds, it opens a popup and destroys the dialog instead of buying.
    /// </summary>
    private void ClickOk(GameObject go)
    {
        // Disabling the collider stops a second tap from starting a duplicate purchase while the
        // dialog is still alive.
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        // Each listed type is compared to its own balance field on userData. A type with no case
        // here, such as 710109, skips the check and goes straight to BuyItem.
        switch (finalMoneyType)
        {
            case 710104:
                if (finalMoneyAmount > UserDataManager.Ins.userData.luna)
                {
                    // The Yes callback is ClickLuna on the ShopSceneManager found by name in the
                    // scene. If that object is absent, Find returns null and this line throws
                    // before the dialog is destroyed.
                    PopUpManager.Instance.PopUp_YesORNo(Message.Ins.SHOP_NO_LUNA, GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().ClickLuna);
                    Destroy(gameObject);
                    return;
                }
                break;
            case 710105:
                if (finalMoneyAmount > UserDataManager.Ins.userData.lon)
                {
                    PopUpManager.Instance.PopUp_YesORNo(Message.Ins.AWAKE_NORON, GameObject.Find("ShopSceneManager").GetComponent<ShopSceneManager>().ClickLon);
                    Destroy(gameObject);
                    SceneManager.Ins.SetGoogleAchievement("lon", finalMoneyAmount);
                    return;
                }
                break;
            case 710103:
                if (finalMoneyAmount > UserDataManager.Ins.userData.friend_point)
                {
                    // Unlike the other two cases, this popup gets no follow-up action.
                    PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NO_FP, null);
                    Destroy(gameObject);
                    return;
                }
                break;
        }
        // Buying happens only after every applicable balance check has passed. Each failing branch
        // has already returned above.
        ShopDataManager.Ins.BuyItem(_ref_shop, finalMoneyType, _isBuyFirst);
	    // Analytics are recorded only for purchases with type 710105, and only after BuyItem has
	    // been called.
	    if (finalMoneyType==710105)
	    {
		    RecordOnToast(_ref_shop.item_id);
	    }
		if (gameObject!=null)
		{
	        Destroy(gameObject);
		}
    }

    /// <summary>
    /// Plays the cancel effect and closes the dialog without buying anything.
    /// </summary>
    private void ClickCancel(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(EffectManager.Ins.ClickCancelButton(go));
		if (gameObject!=null)
		{
	        Destroy(gameObject);
		}
    }

	/// <summary>
	/// Maps a shop item id to one consumption event and one acquisition event. Each pair's amounts
	/// are fixed per id; for example, 782003 logs 50 consumed and 250000 acquired, with 50 as the
	/// last argument. Ids not listed log nothing.
	/// </summary>
	private void RecordOnToast(int item_id)
	{
		// Each case logs consumption first and acquisition second. For most ids, the last
		// acquisition argument equals the consumed amount.
		switch(item_id)
		{
			case 781001:
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 10, 10);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_POWER_CAPSULE", "1", 1, 10);
				break;
			case 781002: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 1, 1);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 1);
				break;
			case 781003: 
				// Unlike the neighbouring USE_LON cases, this case and the other odd-numbered ids
				// from 781003 through 781015 report consumption under "USE_CARDDECK".
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_CARDDECK", "0", 3, 3);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 3);
				break;
			case 781004: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 6, 6);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 6);
				break;
			case 781005: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_CARDDECK", "0", 10, 10);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 10);
				break;
			case 781006: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 15, 15);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 15);
				break;
			case 781007: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_CARDDECK", "0", 21, 21);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 21);
				break;
			case 781008: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 28, 28);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 28);
				break;
			case 781009: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_CARDDECK", "0", 36, 36);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 36);
				break;
			case 781010: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 45, 45);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 45);
				break;
			case 781011: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_CARDDECK", "0", 55, 55);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 55);
				break;
			case 781012: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 66, 66);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 66);
				break;
			case 781013: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_CARDDECK", "0", 78, 78);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 78);
				break;
			case 781014: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 91, 91);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 91);
				break;
			case 781015: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_CARDDECK", "0", 105, 105);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 105);
				break;
			case 781016: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 50, 50);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 50);
				break;
			case 781017: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 100, 100);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 100);
				break;
			case 781018: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 200, 200);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_CARD_DECK", "1", 1, 200);
				break;
			// In the 78200x ids, the acquired amount is 5000 times the consumed amount; for
			// example, 5 consumed gives 25000 acquired.
			case 782001: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 5, 5);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_LUNA", "1", 25000, 5);
				break;
			case 782002: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 20, 20);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_LUNA", "1", 100000, 20);
				break;
			case 782003: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 50, 50);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_LUNA", "1", 250000, 50);
				break;
			case 782004: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 100, 100);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_LUNA", "1", 500000, 100);
				break;
			case 782005: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 150, 150);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_LUNA", "1", 750000, 150);
				break;
			case 782006: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 300, 300);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_LUNA", "1", 1500000, 300);
				break;
			case 784001: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 190, 190);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_JUNIOR", "1", 1, 190);
				break;
			case 784002: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 390, 390);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_MIDDLE", "1", 1, 390);
				break;
			case 784003: 
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 690, 690);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_SENIOR", "1", 1, 690);
				break;
			// Several ids share one body through case fall-through, so all three log an identical
			// 10-to-1 event.
			case 785002:
			case 785004:
			case 785007:
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 10, 10);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_ENHANCE_CARD_TWO", "1", 1, 10);
				break;
                    case 785008:
                            case 785012:
			case 785017:
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 30, 30);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_ENHANCE_CARD_THREE", "1", 1, 30);
				break;
			case 785018:
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 100, 100);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("BUY_ENHANCE_CARD_FOUR", "1", 1, 100);
				break;
			// This pair also shares one body; both log 120 consumed under the "SECRET_MEMORY"
			// acquisition name.
			case 785014:
			case 785020:
				Toast.Analytics.GameAnalytics.traceMoneyConsumption("USE_LON", "0", 120, 120);
				Toast.Analytics.GameAnalytics.traceMoneyAcquisition("SECRET_MEMORY", "1", 1, 120);
				break;
		}
	}
}
