/*
 * Shows a reference card in a mini-card view with a caption and lets the player confirm or reject
 * it. The panel stays transparent from Awake until InitPanel supplies the card, the text and both
 * callbacks. Confirm runs its callback and then destroys the popup, while reject only destroys it;
 * OnDisable then runs the cancel callback unless confirm was clicked.
 */
using UnityEngine;
using Model;

public class DemocardGetPopup : MonoBehaviour {

	UIPanel			panel;
	UILabel 		infoLabel;
	GameObject 		goMinicard;
	GameObject 		goCancelButton;
	GameObject 		goConfirmButton;
	
	bool			isClickYes;

	System.Action CancelAction = ()=>{};
	System.Action ConfirmAction = ()=>{};

	void Awake()
	{
		panel			= GetComponent<UIPanel>();
		infoLabel 		= transform.FindChild("InfoLabel").GetComponent<UILabel>();
		
		goMinicard 		= transform.FindChild("IdentificationCard").FindChild("pf_CardMini").gameObject;
		goCancelButton	= transform.FindChild("Button").FindChild("Reject").gameObject;
		goConfirmButton	= transform.FindChild("Button").FindChild("Confirm").gameObject;

		UIEventListener.Get(goCancelButton).onClick = ClickCancel;
		UIEventListener.Get(goConfirmButton).onClick = ClickConfirm;
		
		// 처음 시작할때는... 투명하게. 
		panel.alpha = 0.0f;
	}
	
	void OnDisable()
	{
		// isClickYes is set only by ClickConfirm, so any other way the popup is disabled or
		// destroyed counts as a cancel.
		if(!isClickYes)
		{
			CancelAction.Invoke();
		}
	}
	
	// 아이템 인포메이션 세팅
	public void InitPanel(Model.ref_card targetCard, string aInfoLabel, System.Action aConfirmAction, System.Action aCancelAction)  {
		goMinicard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(targetCard, 1);
		infoLabel.text = aInfoLabel;
		
		ConfirmAction = aConfirmAction;
		CancelAction = aCancelAction;
		
		panel.alpha = 1.0f;
	}
	
	
	
	void ClickCancel(GameObject go) {
		Destroy(gameObject);
	}
	
	void ClickConfirm(GameObject go) {
		
		isClickYes = true;
		//여기에 실질적인 yes정보를 넣음.
		ConfirmAction.Invoke();
		
		Destroy(gameObject);
	}
}
