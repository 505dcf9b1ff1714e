/*
 * Maps the popup list's chosen value to RaidMapDataManager.Ins.raidLevel by comparing it with the
 * first five items in order, setting level 1 to 5; a value that matches none leaves the level
 * unchanged.
 */
using UnityEngine;

public class RaidLevelSelectPopupList : MonoBehaviour
{
	public UIPopupList popupList;

	public void OnPopupValueChange()
	{
		if (popupList.value == popupList.items[0]) 
		{
			RaidMapDataManager.Ins.raidLevel = 1;			
		}
		else if(popupList.value == popupList.items[1])
		{
			RaidMapDataManager.Ins.raidLevel = 2;			
		}
		else if(popupList.value == popupList.items[2])
		{
			RaidMapDataManager.Ins.raidLevel = 3;			
		}
		else if(popupList.value == popupList.items[3])
		{
			RaidMapDataManager.Ins.raidLevel = 4;			
		}
		else if(popupList.value == popupList.items[4])
		{
			RaidMapDataManager.Ins.raidLevel = 5;			
		}
	}
}
