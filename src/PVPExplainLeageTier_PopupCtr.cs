/*
 * Shows the league tier explanation popup and closes it on the close button. When the popup
 * starts, a coroutine loads the background sprite from an asset bundle and assigns it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
public class PVPExplainLeageTier_PopupCtr : MonoBehaviour {
   GameObject close_Button;
   UISprite backSpr;

   void Awake( ) {
	  backSpr = transform.FindChild("BackSpr").GetComponent<UISprite>( );
	  close_Button = transform.FindChild("Close_Button").gameObject;
	  UIEventListener.Get(close_Button).onClick = Click_CloseButton;
   }

   void Start( ) {
	  StartCoroutine(LoadSpriteBG( ));
   }

   void Click_CloseButton( GameObject go ) {
		go.collider.enabled = false;
		Destroy(gameObject);
   }

   /// <summary>
   /// The atlas comes from bundle entry 40 named Etc_Add_01, and SingleOrDefault gives null when no
   /// entry matches. All the work runs before the single yield.
   /// </summary>
   IEnumerator LoadSpriteBG( ) {
	  Model.bl_assetbundle dba
			 = LoadAssetManager.Ins.assetInfoList
			 .Where(r => r.assetbundle_no == 40)
			 .Where(r => r.assetbundle_name == "Etc_Add_01")
			 .SingleOrDefault( );

	  UIAtlas spriteBGAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba ,"league_info_popupAtlas");

	  backSpr.atlas = spriteBGAtlas;
	  backSpr.spriteName = "league_info_popup";
	  yield return null;
   }
}
