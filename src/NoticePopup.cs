/*
 * Shows a paged notice popup whose pages are atlases loaded from an asset bundle, one per banner
 * name, nine at most. Awake finds the sprite and the next button, hides the panel and disables the
 * button's collider. Start's LoadAssetData counts the atlases it finds, shows the first page and
 * turns input back on. Each click moves forward one page; on the last page a click writes the
 * notice PlayerPrefs keys and destroys the popup.
 */
using Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class NoticePopup : MonoBehaviour 
{
	private UIPanel panel;

	private int totalPageNumber;
	/// <summary>
	/// Page numbers start at 1, and page n shows atlas[n-1] and banner[n-1].
	/// </summary>
	private int currentPageNumber = 1;

	private UISprite mainSprite;
	
	private GameObject goButton;
	private UILabel goButtonLabel;
	
	private GameObject goOneDayUnseenCheckBox;
	/// <summary>
	/// Starts true and CheckOn flips it; when the popup closes, true writes 1 to "NoticeTimeCheck"
	/// and false writes 0.
	/// </summary>
	private bool isNoMoreTodayUnseen = true;

	private bl_assetbundle assetData;

	private UIAtlas[] atlas = new UIAtlas[9];

	/// <summary>
	/// Each entry is used as the sprite name, and with "Atlas" appended as the atlas name, e.g.
	/// "notice01" asks for "notice01Atlas".
	/// </summary>
	string[] banner = new string[] { "notice01", "notice02", "notice03", "notice04", "notice05", "notice06", "notice07", "notice08", "notice09"};
	
	void Awake()
	{
		panel = GetComponent<UIPanel>();

		goButtonLabel = transform.FindChild("NoticePopup").FindChild("BottomBar").FindChild("Button").FindChild("NextButton").FindChild("Label").GetComponent<UILabel>();

		mainSprite = transform.FindChild("NoticePopup").FindChild("MainSprite").GetComponent<UISprite>();
		goButton = transform.FindChild("NoticePopup").FindChild("BottomBar").FindChild("Button").FindChild("NextButton").gameObject;
		UIEventListener.Get (goButton).onClick = ClickOnNextPage;
		
		panel.alpha = 0.0F;
		goButton.collider.enabled = false;
	}
	
	IEnumerator Start()
	{
		LoadAssetData ();

		yield return null;
	}

	private void LoadAssetData()
	{
		// SingleOrDefault returns null when no entry has number 17 and this name, and throws when
		// more than one does.
		assetData = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 17).Where(r => r.assetbundle_name == "PopUpNotice").SingleOrDefault();

		totalPageNumber = 0;
		
		StringBuilder sb = new StringBuilder ();
		for (int i = 0; i < atlas.Length; i++) 
		{
			// Clears the builder before appending, so each pass builds a fresh atlas name and not
			// a longer one.
			sb.Remove(0, sb.Length).Append(banner[i]);
			atlas[i] = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle (assetData, sb.Append("Atlas").ToString ());
			
			if 	(atlas[i] != null)
				totalPageNumber++; 
		}

		if (totalPageNumber == 0) 
			Destroy (gameObject);

		goButton.collider.enabled = true;
		mainSprite.atlas = atlas [0];
		mainSprite.spriteName = banner [0];
		panel.alpha = 1.0F;
		
		// With a single page the label changes right away, so the first click closes the popup.
		if (currentPageNumber == totalPageNumber) 
		{
			goButtonLabel.text = "닫 기";
		}
	}

	public void CheckOn()
	{
		if (isNoMoreTodayUnseen) isNoMoreTodayUnseen = false;
		else isNoMoreTodayUnseen = true;
	}

	public void ClickOnNextPage(GameObject go)
	{
		// Example: with 3 pages, a click on page 1 shows atlas[1], and a click on page 3 takes the
		// else branch and closes.
		if (currentPageNumber < totalPageNumber)
		{
			currentPageNumber ++;
			mainSprite.atlas = atlas[currentPageNumber-1];
			mainSprite.spriteName = banner[currentPageNumber-1];
			
			if (currentPageNumber == totalPageNumber)
			{
				goButtonLabel.text = "닫 기";
			}
		}
		else
		{
			if (isNoMoreTodayUnseen)
			{
				PlayerPrefs.SetInt("NoticeTimeCheck", 1);
			}
			else
			{
				PlayerPrefs.SetInt("NoticeTimeCheck", 0);
			}
			
			// Besides the check-box value, records that the popup was shown and the current day of
			// the month.
			PlayerPrefs.SetInt("NoticePopup", 1);
			PlayerPrefs.SetInt("NoticePopupTimeDay", System.DateTime.Now.Day);

			Destroy(this.gameObject);
		}
	}
}
