/*
 * Closes an informational popup; the click disables the button's collider to stop repeat taps,
 * then destroys the popup.
 */
using UnityEngine;
public class PVPExplainLeageTier_PopupCrt : MonoBehaviour {
   GameObject close_Button;

   void Awake( ) {
	  close_Button = transform.FindChild("Close_Button").gameObject;
	  UIEventListener.Get(close_Button).onClick = Click_CloseButton;
   }

   void Click_CloseButton( GameObject go ) {
	  go.collider.enabled = false;
	  Destroy(gameObject);
   }
}
