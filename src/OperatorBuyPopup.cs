/*
 * Shows a purchase confirmation popup for an operator. The caller passes the operator row and the
 * callbacks to InitPanel, and Start waits on isReady before filling in the name and price and
 * showing the panel. Cancel runs onClickNo and Confirm runs onClickYes, and each one then destroys
 * the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Model;

public class OperatorBuyPopup : MonoBehaviour
{
	private bool isReady;
	private UIPanel panel;
	private ref_operator_info refOperatorInfo;

	private UILabel priceLabel;
	private UILabel operatorNameLabel;

	private GameObject goCancelButton;
	private GameObject goConfirmButton;

	private UIEventListener.VoidDelegate onClickYes;
	private UIEventListener.VoidDelegate onClickNo;

	void Awake()
	{
		panel = this.GetComponent<UIPanel>();

		priceLabel = transform.FindChild("Notice").FindChild("Price").FindChild("Label").GetComponent<UILabel>();
		operatorNameLabel = transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();

		goCancelButton = transform.FindChild("Buttons").FindChild("CancelButton").gameObject;
		goConfirmButton = transform.FindChild("Buttons").FindChild("ConfirmButton").gameObject;

		UIEventListener.Get(goCancelButton).onClick = ClickCancelButton;
		UIEventListener.Get(goConfirmButton).onClick = ClickConfirmButton;

		// The panel stays hidden until UpdateInfo fills it, so no empty labels flash on screen.
		panel.alpha = 0;

	}



	IEnumerator Start()
	{
		// InitPanel may arrive after Start begins; polling each frame defers UpdateInfo until
		// then.
		while (!isReady)
		{
			yield return null;
		}
		UpdateInfo();
	}

	public void UpdateInfo()
	{
		 
		operatorNameLabel.text = refOperatorInfo.operator_name;
		// The price is shown as a plain integer with no formatting.
		priceLabel.text = refOperatorInfo.price.ToString();

		panel.alpha = 1;
	}

	public void InitPanel(ref_operator_info aRefOperatorInfo, UIEventListener.VoidDelegate aOnClickYes, UIEventListener.VoidDelegate aOnClickNo)
	{
		refOperatorInfo = aRefOperatorInfo;
		onClickYes = aOnClickYes;
		onClickNo = aOnClickNo;
		isReady = true;
	}

	void ClickCancelButton(GameObject goButton)
	{
		onClickNo(goButton);
		Destroy(gameObject);
	}

	void ClickConfirmButton(GameObject goButton)
	{
		onClickYes(goButton);
		Destroy(gameObject);
	}
}
