/*
 * Shows a paged help overlay built from child sprites named HelpPage1 to HelpPage10. Awake caches
 * the panel, the info button and the sprites, hides all sprites and hooks up the button click.
 * InitHelp must be called next: it picks a page count and sprite prefix for the help type, loads
 * each page's atlas from the "Help" asset bundle, and leaves only page one visible. Each click
 * shows the next page, and a click on the last page destroys the overlay.
 */
using UnityEngine;
using System.Linq;
using Model;

public class HelpCommon : MonoBehaviour {
	#region VAR
	/// <summary>
	/// One-based page index, so the first click moves from page 1 to page 2.
	/// </summary>
	private int currentPage		= 1;
	private int totalHelpPage;
	private UIPanel helpPanel;
	private GameObject goInfoButton;
	#endregion

	#region FUNC
	/// <summary>
	/// Has fixed length ten, so totalHelpPage must not exceed ten.
	/// </summary>
	UISprite[] helpSprite		= new UISprite[ 10 ];

	string[] gameTipSpriteName;
	Model.bl_assetbundle helpAssetBundle;
	#endregion
	private void Awake() {
		this.helpPanel		= this.transform.GetComponent<UIPanel>();
		this.goInfoButton	= this.transform.FindChild( "InfoButton" ).gameObject;
		for( int i = 0; i < 10; i++ ) {
			string strName	= "HelpPage" + ( i + 1 );
			this.helpSprite[ i ]		=  this.transform.FindChild ( strName ).GetComponent<UISprite> (); 
			this.helpSprite[ i ].gameObject.SetActive( false );
		}

		UIEventListener.Get ( this.goInfoButton ).onClick = new UIEventListener.VoidDelegate (ClickInfoButton);
	}

	public void InitHelp( HelpType aHelpType ) {
		string strSpriteName = null;

		// SingleOrDefault yields null when no entry matches, and throws when more than one does.
		helpAssetBundle	= LoadAssetManager.Ins.assetInfoList.Where( r => r.assetbundle_no == 13 ).Where( r => r.assetbundle_name == "Help" ).SingleOrDefault();

		// A type not listed here leaves totalHelpPage at its previous value and the prefix null.
		if( aHelpType == HelpType.CARD_INFO ) {
			this.totalHelpPage	= 4;
			strSpriteName		= "card_info";
		} else if( aHelpType == HelpType.CARD_SELL ) {
			this.totalHelpPage	= 1;
			strSpriteName		= "card_sell";
		} else if( aHelpType == HelpType.CARD_ENHANCE ) {
			this.totalHelpPage	= 3;
			strSpriteName		= "enhance";
		} else if( aHelpType == HelpType.CARD_EQUNEO ) {
			this.totalHelpPage	= 5;
			strSpriteName		= "equipment";
		} else if( aHelpType == HelpType.CARD_EVOL ) {
			this.totalHelpPage	= 2;
			strSpriteName		= "evolution";
		} else if( aHelpType == HelpType.CARD_FIXEVOL ) {
			this.totalHelpPage	= 1;
			strSpriteName		= "transcendence";
		} else if( aHelpType == HelpType.CARD_AWAKE ) {
			this.totalHelpPage	= 3;
			strSpriteName		= "wake";
		} else if( aHelpType == HelpType.FRIEND ) {
			this.totalHelpPage	= 1;
			strSpriteName		= "friend";
		} else if( aHelpType == HelpType.GUILD ) {
			this.totalHelpPage	= 5;
			strSpriteName		= "guild";
		} else if( aHelpType == HelpType.HISTORIC ) {
			this.totalHelpPage	= 1;
			strSpriteName		= "historic";
		} else if( aHelpType == HelpType.LAB ) {
			this.totalHelpPage	= 1;
			strSpriteName		= "lab";
		} else if( aHelpType == HelpType.MINE ) {
			this.totalHelpPage	= 1;
			strSpriteName		= "mine";
		} else if( aHelpType == HelpType.OPERATOR ) {
			this.totalHelpPage	= 5;
			strSpriteName		= "operator";
		} else if( aHelpType == HelpType.PIECE ) {
			this.totalHelpPage	= 1;
			strSpriteName		= "piece";
		} else if( aHelpType == HelpType.PVP ) {
			this.totalHelpPage	= 4;
			strSpriteName		= "PVP";
		} else if( aHelpType == HelpType.RAID ) {
			this.totalHelpPage	= 6;
			strSpriteName		= "raid";
		}

		// For CARD_INFO this sets sprites card_info1 to card_info4 from atlases card_info1Atlas to
		// card_info4Atlas. Later pages are active but transparent until clicked.
		for( int i = 0; i < totalHelpPage; i++ ) {
			int pageNo 					= i + 1;
			this.helpSprite[ i ].gameObject.SetActive( true );
			this.helpSprite[ i ].atlas	= LoadAssetManager.Ins.GetUIAtlasFromAssetBundle ( helpAssetBundle, ( strSpriteName + pageNo.ToString() +"Atlas" ) );
			this.helpSprite[ i ].spriteName	= strSpriteName + pageNo.ToString();
			this.helpSprite[ i ].MakePixelPerfect();

			if( pageNo != 1 ) {
				this.helpSprite[ i ].alpha	= 0.0f;
			}
		}

	}

	private void ClickInfoButton( GameObject Go ) {
		int prePage			= 0;

		prePage				= this.currentPage;

		// With 3 pages, clicks go 1→2 and 2→3, and the third click destroys the object. Destroy
		// completes at frame end, so the alpha lines below still run.
		if( this.currentPage < this.totalHelpPage ) {
			this.currentPage++;
		} else {
			Destroy( this.gameObject );
		}
		
		// Subtract one because pages are one-based while the array is zero-based.
		this.helpSprite[ prePage - 1 ].alpha			= 0.0f;
		this.helpSprite[ this.currentPage - 1 ].alpha	= 1.0f;
	}



}
