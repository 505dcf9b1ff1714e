/*
 * Runs a popup that offers two recommended packages and lets the player switch between them, buy
 * the selected one, close the popup or tick a "not today" box. Awake caches widgets, looks up the
 * two shop rows by item id, selects the first package and loads its banner from an asset bundle.
 * Each recommend button sets Package_Type, the highlight, the banner, the listed original price
 * and the price label, and the buy button reads Package_Type to choose which product id it
 * requests. Closing in MainScene the first time also opens the event banner, and the checkbox
 * records its state in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Linq;
using Model;


public class RecommandPackagePopup_Ctr : MonoBehaviour
{
    /// <summary>
    /// Current selection; Click_BuyButton maps RC1 and RC2 to their product ids.
    /// </summary>
    State.RECOMMAND_PACKAGE_TYPE Package_Type;
    GameObject close_Button;

    GameObject rc1_Button;
    GameObject rc2_Button;

    GameObject rc1_Effect;
    GameObject rc2_Effect;


    UISprite explain_Spr;
    GameObject buy_Button;
    UILabel buyButton_Label;
    UILabel originPrice_Label;

    GameObject retractionExplain_Button;

    /// <summary>
    /// Shop rows for items 784601 and 784602; their won_amount fills the price label.
    /// </summary>
    ref_shop recommand1_refShop;
    ref_shop recommand2_refShop;

    GameObject today_NotView;
    GameObject checkBox;
    GameObject checkSpr;

    void Awake()
    {
        var tempTrans = transform.FindChild("Main");

        close_Button = tempTrans.FindChild("Close_Button").gameObject;
        UIEventListener.Get(close_Button).onClick = Click_CloseButton;

        rc1_Button = tempTrans.FindChild("Recommand1_Button").gameObject;
        rc2_Button = tempTrans.FindChild("Recommand2_Button").gameObject;
        UIEventListener.Get(rc1_Button).onClick = Click_RC1Button;
        UIEventListener.Get(rc2_Button).onClick = Click_RC2Button;
        rc1_Effect = rc1_Button.transform.FindChild("Effect_Spr").gameObject;
        rc2_Effect = rc2_Button.transform.FindChild("Effect_Spr").gameObject;


        explain_Spr = tempTrans.FindChild("Explain_Spr").GetComponent<UISprite>();
        buy_Button = tempTrans.FindChild("Buy_Button").gameObject;

        UIEventListener.Get(buy_Button).onClick = Click_BuyButton;
        buyButton_Label = buy_Button.transform.FindChild("Price_Label").GetComponent<UILabel>();

        originPrice_Label = tempTrans.FindChild("Explain").FindChild("OriginPrice_Label").GetComponent<UILabel>();

        // Single throws unless exactly one shop row has each id, so both rows must exist before
        // the popup opens.
        recommand1_refShop = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784601).Single();
        recommand2_refShop = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784602).Single();



        // The popup opens with the first package selected and its effect on, matching what
        // Click_RC1Button sets.
        Package_Type = State.RECOMMAND_PACKAGE_TYPE.RC1;

        rc1_Effect.SetActive(true);
        rc2_Effect.SetActive(false);

        // N0 prints a whole number with group separators, e.g. 33000 shows as "33,000" in cultures
        // that group with commas.
        buyButton_Label.text = recommand1_refShop.won_amount.ToString("N0");

        string textureLoadPath = "package_banner_11";
        // 엣셋번들에서 이미지 가져오기.
        bl_assetbundle assetInfo =
            LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 14).Where(r => r.assetbundle_name == "Banner").SingleOrDefault();
        UIAtlas uiAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetInfo, textureLoadPath + "Atlas");

        explain_Spr.atlas = uiAtlas;
        explain_Spr.spriteName = textureLoadPath;


        tempTrans = transform.FindChild("Main").FindChild("Today_NotView");
        today_NotView = tempTrans.gameObject;
        checkBox = tempTrans.FindChild("CheckBox_Spr").gameObject;
        UIEventListener.Get(checkBox).onClick = Check_TodayNotView;
        checkSpr = tempTrans.FindChild("Check_Spr").gameObject;
        // The box starts unticked each time the popup is built.
        checkSpr.SetActive(false);
    }
    /// <summary>
    /// The collider is switched off and back on inside the same call, since every step here runs
    /// synchronously.
    /// </summary>
    void Click_RC1Button(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        Package_Type = State.RECOMMAND_PACKAGE_TYPE.RC1;
        originPrice_Label.text = "\\30,000";
        rc1_Effect.SetActive(true);
        rc2_Effect.SetActive(false);


        string textureLoadPath = "package_banner_11";
        // 엣셋번들에서 이미지 가져오기.
        bl_assetbundle assetInfo =
            LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 14).Where(r => r.assetbundle_name == "Banner").SingleOrDefault();
        UIAtlas uiAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetInfo, textureLoadPath + "Atlas");

        explain_Spr.atlas = uiAtlas;
        explain_Spr.spriteName = textureLoadPath;


        buyButton_Label.text = recommand1_refShop.won_amount.ToString("N0");
        go.collider.enabled = true;
    }
    void Click_RC2Button(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        // Same steps as Click_RC1Button, but with the second banner, price and shop row.
        Package_Type = State.RECOMMAND_PACKAGE_TYPE.RC2;
        originPrice_Label.text = "\\80,000";
        rc1_Effect.SetActive(false);
        rc2_Effect.SetActive(true);

        string textureLoadPath = "package_banner_12";
        // 엣셋번들에서 이미지 가져오기.
        bl_assetbundle assetInfo =
            LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 14).Where(r => r.assetbundle_name == "Banner").SingleOrDefault();
        UIAtlas uiAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetInfo, textureLoadPath + "Atlas");

        explain_Spr.atlas = uiAtlas;
        explain_Spr.spriteName = textureLoadPath;



        buyButton_Label.text = recommand2_refShop.won_amount.ToString("N0");
        go.collider.enabled = true;
    }

    /// <summary>
    /// A selection other than RC1 or RC2 requests nothing; the collider is turned on in every
    /// branch.
    /// </summary>
    void Click_BuyButton(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        if (Package_Type == State.RECOMMAND_PACKAGE_TYPE.RC1)
        {
            GoogleInAppManager.Instance.GetProductDataFromGooglePlay("recommand1_package");
            go.collider.enabled = true;
        }
        else if (Package_Type == State.RECOMMAND_PACKAGE_TYPE.RC2)
        {
            GoogleInAppManager.Instance.GetProductDataFromGooglePlay("recommand2_package");
            go.collider.enabled = true;
        }
        go.collider.enabled = true;
    }

    void Click_CloseButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        // The event popup is opened only once per session flag and only from MainScene, and the
        // flag is set before the call so it cannot open a second time.
        if (EventDataManager.Ins.viewFirsi_EventPopup == false && SceneManager.Ins.s_currentScene == "MainScene")
        {
            EventDataManager.Ins.viewFirsi_EventPopup = true;
            csLoadMainPage mainPage = GameObject.Find("mainPageManager").transform.GetComponent<csLoadMainPage>();
            mainPage.Click_BannerEvent(mainPage.buttonBannerEvent);
        }
        // The popup removes itself whether or not the event banner was opened.
        Destroy(gameObject);
    }
    /// <summary>
    /// Ticking stores today's day of the month (1 to 31) under the key and unticking stores 0, so
    /// any reader sees 0 when the box was cleared.
    /// </summary>
    void Check_TodayNotView(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        if (checkSpr.activeSelf == false) // 옹성 추천 체크하면
        {
            checkSpr.SetActive(true);
            PlayerPrefs.SetInt("RecommandPackage_TodayView", System.DateTime.Now.Day);
        }
        else if (checkSpr.activeSelf == true)
        {
            checkSpr.SetActive(false);
            PlayerPrefs.SetInt("RecommandPackage_TodayView", 0);
        }
    }
    /// <summary>
    /// Lets the opener show or hide the "not today" row.
    /// </summary>
    public void Set_ViewTodayFirst(bool OpenFirst)
    {
        today_NotView.SetActive(OpenFirst);
    }
}
