/*
 * Makes a rotation card slot clickable: Init stores the slot's ref_card and binds the click, and
 * each click opens a normal card info panel for that card under the top panel.
 */
using UnityEngine;
using Model;

public class SummongachaNomarlCardClick : MonoBehaviour
{
	ref_card targetCard;
	
	public void Init (ref_card aTargetCardInfo)
	{
		targetCard = aTargetCardInfo;
		
		// Assignment replaces any earlier handler, so repeated Init calls on rollover swap the
		// card rather than adding handlers.
		UIEventListener.Get (gameObject).onClick = ClickCardSlot;
	}
	
	void ClickCardSlot (GameObject goSlotButton)
	{
		goSlotButton.collider.enabled = false;
		
		GameObject goCardInfo = (GameObject)GameObject.Instantiate(PrefabManager.Ins.PF_Summongacha_Normal_Cardinfo);
		goCardInfo.transform.parent = SceneManager.Ins.topPanel.transform;
		goCardInfo.transform.localPosition = Vector3.zero;
		goCardInfo.transform.localScale = Vector3.one;
		
		goCardInfo.AddComponent<SummongachaCardInfoNormal>().InitPanel (targetCard, goSlotButton);
		
		goSlotButton.collider.enabled = true;
	}
}
