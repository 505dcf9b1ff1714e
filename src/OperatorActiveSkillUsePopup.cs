/*
 * Shows a confirmation popup for an operator skill. The caller passes the skill row and the yes/no
 * callbacks to InitPanel. Start polls isReady each frame, then fills in the name, the explanation
 * and an icon named after skill_id, and makes the panel visible. Both buttons destroy the popup;
 * Confirm first runs onClickYes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

public class OperatorActiveSkillUsePopup : MonoBehaviour
{
	private bool isReady;
	private ref_operator_skill operatorSkillInfo;
	private UIPanel panel;

	private UILabel skillNameLabel;
	private UILabel skillInfoLabel;
	private UISprite skillIconSprite;

	private GameObject goCancelButton;
	private GameObject goConfirmButton;


	private UIEventListener.VoidDelegate onClickYes;
	private UIEventListener.VoidDelegate onClickNo;

	void Awake()
	{
		panel = this.GetComponent<UIPanel>();

		skillNameLabel = transform.FindChild("Title").FindChild("Label").GetComponent<UILabel>();
		skillInfoLabel = transform.FindChild("Notice").FindChild("Label").GetComponent<UILabel>();

		skillIconSprite = transform.FindChild("SkillIcon").FindChild("Sprite").GetComponent<UISprite>();

		goCancelButton = transform.FindChild("Buttons").FindChild("CancelButton").gameObject;
		goConfirmButton = transform.FindChild("Buttons").FindChild("ConfirmButton").gameObject;

		UIEventListener.Get(goCancelButton).onClick = ClickCancelButton;
		UIEventListener.Get(goConfirmButton).onClick = ClickConfirmButton;

		// The panel stays invisible until UpdateInfo has filled it.
		panel.alpha = 0;
	}


	IEnumerator Start()
	{
		// InitPanel may come before or after Start; this loop covers both.
		while (!isReady)
		{
			yield return null;
		}
		UpdateInfo();
	}

	void OnDisable()
	{
		// Destroy disables the object first, so the no callback runs here after either button,
		// even after onClickYes on Confirm.
		onClickNo(goCancelButton);
	}

	public void InitPanel(ref_operator_skill aOperatorSkillInfo, UIEventListener.VoidDelegate aOnClickYes, UIEventListener.VoidDelegate aOnClickNo)
	{
		onClickYes = aOnClickYes;
		onClickNo = aOnClickNo;
		operatorSkillInfo = aOperatorSkillInfo;
		isReady = true;
	}

	public void UpdateInfo()
	{
		skillNameLabel.text = operatorSkillInfo.skill_name;
		skillInfoLabel.text = operatorSkillInfo.explanation;

		// The icon sprite is looked up by skill_id, for example 42 gives "42".
		skillIconSprite.spriteName = operatorSkillInfo.skill_id.ToString();

		panel.alpha = 1;
	}

	void ClickCancelButton(GameObject goButton)
	{
		Destroy(gameObject);
	}
    
	void ClickConfirmButton(GameObject goButton)
	{
		onClickYes(goButton);

		Destroy(gameObject);
	}
}
