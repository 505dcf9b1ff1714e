/*
 * A popup that announces a sub-story for the area held in the public _refArea, which must be
 * assigned before Start runs. Start shows that area's name and its fortress's name. Confirm just
 * closes the popup, while GO builds the area-select view for that fortress before closing. On the
 * way back from a battle result GO is hidden, leaving only confirm.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model;

public class OpenSubStoryCtr : MonoBehaviour
{
	private UILabel labelSubStoryTitle;
	private UILabel labelFortressName;
	private GameObject buttonGO;
	private GameObject buttonConfirm;
	public ref_area _refArea;
	
	void Awake ()
	{
		labelSubStoryTitle = transform.FindChild("labelSubStoryTitle").GetComponent<UILabel>();
		labelFortressName = transform.FindChild("labelFortressName").GetComponent<UILabel>();
		buttonGO = transform.FindChild("buttonGO").gameObject;
		buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
		
		UIEventListener.Get(buttonGO).onClick = ClickGO;
		UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
	}
	
	void Start ()
	{
		if (MissionDataManager.Ins.nextFromBattleResult || MissionDataManager.Ins.replayFromBattleResult)
		{
			buttonGO.SetActive(false);
			// With GO hidden, confirm is moved to x 0, y -90 in its parent's space to take its
			// place.
			buttonConfirm.transform.localPosition = new Vector3(0, -90, 0);
		}
		
		labelSubStoryTitle.text = "[ " + _refArea.area_name + " ]";
		// Single requires exactly one fortress with this fortress_id; none or several matches
		// throw.
		ref_fortress fortress = (from r in InitGameManager.Ins.data_ref_fortress_list
		                         where r.fortress_id == _refArea.fortress_id 
		                         select r).Single();
		labelFortressName.text = fortress.fortress_name;
	}
	
	private void ClickGO(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(CoClickGO(go));
	}
	
	private IEnumerator CoClickGO(GameObject go)
	{
		yield return StartCoroutine(EffectManager.Ins.ClickButton(go));
		
		// The controller is added to the clicked button and given the found area, and its
		// animation starts before the area select is built.
		MissionAreaCtr missionAreaCtr = go.AddComponent<MissionAreaCtr>();
		// Picks the fortress's single area with quest_id 0 and area_type 1; Single throws unless
		// exactly one matches.
		ref_area refArea = (from r in InitGameManager.Ins.data_ref_area_list
		                    where r.fortress_id == _refArea.fortress_id &&
		                          r.quest_id == 0 && r.area_type == 1
		                    select r).Single();
		missionAreaCtr._areaInfo = refArea;
		missionAreaCtr.TopInfoAndStageInfoAnimation();
		yield return StartCoroutine(MissionDataManager.Ins.CreateAreaSelect(refArea));
		Destroy(this.gameObject);
	}
	
	private void ClickConfirm(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		Destroy(this.gameObject);
	}
}
