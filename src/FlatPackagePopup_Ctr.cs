/*
 * Drives a shop popup that offers two flat packages, lets the player switch between them, and then
 * either starts a purchase or opens a confirmation popup for the chosen one. Awake binds every
 * button under the Main child to its handler, loads both shop rows by item id, and preselects the
 * Fat package with its banner and price. The two selection handlers share Package_Type, and
 * Click_BuyButton reads it to decide which expiry date in the user data to check. Closing destroys
 * the popup and may first spawn a recommended-package popup. The checkbox row stores a day of
 * month in PlayerPrefs.
 */
using UnityEngine;
using System.Linq;
using Model;

public class FlatPackagePopup_Ctr : MonoBehaviour {

	#region Private Var

	/// <summary>
	/// Which package the buy button acts on; it is set in Awake and by the two selection handlers,
	/// and only Click_BuyButton reads it.
	/// </summary>
	private State.FLAT_PACKAGE_TYPE Package_Type;

	private GameObject close_Button;

	private GameObject frugalFlat_Button;
	private GameObject fatFlat_Button;

	private GameObject frugalFlatButton_Effect;
	private GameObject fatFlatButton_Effect;

	private UISprite explain_Spr;
	private GameObject buy_Button;
	private UILabel buyButton_Label;

	private GameObject retractionExplain_Button;

	/// <summary>
	/// Shop rows looked up once in Awake; their won_amount fills the price label whenever that
	/// package is selected.
	/// </summary>
	private ref_shop frugalFlat_refShop;
	private ref_shop fatFlat_refShop;

	private GameObject today_NotView;
	private GameObject checkBox;
	private GameObject checkSpr;

	#endregion

	void Awake(){

		//Layout_Start
		Transform l_Trans = gameObject.transform.FindChild("Main");

		close_Button = l_Trans.FindChild("Close_Button").gameObject;
		UIEventListener.Get(close_Button).onClick = Click_CloseButton;

		frugalFlat_Button = l_Trans.FindChild("FrugalFlat_Button").gameObject;
		fatFlat_Button = l_Trans.FindChild("FatFlat_Button").gameObject;

		UIEventListener.Get(frugalFlat_Button).onClick = Click_FrugalFlatButton;
		UIEventListener.Get(fatFlat_Button).onClick = Click_FatFlatButton;

		frugalFlatButton_Effect = frugalFlat_Button.transform.FindChild("Effect_Spr").gameObject;
		fatFlatButton_Effect = fatFlat_Button.transform.FindChild("Effect_Spr").gameObject;

		explain_Spr = l_Trans.FindChild("Explain_Spr").GetComponent<UISprite>();
		buy_Button = l_Trans.FindChild("Buy_Button").gameObject;
		UIEventListener.Get(buy_Button).onClick = Click_BuyButton;
		buyButton_Label = buy_Button.transform.FindChild("Price_Label").GetComponent<UILabel>();

		retractionExplain_Button = l_Trans.FindChild("RetractionExplain_Button").gameObject;
		UIEventListener.Get(retractionExplain_Button).onClick = Click_RetractionExplainButton;

		// Single throws unless exactly one row in data_ref_shop has each item id, so the rest of
		// Awake does not run if the shop table lacks either package or holds it twice.
		frugalFlat_refShop = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784201).Single();
		fatFlat_refShop = InitGameManager.Ins.data_ref_shop.Where(r => r.item_id == 784202).Single();

		// Starts on Fat, so the highlight, price and banner set here must match the state
		// Click_FatFlatButton produces.
		Package_Type = State.FLAT_PACKAGE_TYPE.Fat;
		frugalFlatButton_Effect.SetActive(false);
		fatFlatButton_Effect.SetActive(true);
		// N0 formats with group separators and no decimals, so 33000 becomes 33,000 under a
		// culture that groups with commas.
		buyButton_Label.text = fatFlat_refShop.won_amount.ToString("N0");

		// Change_Image
		string l_path = "package_banner_2";

		// SingleOrDefault yields null when no bundle entry matches both filters and throws when
		// more than one does; the atlas is looked up by the sprite name plus Atlas.
		bl_assetbundle l_Bl_AB = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 14).Where(r => r.assetbundle_name == "Banner").SingleOrDefault();
		UIAtlas l_uiAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(l_Bl_AB, l_path + "Atlas");

		explain_Spr.atlas = l_uiAtlas;
		explain_Spr.spriteName = l_path;
		// -------------------- //

		l_Trans = gameObject.transform.FindChild("Main").FindChild("Today_NotView");
		today_NotView = l_Trans.gameObject;
		checkBox = l_Trans.FindChild("CheckBox_Spr").gameObject;
		UIEventListener.Get(checkBox).onClick = Check_TodayNotView;
		checkSpr = l_Trans.FindChild("Check_Spr").gameObject;
		// The check mark starts hidden every time the popup is created, whatever value PlayerPrefs
		// already holds.
		checkSpr.SetActive(false);
	}

	/// <summary>
	/// Shows or hides the whole Today_NotView row with its checkbox; it uses the reference cached
	/// in Awake, so it must be called after Awake.
	/// </summary>
	public void Set_ViewTodayFirst(bool OpenFirst){
		today_NotView.SetActive(OpenFirst);
	}
	
	void Click_CloseButton(GameObject go){

		// Disabled so that a second click cannot run this handler again before the deferred
		// Destroy removes the popup at the end of the frame.
		go.collider.enabled = false;

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		// The recommend popup appears only when the player is level 2 or higher, the stored day
		// differs from today's day of month, and view_blazbluePack is still false. GetInt returns
		// 0 for a missing key, and Day is always 1 to 31, so a player with no stored key passes
		// the day check.
		if(UserDataManager.Ins.userData.player_level >= 2){
			if(PlayerPrefs.GetInt("RecommandPackage_TodayView") != System.DateTime.Now.Day){
				if(!ShopDataManager.Ins.view_blazbluePack){

					GameObject l_recommandShopPopup = (GameObject)Instantiate(PrefabManager.Ins.PF_RecommandPackage_Popup);
					l_recommandShopPopup.transform.parent = SceneManager.Ins.topPanel.transform;
					l_recommandShopPopup.transform.localPosition = new Vector3(0, 0, 0);
					l_recommandShopPopup.transform.localScale = Vector3.one;
					l_recommandShopPopup.AddComponent<RecommandPackagePopup_Ctr>();
					l_recommandShopPopup.GetComponent<RecommandPackagePopup_Ctr>().Set_ViewTodayFirst(false);

					// Setting the flag stops later closes from spawning the recommend popup again
					// for as long as ShopDataManager keeps it true.
					ShopDataManager.Ins.view_blazbluePack = true;
				}
			}
		}
		Destroy(gameObject);

	}
	
	/// <summary>
	/// Mirror of Click_FatFlatButton with the Frugal type, banner 1 and the frugal price; the
	/// choice is only remembered here, and nothing is bought until Click_BuyButton.
	/// </summary>
	void Click_FrugalFlatButton(GameObject go){

		go.collider.enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		Package_Type = State.FLAT_PACKAGE_TYPE.Frugal;
		frugalFlatButton_Effect.SetActive(true);
		fatFlatButton_Effect.SetActive(false);

		string l_path = "package_banner_1";

		bl_assetbundle l_Bl_AB = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 14).Where(r => r.assetbundle_name == "Banner").SingleOrDefault();
		UIAtlas l_uiAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(l_Bl_AB, l_path + "Atlas");
		
		explain_Spr.atlas = l_uiAtlas;
		explain_Spr.spriteName = l_path;

		buyButton_Label.text = frugalFlat_refShop.won_amount.ToString("N0");

		go.collider.enabled = true;
	}

	/// <summary>
	/// Restores exactly the state Awake sets up, so pressing it after Frugal returns the popup to
	/// its default look.
	/// </summary>
	void Click_FatFlatButton(GameObject go){

		go.collider.enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		Package_Type = State.FLAT_PACKAGE_TYPE.Fat;
		frugalFlatButton_Effect.SetActive(false);
		fatFlatButton_Effect.SetActive(true);

		string l_path = "package_banner_2";
		
		bl_assetbundle l_Bl_AB = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 14).Where(r => r.assetbundle_name == "Banner").SingleOrDefault();
		UIAtlas l_uiAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(l_Bl_AB, l_path + "Atlas");
		
		explain_Spr.atlas = l_uiAtlas;
		explain_Spr.spriteName = l_path;

		buyButton_Label.text = fatFlat_refShop.won_amount.ToString("N0");

		go.collider.enabled = true;
	}

	/// <summary>
	/// If the selected package's expiry date in userData is still in the future, a confirmation
	/// popup is opened for that package. Otherwise a product data request is sent to Google Play
	/// using that package's 30-day product id.
	/// </summary>
	void Click_BuyButton(GameObject go){

		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		if(Package_Type == State.FLAT_PACKAGE_TYPE.Frugal){
			// 사용중인거.
			if(System.DateTime.Now < UserDataManager.Ins.userData.frugal_flat){

				GameObject l_Obj = (GameObject)Instantiate(PrefabManager.Ins.PF_FlatPackage_Comfirm);
				l_Obj.transform.parent = SceneManager.Ins.topPanel.transform;
				l_Obj.transform.localScale = Vector3.one;
				l_Obj.transform.position = Vector3.zero;

				FlatPackageConfirmPopup_Ctr l_ChunkComfirmPopar = l_Obj.AddComponent<FlatPackageConfirmPopup_Ctr>();
											// The confirm popup learns which package it concerns
											// only through this field.
											l_ChunkComfirmPopar.package_type = State.FLAT_PACKAGE_TYPE.Frugal;

				go.collider.enabled = true;
			}
			else{
				GoogleInAppManager.Instance.GetProductDataFromGooglePlay("frugal_flat_30_days");
				go.collider.enabled = true;
			}
		}
		else if(Package_Type == State.FLAT_PACKAGE_TYPE.Fat){
			// 사용중인거.
			if(System.DateTime.Now < UserDataManager.Ins.userData.fat_flat){
				
				GameObject l_Obj = (GameObject)Instantiate(PrefabManager.Ins.PF_FlatPackage_Comfirm);
				l_Obj.transform.parent = SceneManager.Ins.topPanel.transform;
				l_Obj.transform.localScale = Vector3.one;
				l_Obj.transform.position = Vector3.zero;
				
				FlatPackageConfirmPopup_Ctr l_ChunkComfirmPopar = l_Obj.AddComponent<FlatPackageConfirmPopup_Ctr>();
				l_ChunkComfirmPopar.package_type = State.FLAT_PACKAGE_TYPE.Fat;
				go.collider.enabled = true;
			}
			else{
                GoogleInAppManager.Instance.GetProductDataFromGooglePlay("fat_flat_30_days");
				go.collider.enabled = true;
			}
		}

		// Reached after either branch, so the buy button stays clickable after every press.
		go.collider.enabled = true;
	} 

	/// <summary>
	/// Only plays the click effect; the collider is switched off and back on within the same call.
	/// </summary>
	void Click_RetractionExplainButton(GameObject go){
		go.collider.enabled = false;

		StartCoroutine(EffectManager.Ins.ClickButton(go));

		go.collider.enabled = true;
	}

	/// <summary>
	/// Toggles the check mark and mirrors it into PlayerPrefs. Checking stores today's day of
	/// month, such as 14 on the 14th. Unchecking stores 0, which never equals a real day.
	/// </summary>
	void Check_TodayNotView(GameObject go){

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		if(!checkSpr.activeSelf){
			checkSpr.SetActive(true);
			PlayerPrefs.SetInt("FlatPackage_TodayView", System.DateTime.Now.Day);
		}
		else if(checkSpr.activeSelf){
			checkSpr.SetActive(false);
			PlayerPrefs.SetInt("FlatPackage_TodayView", 0);
		}

	}
}
