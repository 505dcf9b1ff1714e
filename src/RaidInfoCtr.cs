/*
 * Runs a six-page help slideshow: Awake finds six page sprites and three buttons under
 * ShowInfoPanel, leaves only the first page active, and loads each page's atlas from the Help
 * asset bundle. Front and back clicks start coroutines that cross-fade between adjacent pages with
 * HOTween. currentPageNumber, shared by both coroutines, decides which navigation buttons are
 * visible, and closing destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Holoville.HOTween;

public class RaidInfoCtr : MonoBehaviour
{
	private GameObject[] goInfoPanel = null;
	
	private GameObject goBackButton = null;
	private GameObject goFrontButton = null;
	private GameObject goCloseButton = null;
	
	// AssetBundle
	private Model.bl_assetbundle helpAssetBundle = null;
	
	/// <summary>
	/// Index into goInfoPanel of the visible page; the click guards keep it within 0..5, and the
	/// end values hide the back or front button.
	/// </summary>
	private int currentPageNumber = 0;
	
    private void Awake()
    {
		
		goInfoPanel = new GameObject[6];
		
		goInfoPanel[0] = transform.FindChild("ShowInfoPanel").FindChild("InfoSprit1").gameObject;
		goInfoPanel[1] = transform.FindChild("ShowInfoPanel").FindChild("InfoSprit2").gameObject;
		goInfoPanel[2] = transform.FindChild("ShowInfoPanel").FindChild("InfoSprit3").gameObject;
		goInfoPanel[3] = transform.FindChild("ShowInfoPanel").FindChild("InfoSprit4").gameObject;
		goInfoPanel[4] = transform.FindChild("ShowInfoPanel").FindChild("InfoSprit5").gameObject;
		goInfoPanel[5] = transform.FindChild("ShowInfoPanel").FindChild("InfoSprit6").gameObject;
		
		goBackButton = transform.FindChild("ShowInfoPanel").FindChild("Button").FindChild("GoBack").gameObject;
		goFrontButton = transform.FindChild("ShowInfoPanel").FindChild("Button").FindChild("GoFront").gameObject;
		goCloseButton = transform.FindChild("ShowInfoPanel").FindChild("Button").FindChild("ClosePanel").gameObject;
		
		
		
		// Starts at 1 so page 0 remains the visible opening page.
		for (int i = 1; i < 6; ++i)
		{
			goInfoPanel[i].SetActive(false);
		}
		
		UIEventListener.Get(goFrontButton).onClick = FrontButtonClick;
		UIEventListener.Get(goBackButton).onClick = BackButtonClick;
		UIEventListener.Get(goCloseButton).onClick = CloseButtonClick;
		currentPageNumber = 0;
		
		// Must run after the panels are found, because it sets a sprite on every element of
		// goInfoPanel.
		LoadAssetBundleData(goInfoPanel);
		
		goBackButton.SetActive(false);
	}
	
	// AssetBundle의 데이터 불러오기.
	private void LoadAssetBundleData(GameObject[] aGoInfoPanel)
	{
		// SingleOrDefault returns null when no entry has number 13 and name Help, and throws if
		// several do.
		helpAssetBundle = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 13).Where(r => r.assetbundle_name == "Help")
															.SingleOrDefault();
		
		UISprite[] sprInfo = new UISprite[6];
		
		for (int i = 0; i < goInfoPanel.Length; ++i)
		{
			GameObject go = goInfoPanel[i];
			sprInfo[i] = go.GetComponent<UISprite>();
			// For i = 0 this requests atlas help_raid_info_1Atlas and sprite help_raid_info_1.
			sprInfo[i].atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(helpAssetBundle, "help_raid_info_" + (i + 1) + "Atlas");
			sprInfo[i].spriteName = "help_raid_info_" + (i + 1);
		}
	}
	
	// 다음으로 넘어가는 버튼 클릭.
	private void FrontButtonClick(GameObject go)
	{
		if (currentPageNumber >= 5)
			return;
		
		StartCoroutine(CoFrontButtonClick(go));
	}
	
	// 이전으로 넘어가는 버튼 클릭.
	private void BackButtonClick(GameObject go)
	{
		if (currentPageNumber <= 0)
			return;
		
		StartCoroutine(CoBackButtonClick(go));
	}
	
	private IEnumerator CoFrontButtonClick(GameObject goButtonObj)
	{
		// Disabling this button's collider blocks repeat clicks on it until the fade completes.
		goButtonObj.GetComponent<BoxCollider>().enabled = false;
		yield return null;
		
		UISprite currentPage = goInfoPanel[currentPageNumber].GetComponent<UISprite>();
		UISprite nextPage = goInfoPanel[currentPageNumber + 1].GetComponent<UISprite>();
		nextPage.alpha = 0.0f;
		
		++currentPageNumber;
		
		nextPage.gameObject.SetActive(true);
		// Only the outgoing tween is polled below, and it runs 0.01 s longer than the incoming
		// fade.
		Tweener ani1 = HOTween.To(currentPage, 0.51f, new TweenParms().Prop("alpha", 0.0f));
		HOTween.To(nextPage, 0.5f, new TweenParms().Prop("alpha", 1.0f));	
		
		while (!ani1.isComplete)
		{
			yield return null;
		}
		
		// Reaching page 5 hides the front button, and arriving at page 1 from page 0 shows the
		// back button again.
		if (currentPageNumber == 5)
		{
			goFrontButton.SetActive(false);
		}
		
		if (currentPageNumber == 1)
		{
			goBackButton.SetActive(true);
		}
		
		// The old page is deactivated only after its fade-out has completed.
		currentPage.gameObject.SetActive(false);
		goButtonObj.GetComponent<BoxCollider>().enabled = true;
	}
	
	private IEnumerator CoBackButtonClick(GameObject goButtonObj)
	{
		goButtonObj.GetComponent<BoxCollider>().enabled = false;
		yield return null;
		
		// Same as CoFrontButtonClick in reverse, with nextPage at currentPageNumber - 1.
		UISprite currentPage = goInfoPanel[currentPageNumber].GetComponent<UISprite>();
		UISprite nextPage = goInfoPanel[currentPageNumber - 1].GetComponent<UISprite>();
		nextPage.alpha = 0.0f;
		
		--currentPageNumber;
		
		nextPage.gameObject.SetActive(true);
		Tweener ani1 = HOTween.To(currentPage, 0.51f, new TweenParms().Prop("alpha", 0.0f));
		HOTween.To(nextPage, 0.5f, new TweenParms().Prop("alpha", 1.0f));	
		
		while (!ani1.isComplete)
		{
			yield return null;
		}
		
		// Page 0 hides the back button, and stepping from 5 to 4 brings the front button back.
		if (currentPageNumber == 0)
		{
			goBackButton.SetActive(false);
		}
		
		if (currentPageNumber == 4)
		{
			goFrontButton.SetActive(true);
		}
		
		currentPage.gameObject.SetActive(false);
		goButtonObj.GetComponent<BoxCollider>().enabled = true;
	}
	
    private void CloseButtonClick(GameObject go)
    {
        Destroy(gameObject);
    }
}
