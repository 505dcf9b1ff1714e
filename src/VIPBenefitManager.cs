/*
 * Runs a VIP benefits popup with five tier tabs and a close button. Awake resolves the child
 * objects and wires the buttons. Start writes the user's level and explanation texts, starts
 * LoadItem and LoadPresent for that level, then calls the matching tier tab's handler. Each tab
 * handler sets the tier and price labels, highlights only its own background and reloads both
 * lists for its tier. LoadItem rebuilds the item grid from every shop row whose vip_type equals
 * the tier. ClickClose resets objects in the current scene, then destroys the popup.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class VIPBenefitManager : MonoBehaviour 
{
	GameObject				gameObjectForPresent;
	GameObject				gameObjectForItem;
	GameObject				buttons;
	GameObject				buttonVIP1;
	GameObject				buttonVIP2;
	GameObject				buttonVIP3;
	GameObject				buttonVIP4;
	GameObject				buttonVIP5;
	GameObject				buttonClose;
	UIScrollView			itemScrollView;
	UIGrid					itemGrid;
	UIScrollView			presentScrollView;
	UIGrid					presentGrid;
	/// <summary>
	/// These Background children mark the selected tab, and each ClickVIP handler activates exactly
	/// one of them.
	/// </summary>
	GameObject				buttonVIP1_Background;
	GameObject				buttonVIP2_Background;
	GameObject				buttonVIP3_Background;
	GameObject				buttonVIP4_Background;
	GameObject				buttonVIP5_Background;
	UILabel					labelEffect;
	UILabel					labelComment;
	UILabel					labelMoney;
	UILabel					labelVIP;

	/// <summary>
	/// All lookups are relative to this object, so a missing child fails here with a null
	/// reference.
	/// </summary>
	void Awake()
	{
		gameObjectForPresent = transform.FindChild ("GameObjectForPresent").gameObject;
		gameObjectForItem = transform.FindChild ("GameObjectForItem").gameObject;
		
		buttons = transform.FindChild ("Buttons").gameObject;
		buttonVIP1 = buttons.transform.FindChild("buttonVIP1").gameObject;
		buttonVIP2 = buttons.transform.FindChild("buttonVIP2").gameObject;
		buttonVIP3 = buttons.transform.FindChild("buttonVIP3").gameObject;
		buttonVIP4 = buttons.transform.FindChild("buttonVIP4").gameObject;
		buttonVIP5 = buttons.transform.FindChild("buttonVIP5").gameObject;
		buttonClose = buttons.transform.FindChild("buttonClose").gameObject;
		
		buttonVIP1_Background = buttonVIP1.transform.FindChild("Background").gameObject;
		buttonVIP2_Background = buttonVIP2.transform.FindChild("Background").gameObject;
		buttonVIP3_Background = buttonVIP3.transform.FindChild("Background").gameObject;
		buttonVIP4_Background = buttonVIP4.transform.FindChild("Background").gameObject;
		buttonVIP5_Background = buttonVIP5.transform.FindChild("Background").gameObject;
		
		UIEventListener.Get(buttonVIP1).onClick = this.ClickVIP1;
		UIEventListener.Get(buttonVIP2).onClick = this.ClickVIP2;
		UIEventListener.Get(buttonVIP3).onClick = this.ClickVIP3;
		UIEventListener.Get(buttonVIP4).onClick = this.ClickVIP4;
		UIEventListener.Get(buttonVIP5).onClick = this.ClickVIP5;
		UIEventListener.Get(buttonClose).onClick = this.ClickClose;
		
		itemScrollView = gameObjectForItem.transform.FindChild("Item").GetComponent<UIScrollView>();
		itemGrid = itemScrollView.gameObject.transform.FindChild("Grid").GetComponent<UIGrid>();
		
		presentScrollView = gameObjectForPresent.transform.FindChild("Present").GetComponent<UIScrollView>();
		presentGrid = presentScrollView.gameObject.transform.FindChild("Grid").GetComponent<UIGrid>();
		
		labelVIP = transform.FindChild("spriteComment").FindChild("labelVIP").GetComponent<UILabel>();
		labelComment = transform.FindChild("spriteComment").FindChild("labelComment").GetComponent<UILabel>();
		labelMoney = transform.FindChild("spriteComment").FindChild("labelMoney").GetComponent<UILabel>();
		labelEffect = gameObjectForPresent.transform.FindChild("labelEffect").GetComponent<UILabel>();
	}
	
	void Start()
	{
		
		labelVIP.text = "VIP " + UserDataManager.Ins.userData.vip_level;
		labelComment.text = Message.Ins.VIP_LEVEL_EXPLAIN;
		labelEffect.text = Message.Ins.VIP_PRESENT_EXPLAIN;
		
		// Both this call and the tab handler below start LoadItem. Each one clears the grid after
		// its one-frame wait, so the grid ends up with one call's items rather than a mix of
		// tiers.
		StartCoroutine(LoadItem(UserDataManager.Ins.userData.vip_level));
		
		StartCoroutine(LoadPresent(UserDataManager.Ins.userData.vip_level));
		
		//티어에 따른 혜택항목 표시
		switch (UserDataManager.Ins.userData.vip_level) 
		{
		// Level 0 shows tier 1, and labelVIP is overwritten from "VIP 0" to "VIP 1". A level above
		// 5 matches no case, so no tab is highlighted and only the loads above run.
		case 0:
		case 1:
			this.ClickVIP1(buttonVIP1);
			break;
		case 2:
			this.ClickVIP2(buttonVIP2);
			break;
		case 3:
			this.ClickVIP3(buttonVIP3);
			break;
		case 4:
			this.ClickVIP4(buttonVIP4);
			break;
		case 5:
			this.ClickVIP5(buttonVIP5);
			break;
		}
		
		// Both panels tween to fixed positions over 0.2 s, presents on the left (x -221) and items
		// on the right (x 252).
		TweenPosition.Begin(gameObjectForPresent, 0.2f, new Vector3(-221f,-87f,0f));
		TweenPosition.Begin(gameObjectForItem, 0.2f, new Vector3(252f,-87f,0f));
	}
	
	/// <summary>
	/// The price text is fixed per tier here rather than read from data. The five handlers differ
	/// only in tier number, price text and which background is on.
	/// </summary>
	private void ClickVIP1(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		labelVIP.text = "VIP 1";
		labelMoney.text = "론60개";
		
		buttonVIP1_Background.SetActive(true);
		
		buttonVIP2_Background.SetActive(false);
		buttonVIP3_Background.SetActive(false);
		buttonVIP4_Background.SetActive(false);
		buttonVIP5_Background.SetActive(false);
		
		StartCoroutine(LoadItem(1));
		
		StartCoroutine(LoadPresent(1));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void ClickVIP2(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		labelVIP.text = "VIP 2";
		labelMoney.text = "론600개";
		
		buttonVIP1_Background.SetActive(false);
		
		buttonVIP2_Background.SetActive(true);
		buttonVIP3_Background.SetActive(false);
		buttonVIP4_Background.SetActive(false);
		buttonVIP5_Background.SetActive(false);
		
		StartCoroutine(LoadItem(2));
		
		StartCoroutine(LoadPresent(2));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void ClickVIP3(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		labelVIP.text = "VIP 3";
		labelMoney.text = "론1,300개";
		
		buttonVIP1_Background.SetActive(false);
		buttonVIP2_Background.SetActive(false);
		
		buttonVIP3_Background.SetActive(true);
		buttonVIP4_Background.SetActive(false);
		buttonVIP5_Background.SetActive(false);
		
		StartCoroutine(LoadItem(3));
		
		StartCoroutine(LoadPresent(3));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void ClickVIP4(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		labelVIP.text = "VIP 4";
		labelMoney.text = "론2,600개";
		
		buttonVIP1_Background.SetActive(false);
		buttonVIP2_Background.SetActive(false);
		buttonVIP3_Background.SetActive(false);
		
		buttonVIP4_Background.SetActive(true);
		buttonVIP5_Background.SetActive(false);
		
		StartCoroutine(LoadItem(4));
		
		StartCoroutine(LoadPresent(4));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void ClickVIP5(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		labelVIP.text = "VIP 5";
		labelMoney.text = "론5,200개";
		
		buttonVIP1_Background.SetActive(false);
		buttonVIP2_Background.SetActive(false);
		buttonVIP3_Background.SetActive(false);
		buttonVIP4_Background.SetActive(false);
		buttonVIP5_Background.SetActive(true);
		
		StartCoroutine(LoadItem(5));
		
		StartCoroutine(LoadPresent(5));
		
		go.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// Resets objects in the current scene before the popup goes away. On MainScene the planet
	/// returns to the origin, or the banner returns to (310, 90) when no planet exists. On
	/// MissionSelectScene the top-left panel becomes fully opaque again.
	/// </summary>
	private void ClickClose(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));		
		
		//서버로부터 VIP 포상을 가져오지 못했을시 발생되는 오류
		// 메인페이지로 돌아갔을때 예외발생하는 문제 해결
		if(SceneManager.Ins.s_currentScene=="MainScene")
		{
			if(GameObject.Find("PF_Planet(Clone)") != null)
			{
				GameObject.Find("PF_Planet(Clone)").gameObject.transform.localPosition = new Vector3(0,0,0);
			}
			else
			{
				GameObject.Find("UIRoot").transform.FindChild("AnchorCenter").FindChild("secondSite").FindChild("buttonBanner1").gameObject.transform.localPosition = new Vector3(310f,90f,0f);
			}
		}
		else if(SceneManager.Ins.s_currentScene == "MissionSelectScene")
		{
			GameObject.Find("UIRoot").transform.FindChild("AnchorTopLeft").GetComponent<UIPanel>().alpha = 1.0f;
		}		
		
		// Destroying this object removes the whole popup, including both grids.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Waits one frame, then clears itemGrid and fills it with one PF_VIPItem per shop row whose
	/// vip_type equals the tier, whatever its shop_type. VIPItemCtr reads refShop in its Start, so
	/// refShop is set right after AddComponent.
	/// </summary>
	private IEnumerator LoadItem(int VIPLevel)
	{
		int _VIPLevel = VIPLevel;
		
		yield return null;
		
		while(itemGrid.transform.childCount > 0)
		{
			// Same detaching destroy as in the shop grid, so childCount drops on each pass.
			NGUITools.Destroy(itemGrid.transform.GetChild(0).gameObject);
		}

		// Scroll position and clip offset are reset to fixed values, so each tier opens at the
		// same scroll spot.
		itemScrollView.transform.localPosition = new Vector3 (0f,0f,0f);
		itemScrollView.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0,-19);
		
		foreach(var temp in InitGameManager.Ins.data_ref_shop)
		{
			if(temp.vip_type == _VIPLevel)
			{
				GameObject PF_VIPItem = Instantiate(PrefabManager.Ins.PF_VIPItem) as GameObject;
				// Setting transform.parent keeps the prefab's world transform, so local position
				// and scale are then reset to zero and one for the grid.
				PF_VIPItem.transform.parent = itemGrid.gameObject.transform;
				PF_VIPItem.transform.localPosition = Vector3.zero;
				PF_VIPItem.transform.localScale = Vector3.one;
				
				VIPItemCtr vipItemCtr = PF_VIPItem.AddComponent<VIPItemCtr>();
				vipItemCtr.refShop = temp;
			}
		}
		
		itemGrid.Reposition();
		
		yield break;
	}
	
	private IEnumerator LoadPresent(int VIPLevel)
	{
		int _VIPLevel = VIPLevel;
		
		yield return null;
	}
}
