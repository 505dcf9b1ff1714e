/*
 * Handles a coupon entry popup. Confirm strips spaces from the typed text and then either reports
 * a missing code or passes the code, with this popup, to EventDataManager.SetGOSCoupon. Cancel
 * destroys the popup.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class CouponCtr : MonoBehaviour 
{
	GameObject buttonConfirm;
	GameObject buttonCancel;
	UILabel labelCouponNumber;

	void Awake()
	{
		buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
		buttonCancel = transform.FindChild("buttonCancel").gameObject;
		UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
		UIEventListener.Get(buttonCancel).onClick = ClickCancel;
		labelCouponNumber = transform.FindChild("InputCouponNumber").FindChild("Label").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () {
	
	}

	void ClickConfirm(GameObject go)
	{
		// The confirm collider stays disabled afterwards, except when the empty-code popup is
		// shown.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		//입력값에서 공백제거
        string couponeCode = labelCouponNumber.text;
        // The pattern is a literal space, so only space characters are removed; tabs and other
        // whitespace remain.
        couponeCode = System.Text.RegularExpressions.Regex.Replace(couponeCode, " ", "");
		// If the label still holds its fixed placeholder text, that counts as no input, the same
		// as an empty string.
		if(couponeCode == "-없고 대소문자구분없이입력하세요." || couponeCode == string.Empty)
		{
			//쿠폰번호를 입력하세요 팝업
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.EVENT_COUPON_NO_NUMBER);
			go.GetComponent<BoxCollider>().enabled = true;
		}
		else 
		{			
			//쿠폰번호 입력값을 사용해서 지급내역데이터얻기
			StartCoroutine(EventDataManager.Ins.SetGOSCoupon(couponeCode, gameObject));
		}
	}

	void ClickCancel(GameObject go)
	{
		// Disabling the collider means further clicks on cancel do nothing while the popup is
		// being destroyed.
		go.GetComponent<BoxCollider>().enabled = false;
		SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL);
		if(gameObject != null) 
		{
			Destroy(gameObject);
		}
	}
}
