/*
 * A nine-button raid level picker. Awake finds the popup button, its label and the nine level
 * buttons, records each button's editor position and collapses all of them to the origin. Tapping
 * the popup button toggles between OpenPupupList, which tweens the buttons out to their recorded
 * positions, and ClosePupupList, which pulls them back. Tapping a level button stores
 * RaidMapDataManager.Ins.raidLevel, highlights that button, updates the label, asks the map
 * manager to refresh and closes the list. Both TurnOffLevelSelectButtonBoxCollider and LevelSelect
 * hide the higher level buttons according to raidAreaInfo.Count.
 */
using UnityEngine;
using System.Collections;
using State;
using Model;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class RaidLevelSelecter : MonoBehaviour
{	
	/// <summary>
	/// The toggle for the list; its collider is off while an open or close animation runs.
	/// </summary>
	GameObject goPopupButton;
	/// <summary>
	/// Index i holds Button_Level_(i+1); every loop here assumes exactly nine entries.
	/// </summary>
	GameObject[] goLevelSelectButton = new GameObject[9];
	
	/// <summary>
	/// The selected level's button gets this sprite; all other buttons get DEACTIVE_LEVEL_SPRITE.
	/// </summary>
	const string ACTIVE_LEVEL_SPRITE = "risk level_menu";
	const string DEACTIVE_LEVEL_SPRITE = "risk level_menu_1";
	
	/// <summary>
	/// Set only after the 0.5 s wait in the open and close routines, so it describes the state
	/// after the animation has finished.
	/// </summary>
	bool isOpen = false;
	
	UILabel selectLevelLabel;

	/// <summary>
	/// Open positions, captured in Awake before the buttons are moved to the origin.
	/// </summary>
	Vector3[] buttonPosition = new Vector3[9];	
	
	void Awake()
	{		
		// Child names must match exactly; a missing child leaves FindChild with null, and the
		// .gameObject access then throws here in Awake.
		goPopupButton = transform.FindChild("PopupButton").gameObject;
		
		selectLevelLabel = goPopupButton.transform.FindChild("LevelCounterLabel").GetComponent<UILabel>();
		// The label and highlight start at level 1 whatever level is stored, until LevelSelect or
		// a button tap redraws them.
		selectLevelLabel.text = "Lv 1";		
		
		goLevelSelectButton[0] = transform.FindChild("LevelSelectList").FindChild("Button_Level_1").gameObject;
		goLevelSelectButton[1] = transform.FindChild("LevelSelectList").FindChild("Button_Level_2").gameObject;
		goLevelSelectButton[2] = transform.FindChild("LevelSelectList").FindChild("Button_Level_3").gameObject;
		goLevelSelectButton[3] = transform.FindChild("LevelSelectList").FindChild("Button_Level_4").gameObject;
		goLevelSelectButton[4] = transform.FindChild("LevelSelectList").FindChild("Button_Level_5").gameObject;
		goLevelSelectButton[5] = transform.FindChild("LevelSelectList").FindChild("Button_Level_6").gameObject;
		goLevelSelectButton[6] = transform.FindChild("LevelSelectList").FindChild("Button_Level_7").gameObject;
		goLevelSelectButton[7] = transform.FindChild("LevelSelectList").FindChild("Button_Level_8").gameObject;
		goLevelSelectButton[8] = transform.FindChild("LevelSelectList").FindChild("Button_Level_9").gameObject;
		
		for (int i=0; i<9; i++)		
		{			
			if (i==0)
			{
				goLevelSelectButton[i].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
			}
			else
			{
				goLevelSelectButton[i].GetComponent<UISprite>().spriteName = DEACTIVE_LEVEL_SPRITE;	
			}
			
			buttonPosition[i] = new Vector3(goLevelSelectButton[i].transform.localPosition.x, goLevelSelectButton[i].transform.localPosition.y, goLevelSelectButton[i].transform.localPosition.z);
			
			// Collapsed to the origin so the list starts closed; OpenPupupList moves the buttons
			// back out to buttonPosition.
			goLevelSelectButton[i].transform.localPosition = Vector3.zero;
			// All nine buttons share one handler, which tells them apart by object name.
			UIEventListener.Get(goLevelSelectButton[i]).onClick = LevelSelectButtonClick;
		}
		
		UIEventListener.Get(goPopupButton).onClick = OnPopupButtonClick;
	}
	
	/// <summary>
	/// true disables every level button collider and false enables them all; in both cases the
	/// buttons above the level allowed by raidAreaInfo.Count are then hidden and made unclickable.
	/// </summary>
	void TurnOffLevelSelectButtonBoxCollider(bool isOff)
	{		
		
		if (isOff==true)	// 일괄 끄고
		{
			foreach(GameObject enableBC in goLevelSelectButton)
			{					
				((Collider)enableBC.GetComponent<BoxCollider>()).enabled = false;
			}
		}
		else//일괄 켜고
		{
			foreach(GameObject enableBC in goLevelSelectButton)
			{					
				((Collider)enableBC.GetComponent<BoxCollider>()).enabled = true;
			}
		}
		
		// Each full ten entries shows one more level: count 25 falls in 20 to 29 and hides indices
		// 3 to 8, leaving levels 1 to 3. Any count of 80 or more hides nothing.
		int count = RaidMapDataManager.Ins.raidAreaInfo.Count;
		
		// Hiding runs after the bulk enable, so hidden buttons end with their colliders off even
		// when isOff is false.
		if(count<10)
		{
			goLevelSelectButton[1].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[1].collider.enabled = false;
			goLevelSelectButton[2].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[2].collider.enabled = false;
			goLevelSelectButton[3].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[3].collider.enabled = false;
			goLevelSelectButton[4].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[4].collider.enabled = false;
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(10<= count && count < 20)
		{			
			goLevelSelectButton[2].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[2].collider.enabled = false;
			goLevelSelectButton[3].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[3].collider.enabled = false;
			goLevelSelectButton[4].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[4].collider.enabled = false;
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(20<=count && count < 30)
		{		
			goLevelSelectButton[3].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[3].collider.enabled = false;
			goLevelSelectButton[4].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[4].collider.enabled = false;
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(30<=count && count < 40)
		{		
			goLevelSelectButton[4].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[4].collider.enabled = false;
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(40<=count && count < 50)
		{			
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(50<=count && count < 60)
		{			
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(60<=count && count < 70)
		{		
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(70<=count && count < 80)
		{			
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
	}
	
	/// <summary>
	/// The tweens take 0.3 s but the wait is 0.5 s, so the level buttons become clickable only
	/// after they have settled. Re-enabling them also hides the ones beyond the level count again.
	/// </summary>
	IEnumerator OpenPupupList()
	{
		for (int i=0; i<9; i++)
		{
			HOTween.To(goLevelSelectButton[i].transform, 0.3f, new TweenParms().Prop("localPosition", buttonPosition[i]));
		}
		yield return new WaitForSeconds(0.5f);
		isOpen = true;
		((Collider)goPopupButton.GetComponent<BoxCollider>()).enabled = true;
		TurnOffLevelSelectButtonBoxCollider(false);
	}
	
	IEnumerator ClosePupupList()
	{		
		// Colliders go off before the slide starts so no level can be picked while the buttons are
		// moving.
		TurnOffLevelSelectButtonBoxCollider(true);
		for (int i=0; i<9; i++)
		{
			// Vector3.left*15 is (-15, 0, 0) in local space, a point just left of the origin where
			// Awake collapsed the buttons.
			HOTween.To(goLevelSelectButton[i].transform, 0.3f, new TweenParms().Prop("localPosition", Vector3.left*15));
		}
		yield return new WaitForSeconds(0.5f);
		isOpen = false;
		((Collider)goPopupButton.GetComponent<BoxCollider>()).enabled = true;
	}
	
	/// <summary>
	/// The popup collider is disabled here and re-enabled by whichever coroutine runs, so taps
	/// during the animation are ignored.
	/// </summary>
	void OnPopupButtonClick (GameObject go)
	{
		((Collider)goPopupButton.GetComponent<BoxCollider>()).enabled = false;
		if(isOpen == true)
		{
			StartCoroutine(ClosePupupList());
		}
		else
		{
			StartCoroutine(OpenPupupList());
		}
	}
	
	/// <summary>
	/// Callers clear every highlight first and then mark the single selected button active.
	/// </summary>
	void AllButtonOffImageLevelSelectButton()
	{
		foreach(GameObject buttonOffImage in goLevelSelectButton)
		{
			buttonOffImage.GetComponent<UISprite>().spriteName = DEACTIVE_LEVEL_SPRITE;
		}
	}
	
	/// <summary>
	/// Redraws the highlight and label from the stored raidLevel, for when the level changes
	/// outside this picker. A level outside 1 to 9 leaves every button inactive and the label
	/// unchanged. It then applies the same hiding by count without touching the other colliders.
	/// </summary>
	public void LevelSelect()
	{
		AllButtonOffImageLevelSelectButton();
		print ("___________________________________레이드 레벨 = "+BattleDataManager.Ins.raidLevel);
		switch(RaidMapDataManager.Ins.raidLevel)
		{
			case 1: 
				goLevelSelectButton[0].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 1";
				break;
			
			case 2:
				goLevelSelectButton[1].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 2";
				break;
			
			case 3:
				goLevelSelectButton[2].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 3";
				break;
			
			case 4:
				goLevelSelectButton[3].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 4";
				break;
			
			case 5:
				goLevelSelectButton[4].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 5";
				break;
			
			case 6:
				goLevelSelectButton[5].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 6";
				break;
			
			case 7:
				goLevelSelectButton[6].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 7";
				break;
			
			case 8:
				goLevelSelectButton[7].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 8";
				break;
			
			case 9:
				goLevelSelectButton[8].GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 9";
				break;
		}
		
		// Same thresholds as in TurnOffLevelSelectButtonBoxCollider: count 5 hides indices 1 to 8,
		// leaving only level 1, and count 80 or more hides nothing.
		int count = RaidMapDataManager.Ins.raidAreaInfo.Count;
		
		if(count<10)
		{
			goLevelSelectButton[1].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[1].collider.enabled = false;
			goLevelSelectButton[2].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[2].collider.enabled = false;
			goLevelSelectButton[3].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[3].collider.enabled = false;
			goLevelSelectButton[4].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[4].collider.enabled = false;
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(10<= count && count < 20)
		{			
			goLevelSelectButton[2].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[2].collider.enabled = false;
			goLevelSelectButton[3].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[3].collider.enabled = false;
			goLevelSelectButton[4].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[4].collider.enabled = false;
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(20<=count && count < 30)
		{		
			goLevelSelectButton[3].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[3].collider.enabled = false;
			goLevelSelectButton[4].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[4].collider.enabled = false;
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(30<=count && count < 40)
		{		
			goLevelSelectButton[4].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[4].collider.enabled = false;
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(40<=count && count < 50)
		{			
			goLevelSelectButton[5].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[5].collider.enabled = false;
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(50<=count && count < 60)
		{			
			goLevelSelectButton[6].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[6].collider.enabled = false;
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(60<=count && count < 70)
		{		
			goLevelSelectButton[7].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[7].collider.enabled = false;
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
		else if(70<=count && count < 80)
		{			
			goLevelSelectButton[8].GetComponent<UISprite>().alpha = 0.0f;
			goLevelSelectButton[8].collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Clears the highlights and re-enables all level colliders (minus hidden ones), then disables
	/// the tapped button's collider. ClosePupupList, started at the end, disables them all again
	/// straight away, before its first yield.
	/// </summary>
	void LevelSelectButtonClick (GameObject go)
	{
		AllButtonOffImageLevelSelectButton();
		TurnOffLevelSelectButtonBoxCollider(false);
		((Collider)go.GetComponent<BoxCollider>()).enabled = false;
		// A name outside the nine cases leaves the level and label unchanged, but the map refresh
		// and the close still run with no button highlighted.
		switch(go.name)
		{
			case "Button_Level_1": 
				RaidMapDataManager.Ins.raidLevel = 1;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 1";
				break;
			
			case "Button_Level_2":
				RaidMapDataManager.Ins.raidLevel = 2;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 2";
				break;
			
			case "Button_Level_3":
				RaidMapDataManager.Ins.raidLevel = 3;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 3";
				break;
			
			case "Button_Level_4":
				RaidMapDataManager.Ins.raidLevel = 4;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 4";
				break;
			
			case "Button_Level_5":
				RaidMapDataManager.Ins.raidLevel = 5;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 5";
				break;
			
			case "Button_Level_6":
				RaidMapDataManager.Ins.raidLevel = 6;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 6";
				break;
			
			case "Button_Level_7":
				RaidMapDataManager.Ins.raidLevel = 7;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 7";
				break;
			
			case "Button_Level_8":
				RaidMapDataManager.Ins.raidLevel = 8;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 8";
				break;
			
			case "Button_Level_9":
				RaidMapDataManager.Ins.raidLevel = 9;
				go.GetComponent<UISprite>().spriteName = ACTIVE_LEVEL_SPRITE;
				selectLevelLabel.text = "Lv 9";
				break;
		}	
		
		// Called only after raidLevel has been written above.
		RaidMapDataManager.Ins.raidMapManager.UpdateRaidMapAreaInfo();
		// Closing also re-enables the popup button after the 0.5 s wait, so the list can be opened
		// again.
		StartCoroutine(ClosePupupList());
	}	
}
