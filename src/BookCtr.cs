/*
 * Runs the card book screen. Three attribute tabs and four class tabs filter the card reference
 * table, and each matching card becomes a BookCardMiniCtr tile in a UITable. Awake finds the tabs
 * and the main scene's help object and binds the click handlers. Start binds the back button and
 * opens the knife tab, which in turn selects the tanker class. The current attribute is kept in a
 * field so a class tab reuses it, while an attribute tab always resets the class to tanker.
 * ClickBack restores the main scene and destroys this screen.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using Model;
using System.Collections.Generic;

public class BookCtr : MonoBehaviour 
{
	List<ref_card> bookCardList;

	GameObject 	cardListTable;
	GameObject	buttonKnife;
	GameObject	buttonGun;
	GameObject	buttonCannon;
	GameObject	buttonBack;
	GameObject 	help;		// 인게임에서는 menu 밑에 메인은 help

	# region 직업
	GameObject buttonTanker;
	GameObject buttonMedic;
	GameObject buttonCommando;
	GameObject buttonMulti;
	# endregion

	UISprite tabKnife;
	UISprite tabGun;
	UISprite tabCannon;

	/// <summary>
	/// Attribute id of the selected tab: 130301 knife, 130302 gun, 130303 cannon. It stays 0 until
	/// Start runs.
	/// </summary>
	int attribute = 0;

	void Awake()
	{
		bookCardList = new List<ref_card>();

		cardListTable = transform.FindChild("spriteCardListBG").FindChild("CardList").FindChild("CardListTable").gameObject;

		buttonKnife = transform.FindChild("buttonKnife").gameObject;
		buttonGun = transform.FindChild("buttonGun").gameObject;
		buttonCannon = transform.FindChild("buttonCannon").gameObject;
		
		// Needs the main scene's top info object to exist when the book is created;
		// GameObject.Find returns null otherwise and this line throws.
		help = GameObject.Find("PF_TopInfoMainScene(Clone)").transform.FindChild("help").gameObject;
		
		UIEventListener.Get(buttonKnife).onClick = ClickKnife;
		UIEventListener.Get(buttonGun).onClick = ClickGun;
		UIEventListener.Get(buttonCannon).onClick = ClickCannon;

		# region 버튼리스너
		buttonTanker = transform.FindChild("buttonTanker").gameObject;
		buttonMedic = transform.FindChild("buttonMedic").gameObject;
		buttonCommando = transform.FindChild("buttonCommando").gameObject;
		buttonMulti = transform.FindChild("buttonMulti").gameObject;
		
		UIEventListener.Get(buttonTanker).onClick = ClickTanker;
		UIEventListener.Get(buttonMedic).onClick = ClickMedic;
		UIEventListener.Get(buttonCommando).onClick = ClickCommando;
		UIEventListener.Get(buttonMulti).onClick = ClickMulti;
		# endregion


		tabKnife = buttonKnife.GetComponent<UISprite>();
		tabGun = buttonGun.GetComponent<UISprite>();
		tabCannon = buttonCannon.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Must be assigned by whoever creates this screen before the back button is used, since
	/// ClickBack calls it.
	/// </summary>
	public csLoadMainPage mainPage { get; set; }

	IEnumerator Start()
	{
		buttonBack = GameObject.Find("UIRoot").transform.FindChild("AnchorTopLeft").FindChild("PF_TopInfoMainScene(Clone)").FindChild("ButtonCardDeckBack").gameObject;
		UIEventListener.Get(buttonBack).onClick = ClickBack;

		// Opening on the knife tab builds the first list without a user click.
		yield return StartCoroutine(CoClickKnife());

	}
	
	void Update()
	{
		// Lays the table out again every frame, keeping tile positions current while tiles are
		// created and destroyed.
		cardListTable.GetComponent<UITable>().Reposition();
	}

	private void ClickTanker(GameObject go)
	{
		StartCoroutine(CoClickTanker());
	}
	
	private IEnumerator CoClickTanker()
	{
		// card_book_tab_tab_menu marks the selected class tab, and the _1 variant marks the
		// others.
		buttonTanker.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu";
		buttonMedic.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonCommando.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonMulti.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		
		// The tanker list is rebuilt with whichever attribute is current.
		yield return StartCoroutine(UpdateCardList(attribute, (int)State.CLASS_TYPE.TANKER));
	}
	
	private void ClickMedic(GameObject go)
	{
		buttonTanker.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonMedic.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu";
		buttonCommando.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonMulti.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		
		StartCoroutine(UpdateCardList(attribute, (int)State.CLASS_TYPE.MEDIC));
	}
	
	private void ClickCommando(GameObject go)
	{
		buttonTanker.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonMedic.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonCommando.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu";
		buttonMulti.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";

		StartCoroutine(UpdateCardList(attribute, (int)State.CLASS_TYPE.COMANDO));
	}
	
	private void ClickMulti(GameObject go)
	{
		buttonTanker.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonMedic.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonCommando.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu_1";
		buttonMulti.GetComponent<UISprite>().spriteName = "card_book_tab_tab_menu";

		StartCoroutine(UpdateCardList(attribute, (int)State.CLASS_TYPE.MULTY));
	}

	private void ClickKnife(GameObject go)
	{
		StartCoroutine(CoClickKnife());
	}

	private IEnumerator CoClickKnife()
	{
		// Selecting any attribute always resets the class filter to tanker.
		attribute = 130301;
		tabKnife.spriteName = "card_book_tab_menu_knife_over";
		tabGun.spriteName = "card_book_tab_menu_gun";
		tabCannon.spriteName = "card_book_tab_menu_cannon";
		
		StartCoroutine(CoClickTanker());

		yield return null;
	}
	
	private void ClickGun(GameObject go)
	{
        attribute = 130302;
        tabKnife.spriteName = "card_book_tab_menu_knife";
        tabGun.spriteName = "card_book_tab_menu_gun_over";
        tabCannon.spriteName = "card_book_tab_menu_cannon";
        
		StartCoroutine(CoClickTanker());
	}
	
	private void ClickCannon(GameObject go)
	{
        attribute = 130303;
        tabKnife.spriteName = "card_book_tab_menu_knife";
        tabGun.spriteName = "card_book_tab_menu_gun";
        tabCannon.spriteName = "card_book_tab_menu_cannon_over";
        
		StartCoroutine(CoClickTanker());
	}

	/// <summary>
	/// Public and null-tolerant, so code can call it with null, in which case no collider is
	/// toggled.
	/// </summary>
	public void ClickBack(GameObject go)
	{
		if(go != null)
		{
			go.GetComponent<BoxCollider>().enabled = false;
		}
		
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		// Turns the main scene back on, shows its help object and reactivates the invite button
		// before this screen is removed.
		GameObject.Find("mainPageManager").GetComponent<csLoadMainPage>().MainSceneOnOff(true);
		help.SetActive(true);
		mainPage.ReActiveInviteButton();
		// Destroy takes effect only at the end of the frame, so the lines after it still run and
		// re-enable the button's collider.
		Destroy(gameObject);
		
		if(go != null)
		{
			go.GetComponent<BoxCollider>().enabled = true;
		}
	}

	private IEnumerator UpdateCardList(int attribute, int cardClass)
	{
		// Waits one frame before rebuilding.
		yield return null;

		if(bookCardList != null)
		{
			// The loop can end only because each NGUITools.Destroy call takes the child off the
			// table at once; Unity's Destroy alone would leave childCount unchanged until the
			// frame ends.
			while(cardListTable.transform.childCount > 0)
			{
				NGUITools.Destroy(cardListTable.transform.GetChild(0).gameObject);
			}
			bookCardList.Clear();
		}
		// 해당 속성, 해당 직업 카드만 걸러냄
		bookCardList = (from r in InitGameManager.Ins.data_ref_card_list
		                where r.attribute == attribute
		                where r.class_type == cardClass
		                orderby r.rare_type
		                select r).ToList();

		// bookCardList now holds the cards matching both attribute and class, sorted by rare_type
		// ascending, so tiles appear from lowest rarity up.
		foreach(ref_card r in bookCardList)
		{
			// A tile is made when the id's first two digits are 11 and the attribute matches, or
			// whenever they are 18. For example, card_id 110101 passes and 120101 is skipped. The
			// query above already guarantees the attribute match.
			if (r.attribute == attribute && r.card_id.ToString().Substring(0, 2) == "11" || r.card_id.ToString().Substring(0, 2) == "18")
			{
				GameObject go = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;

		        go.transform.parent = cardListTable.transform; 
		        go.transform.localPosition = Vector3.zero;
		        go.transform.localScale = new Vector3(1, 1, 1);
		        go.name = r.card_id.ToString();

		        // AddComponent runs the tile's Awake right away, so its children are cached before
		        // UpdateCardInfo uses them.
		        BookCardMiniCtr bookCardMiniCtr = go.AddComponent<BookCardMiniCtr>();
		        bookCardMiniCtr.UpdateCardInfo(r);
			}
		}
		
		// Final layout once all tiles exist.
		cardListTable.GetComponent<UITable>().Reposition();
	}
	


}
