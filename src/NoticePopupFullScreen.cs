/*
 * Fetches popup notice entries from the server and shows them one at a time. Each entry appears
 * either as an atlas sprite inside a scroll view or as one of the prepared child web views. Start
 * launches PopupDataFromWeb and waits on isInit, which is set only after a successful request has
 * been Base64-decoded and parsed. UpdatePopupNotice then shows the first entry, or destroys the
 * popup when the list is empty. ClickCloseButton steps through the entries and, after the last
 * one, writes the notice PlayerPrefs keys and destroys the object; ClickBaner opens the current
 * entry's link. currentpageNumber is the zero-based index that all three share.
 */
using Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class NoticePopupFullScreen : MonoBehaviour 
{
	private UIPanel panel;

	/// <summary>
	/// Only PopupDataFromWeb sets this, and only on success; while it stays false, Start keeps
	/// waiting and the panel stays at alpha 0.
	/// </summary>
	private bool isInit = false;

	private List<bl_popup_notice> popupNoticeInfoList;

	private UISprite popupSprite;

	private UIScrollView scrollView;
    private UIGrid grid;
	
	private GameObject goCloseButton;
	
	private GameObject goSpriteAnchor;
	private GameObject goWebViewAnchor;
	
	/// <summary>
	/// Holds one web view per child of "WebViewList", in child order; entry i uses the web view at
	/// index i and the child at index i.
	/// </summary>
	private UniWebView[] webView;

	private bool isNoMoreTodayUnseen = true;

	private bl_assetbundle assetData;

	private int totalPopupNoticeCount;
	private int currentpageNumber = 0;
	
	private GameObject goActiveWebPage;

	void Awake()
	{
		panel = GetComponent<UIPanel>();

		scrollView = transform.FindChild("NoticePopup").FindChild("PopupListScrollView").GetComponent<UIScrollView>();
		grid = scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
        popupSprite = scrollView.transform.FindChild("Grid").FindChild("MainSprite").GetComponent<UISprite>();

		goCloseButton = transform.FindChild("BottomBar").FindChild("Button").FindChild("NextButton").gameObject;

		Transform webViewConainer = transform.FindChild("WebViewList");

		// Each web view starts inactive and is switched on only when its entry is the current one.
		webView = new UniWebView[webViewConainer.childCount];
		for (int i = 0; i < webViewConainer.childCount; i++) 
		{
			webView[i] = webViewConainer.GetChild(i).gameObject.GetComponent<UniWebView>();
			webView[i].gameObject.SetActive(false);
		}

		goSpriteAnchor = transform.FindChild("NoticePopup").gameObject;
		goWebViewAnchor = transform.FindChild("WebViewList").gameObject;
		goSpriteAnchor.SetActive(false);
		goWebViewAnchor.SetActive(false);
		
		UIEventListener.Get(goCloseButton).onClick = ClickCloseButton;
		
		panel.alpha = 0.0F;
	}

	IEnumerator Start()
	{
		print ("_______________________팝업공지를 띄웁니다.................");
		StartCoroutine (PopupDataFromWeb ());

		while (!isInit)
		{
			yield return null;
		}

		UpdatePopupNotice ();

		panel.alpha = 1.0F;

		// Waits a moment after showing the panel, then asks the grid to lay out again, with the
		// scroll view resetting its position once that is done.
		yield return new WaitForSeconds (0.01F);

        grid.repositionNow = true;
        grid.onReposition = scrollView.ResetPosition;
	}

	private void UpdatePopupNotice ()
	{
		// Sprite pages load from the "Banner" bundle entry numbered 14; ClickCloseButton reuses
		// assetData for later pages, so it has to be set here first.
		assetData = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 14).Where(r => r.assetbundle_name == "Banner").SingleOrDefault();

		if (totalPopupNoticeCount > 0)
		{
			bl_popup_notice temp = popupNoticeInfoList [currentpageNumber];

			for (int i = 0; i < popupNoticeInfoList.Count; i++) 
			{
				// Entries beyond the number of web views get no URL assigned.
				if (i >= webView.Length) break;

				webView[i].url = popupNoticeInfoList [i].link_url;
			}

			if (temp.is_web_view == true)
			{
				goSpriteAnchor.SetActive (false);
				goWebViewAnchor.SetActive (true);
				// Chooses the child by the same index as the entry, so entry 2 switches on the
				// third child of "WebViewList".
				goActiveWebPage = goWebViewAnchor.transform.GetChild(currentpageNumber).gameObject;
				goActiveWebPage.SetActive (true);
			}
			else
			{
				goSpriteAnchor.SetActive (true);
				goWebViewAnchor.SetActive (false);

				string spriteName = temp.image_name;

				StringBuilder sb = new StringBuilder ();
				sb.Append (spriteName).Append ("Atlas");
				popupSprite.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (assetData, sb.ToString ());
				popupSprite.spriteName = spriteName;

				UISpriteData sp = popupSprite.GetAtlasSprite ();
				// The ratio comes from the sprite's size in the atlas; an 800 by 400 sprite gives
				// 2.0, which keeps the image's proportions on the widget.
				float imageAspectRatio = (float)sp.width / (float)sp.height;
				popupSprite.aspectRatio = imageAspectRatio;
                
				// The banner click handler is set only for sprite pages; ClickCloseButton clears
				// it before it shows the next entry.
				UIEventListener.Get(popupSprite.gameObject).onClick = ClickBaner;
			}
		}
		else
		{
			Destroy (gameObject);
		}
	}

	IEnumerator PopupDataFromWeb()
	{
		string send_url = Define.Ins.serverPath + "page/Main/getPopupNoticeInfo.aspx";
		
		WWW www = new WWW(send_url);
		
		yield return www;
		
		if (www.error == null)
		{
			Debug.Log(send_url);
			
			// The response body is Base64 text holding JSON; each element of its "bl_popup_notice"
			// array becomes one entry, in array order.
			string serializeString = Common.Base64Decode(www.text);

			var reader = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

			var tempData = reader["bl_popup_notice"] as System.Collections.IList;

			popupNoticeInfoList = new List<bl_popup_notice> ();

			for (int i = 0; i < tempData.Count; i++) 
			{
				var dr = tempData[i] as System.Collections.IDictionary;
				
				bl_popup_notice temp = new bl_popup_notice();
				
				temp.idx = System.Convert.ToInt32(dr["idx"].ToString());
				temp.image_name = dr["image_name"].ToString();
				temp.link_url = dr["link_url"].ToString();
				// The value is first turned into a string, and Convert.ToBoolean then parses text
				// such as "True" or "False".
				temp.is_web_view = System.Convert.ToBoolean(dr["is_web_view"].ToString());

				print (temp.link_url);

				popupNoticeInfoList.Add(temp);
			}

			totalPopupNoticeCount = popupNoticeInfoList.Count;

			isInit = true;
		}
	}
	
	public void CheckOn()
	{
		if (isNoMoreTodayUnseen) isNoMoreTodayUnseen = false;
		else isNoMoreTodayUnseen = true;
	}
	
	public void ClickCloseButton(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX (SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		// Moves on while a next entry exists. Example: with 3 entries, clicks at index 0 and 1
		// show entries 1 and 2, and the click at index 2 closes the popup.
		if (currentpageNumber+1 < totalPopupNoticeCount)
		{
			// Hides the previous web page, so at most one web view child is active at a time.
			if (goActiveWebPage != null)
				goActiveWebPage.SetActive(false);
			currentpageNumber ++;
			bl_popup_notice temp = popupNoticeInfoList [currentpageNumber];

			UIEventListener.Get(popupSprite.gameObject).onClick = null;

			if (temp.is_web_view == true)
			{
				goSpriteAnchor.SetActive (false);
				goWebViewAnchor.SetActive (true);
				goActiveWebPage = goWebViewAnchor.transform.GetChild(currentpageNumber).gameObject;
				goActiveWebPage.SetActive (true);
			}
			else
			{
				goSpriteAnchor.SetActive (true);
				goWebViewAnchor.SetActive (false);
				
				string spriteName = temp.image_name;
				
				StringBuilder sb = new StringBuilder ();
				sb.Append (spriteName).Append ("Atlas");
				popupSprite.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (assetData, sb.ToString ());
				popupSprite.spriteName = spriteName;
				
				UIEventListener.Get(popupSprite.gameObject).onClick = ClickBaner;
				
				UISpriteData sp = popupSprite.GetAtlasSprite ();
				float imageAspectRatio = (float)sp.width / (float)sp.height;
				popupSprite.aspectRatio = imageAspectRatio;

                // The new sprite can differ in size, so the grid lays out again and the scroll
                // view resets afterward.
                grid.repositionNow = true;
                grid.onReposition = scrollView.ResetPosition;
			}
		}
		else
		{
			// Records the close: NoticeTimeCheck from the check-box toggle, NoticePopup as 1, and
			// the current day of the month.
			if (isNoMoreTodayUnseen)
			{
				PlayerPrefs.SetInt("NoticeTimeCheck", 1);
			}
			else
			{
				PlayerPrefs.SetInt("NoticeTimeCheck", 0);
			}
			
			PlayerPrefs.SetInt("NoticePopup", 1);
			PlayerPrefs.SetInt("NoticePopupTimeDay", System.DateTime.Now.Day);
			
			Destroy(this.gameObject);
		}
	}
	
	private void ClickBaner(GameObject go)
	{
		// Turns off the collider while handling the click so repeat clicks are ignored; it is
		// turned back on when the entry has no link.
		go.collider.enabled = false;
		
		bl_popup_notice temp = popupNoticeInfoList [currentpageNumber]; 

		if (temp.link_url != string.Empty)
		{
			Application.OpenURL (temp.link_url);

			Destroy(gameObject);
		}
		else 
		{
			go.collider.enabled = true;
		}
	}
}
