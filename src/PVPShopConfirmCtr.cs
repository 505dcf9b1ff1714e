/*
 * Shows a yes/no confirmation for one store item. Awake wires the cancel button and caches the
 * labels. Init_Confirm must then attach the caller's OK handler and fill in the item's name and
 * price. Cancel closes the dialog, while closing on OK is left to the attached handler.
 */
using UnityEngine;
using Model;

public class PVPShopConfirmCtr : MonoBehaviour 
{
	GameObject cancel_Button;
	GameObject ok_Button;

	UILabel title_Label;
	UILabel explain_Label;
	UILabel explain2_Label;
	
	// Use this for initialization
	void Awake () 
	{
		cancel_Button = transform.FindChild("Cancel_Button").gameObject;
		UIEventListener.Get( cancel_Button ).onClick = Click_Cancel_Button;
		
		ok_Button = transform.FindChild("OK_Button").gameObject;

		title_Label = this.transform.FindChild("Title_Label").GetComponent<UILabel>();
		explain_Label = this.transform.FindChild("Explain_Label").GetComponent<UILabel>();
		explain2_Label = this.transform.FindChild("Explain2_Label").GetComponent<UILabel>();
	}

	public void Init_Confirm(ref_pvpStoreItem item, UIEventListener.VoidDelegate onClickYes)
	{
		// The handler receives the OK button; the store cell's buy coroutine destroys that
		// button's parent to close this dialog.
		UIEventListener.Get( ok_Button ).onClick += onClickYes;
		title_Label.text = item.item_name;
		explain_Label.text = item.price.ToString();
	}
	
	void Click_Cancel_Button(GameObject go)
	{
		// The collider is switched off because Destroy only takes effect at the end of the frame,
		// and a second click could otherwise land first.
		go.collider.enabled = false;
		Destroy(this.gameObject);
	}
}
