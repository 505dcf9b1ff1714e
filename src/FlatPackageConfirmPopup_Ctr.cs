/*
 * Confirms a flat-package purchase. OK asks the in-app purchase manager for the 30-day product
 * that matches package_type and then closes the popup, while Cancel plays the cancel sound and
 * closes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using JsonFx.Json;
using JsonFx.IO;

public class FlatPackageConfirmPopup_Ctr : MonoBehaviour {

	GameObject ok_Button;
	GameObject cancel_Button;
	
	/// <summary>
	/// Set by whatever opens the popup. A value other than Frugal or Fat requests no product, but
	/// OK still closes the popup.
	/// </summary>
	public State.FLAT_PACKAGE_TYPE package_type;
	
	void Awake()
	{
		ok_Button = transform.FindChild("Main").FindChild("OK_Button").gameObject;
		cancel_Button = transform.FindChild("Main").FindChild("Cancel_Button").gameObject;
		
		UIEventListener.Get(ok_Button).onClick = Click_OKButton;
		UIEventListener.Get(cancel_Button).onClick = Click_CloseButton;
	}
	
	void Click_OKButton(GameObject go)
	{	
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		
		StartCoroutine(Co_Click_OKButton(go));
	}
	
	IEnumerator Co_Click_OKButton(GameObject go)
	{	
		// The product request starts one frame after the click, following the click sound.
		yield return null;


		if(package_type == State.FLAT_PACKAGE_TYPE.Frugal)
		{
			GoogleInAppManager.Instance.GetProductDataFromGooglePlay("frugal_flat_30_days");
		}
		
		else if(package_type == State.FLAT_PACKAGE_TYPE.Fat)
		{
			GoogleInAppManager.Instance.GetProductDataFromGooglePlay("fat_flat_30_days");
		}

		
		// Destroy takes effect at the end of the frame, so the collider line after it still runs.
		Destroy(gameObject);

		go.collider.enabled = true;
	}
	
	void Click_CloseButton(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		
		Destroy(gameObject);
	}
}
