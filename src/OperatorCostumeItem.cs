/*
 * Draws one cell in an operator costume list and handles its clicks. The owner calls
 * InitCostumeItem, which defers drawing to Start through isReady, or InitCostumeItem2, which draws
 * at once; ChangeInfoCostumeItem swaps the data in an existing cell. UpdateCostumeItem sets the
 * icon, the click handler, the highlight and the selected and lock markers from the
 * is_main_slot_in, is_select and is_lock flags. Clicking an unlocked cell highlights it and asks
 * OperatorCostumeSelectCtr to change the costume. Locked cells, and cells in the main slot, open
 * detail info through OperatorManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Model;

public class OperatorCostumeItem : MonoBehaviour
{
	private bool isReady;
	/// <summary>
	/// Taken from the select controller passed to an init method.
	/// </summary>
	private OperatorManager operatorManager;
	private player_operator operatorInfo;

	private OperatorCostumeSelectCtr operatorCostumeSelectCtr;
	private OperatorDetailInfoCtr operatorDetailInfoCtr;

	private UISprite charactorSprite;
	private GameObject goSeletedLabel;
	private GameObject goLockState;
	
	private UISprite clickSprite;

	void Awake()
	{
		charactorSprite = transform.FindChild("OperatorImage").FindChild("Sprite").GetComponent<UISprite>();
		goSeletedLabel = transform.FindChild("OperatorImage").FindChild("SeletedLabel").gameObject;
		goLockState = transform.FindChild("OperatorImage").FindChild("LockState").gameObject;
		clickSprite = transform.FindChild("Background").FindChild("SelectImage").GetComponent<UISprite>();

		// The icon stays invisible until LoadCostumeSprite sets a sprite.
		charactorSprite.alpha = 0;
		goSeletedLabel.SetActive(false);
		goLockState.SetActive(false);
	}

	IEnumerator Start()
	{
		while (!isReady)
		{
			yield return null;
		}
		UpdateCostumeItem();
	}

	public void HighlightThisItem()
	{
		// All highlights are cleared first, then this cell is highlighted and its click switches
		// to opening detail info.
		operatorCostumeSelectCtr.SelectImageOffAllOperatorCostumeItem();
		UIEventListener.Get(gameObject).onClick = ClickCostumeForDetailInfo;
		clickSprite.alpha = 1;
	}




	public void InitCostumeItem(player_operator aOperatorInfo, OperatorCostumeSelectCtr aOperatorCostumeSelectCtr, OperatorDetailInfoCtr aOperatorDetailInfoCtr)
	{
		// Clearing the handler makes clicks do nothing until UpdateCostumeItem assigns one.
		UIEventListener.Get(gameObject).onClick = null;
		operatorInfo = aOperatorInfo;
		operatorManager = aOperatorCostumeSelectCtr.operatorManager;
		operatorCostumeSelectCtr = aOperatorCostumeSelectCtr;
		operatorDetailInfoCtr = aOperatorDetailInfoCtr;
		isReady = true;
	}

	public void InitCostumeItem2(player_operator aOperatorInfo, OperatorCostumeSelectCtr aOperatorCostumeSelectCtr, OperatorDetailInfoCtr aOperatorDetailInfoCtr)
	{
		UIEventListener.Get(gameObject).onClick = null;
		operatorInfo = aOperatorInfo;
		operatorManager = aOperatorCostumeSelectCtr.operatorManager;
		operatorCostumeSelectCtr = aOperatorCostumeSelectCtr;
		operatorDetailInfoCtr = aOperatorDetailInfoCtr;
		// Draws now instead of through Start.
		UpdateCostumeItem();
	}

	public void ChangeInfoCostumeItem(player_operator aOperatorInfo)
	{
		UIEventListener.Get(gameObject).onClick = null;
		operatorInfo = aOperatorInfo;

		UpdateCostumeItem();
	}

	void UpdateCostumeItem()
	{
		LoadCostumeSprite();

		// A cell in the main slot is highlighted, and a click on it opens details instead of
		// selecting it.
		if (operatorInfo.is_main_slot_in == 1)
		{
			UIEventListener.Get(gameObject).onClick = ClickCostumeForDetailInfo;
			clickSprite.alpha = 1;
		}
		else
		{
			UIEventListener.Get(gameObject).onClick = ClickCostume;
			clickSprite.alpha = 0;
		}

		if (operatorInfo.is_select == 1)
		{
			goSeletedLabel.SetActive(true);
		}
		else
		{
			goSeletedLabel.SetActive(false);
		}

		// Example: is_main_slot_in 1, is_select 0 and is_lock 0 still turns the selected label on;
		// if the cell is locked, the lock marker shows.
		if (operatorInfo.is_main_slot_in == 1)
		{
			if (operatorInfo.is_lock == 0)
			{
				goSeletedLabel.SetActive(true);
			}
			else
			{
				goLockState.SetActive(true);
			}
		}
		else
		{
			// Outside the main slot, the lock marker follows is_lock alone.
			if (operatorInfo.is_lock == 1)
			{
				goLockState.SetActive(true);
			}
			else
			{
				goLockState.SetActive(false);
			}
		}
	}

	void ClickCostume(GameObject goThisObejct)
	{
		// The collider is turned off to block repeat clicks; it is turned back on only for a
		// locked cell, which opens details instead.
		goThisObejct.collider.enabled = false;

		if (operatorInfo.is_lock == 0)
		{
			HighlightThisItem();
			operatorCostumeSelectCtr.ChangeOpeatorCostume(operatorInfo, gameObject);
		}
		else
		{
			operatorManager.OpenDetailInfo(operatorInfo);
			goThisObejct.collider.enabled = true;
		}
    }

	void ClickCostumeForDetailInfo(GameObject goThisObject)
	{	
		operatorManager.OpenDetailInfo(operatorInfo);
	}

	public void ClickSpriteOff()
	{
		clickSprite.alpha = 0;
		UIEventListener.Get(gameObject).onClick = ClickCostume;
	}

	void LoadCostumeSprite()
	{
		// Single() throws unless exactly one row matches; the value it takes is operator_id
		// itself.
		int imageUnitNo = OperatorDataManager.Ins.refOperatorInfo.Where(x => x.operator_id == operatorInfo.operator_id).Single().operator_id;

		// Example: operator_id 5 gives the sprite name "5_icon".
		charactorSprite.spriteName = "" + imageUnitNo + "" + "_icon";
		charactorSprite.alpha = 1;
		// Resizes the sprite to its native pixel size.
		charactorSprite.MakePixelPerfect();
	}
}
