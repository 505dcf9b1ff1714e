/*
 * Shows one card as a small tile in the card book list and opens its detail panel when tapped.
 * Awake caches the tile's sprites, level label and six star objects, and adds a drag-scroll
 * component and a box collider so the tile both scrolls the list and receives NGUI clicks.
 * UpdateCardInfo must run after Awake. It finds the player's history entry for the card, fills the
 * frame, class, attribute and stars, starts the portrait load, and greys the tile when no entry
 * exists. OnClick builds the detail panel only for owned cards, and that panel's close button
 * destroys it.
 */
using UnityEngine;
using System.Collections;
using Model;
using System.Linq;


public class BookCardMiniCtr : MonoBehaviour 
{
	UISprite spr_Card;
	UISprite spr_Frame;
	UISprite spr_Attribute;
	UISprite spr_Class;
	UILabel labelCardLevel;
	
	/// <summary>
	/// Card currently shown; set by UpdateCardInfo and read by LoadCardSpr and OnClick.
	/// </summary>
	private ref_card _refCard { get; set; }
	/// <summary>
	/// Stays null unless a history entry with the same card_id was found, and that is what marks
	/// the card as owned.
	/// </summary>
	private Data_player_card_history playerCardHistory { get; set; }
	private GameObject [] go_StarList;
	private GameObject goCardMini{ get; set; } // mini 프리팹 오브젝트
	/// <summary>
	/// Detail panel opened by the last OnClick; ClickCloseButton destroys this instance.
	/// </summary>
	private GameObject PF_BookDetail;
	private bool isMine = false;

	void Awake()
	{
		// mini 프리팹 오브젝트 초기화
		goCardMini = transform.FindChild("CardMini").gameObject;
		// 스프라이트 초기화
		spr_Frame = goCardMini.transform.FindChild("Spr_Frame").GetComponent<UISprite>();
		spr_Card = goCardMini.transform.FindChild("Spr_Card").GetComponent<UISprite>();
		spr_Attribute = goCardMini.transform.FindChild("Spr_Attribute").GetComponent<UISprite>();
		spr_Class = goCardMini.transform.FindChild("Spr_Class").GetComponent<UISprite>();
		// 레이블 초기화
		labelCardLevel = goCardMini.transform.FindChild("Label_Level").GetComponent<UILabel>();
		// 별 초기화
		go_StarList = new GameObject[6];
		for(int i=0;i < go_StarList.Length;i++)
		{
			go_StarList[i] = goCardMini.transform.FindChild("Star").FindChild("Star"+i).gameObject;
			go_StarList[i].SetActive(false);
		}

		gameObject.AddComponent<UIDragScrollView>();
	    BoxCollider collider = gameObject.AddComponent<BoxCollider>();
	    // Collider matches the tile size, 106 by 118, so taps and drags anywhere on the tile
	    // register.
	    collider.size = new Vector3(106, 118, 1);
	    collider.center = new Vector3(0, 0, 0);
	}

	void Start()
	{
		
	}

	public void UpdateCardInfo(ref_card refCard)
	{
		// MiniCard를 가지고 있는지 검사
		_refCard = refCard;
		// The first history entry with a matching card_id wins, and the loop stops there.
		foreach(Data_player_card_history DPCH in UserDataManager.Ins.playerCardHistory)
		{
			if(DPCH.card_id == _refCard.card_id)
			{
				playerCardHistory = DPCH;
				break;
			}
		}
		// MiniCard 정보 세팅
		// 랭크세팅
		for(int i=0;i < go_StarList.Length;i++)
		{
			go_StarList[i].SetActive(false);
		}
		
		// 카드 정보 세팅
		goCardMini.SetActive(true);
		StartCoroutine(LoadCardSpr());
		// The level label is always blank in the book view.
		labelCardLevel.text = string.Empty;

		spr_Frame.spriteName = CardDataManager.Ins.GetCardMiniFrame(_refCard.rare_type);
		spr_Class.spriteName = CardDataManager.Ins.GetCardClass(_refCard.class_type);
		spr_Attribute.spriteName = CardDataManager.Ins.GetAttributeSprName(_refCard.attribute);
	
		// One star per rarity step: rare_type 4 lights Star0 to Star3. The star array holds six
		// objects.
		for(int i=0;i < _refCard.rare_type;i++)
		{
			go_StarList[i].SetActive(true);
			// For evolution id 1 or 2, the lit stars switch to the card_rare_2 sprite.
			if(_refCard.fixed_evolution_id == 1 || _refCard.fixed_evolution_id == 2)
			{
				go_StarList[i].GetComponent<UISprite>().spriteName = "card_rare_2";
			}
		}

		// miniCard가 없으면 색상 블랙으로
		if(playerCardHistory == null)
		{
			isMine = false;
			// A grey tint of 85,85,85 marks a card the player has never had.
			spr_Frame.color = new Color32(85,85,85,255);
			spr_Card.color = new Color32(85,85,85,255);
			spr_Attribute.color = new Color32(85,85,85,255);
			spr_Class.color = new Color32(85,85,85,255);
			for(int i=0;i < go_StarList.Length;i++)
			{
				go_StarList[i].GetComponent<UISprite>().color = new Color32(85,85,85,255);
			}
		}
		else
		{
			isMine = true;
		}
	}

	private IEnumerator LoadCardSpr()
    {
        // Looks for the portrait atlas in three bundles in turn: bundle 6 named Card_S, then 19
        // named Card_Add_01, then 23 named Card_Add_02, stopping at the first hit. For card_id
        // 110101 the atlas sought is 110101_SAtlas and the sprite is 110101_S. SingleOrDefault
        // throws if two bundle entries share both number and name.
        bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 6).Where(r => r.assetbundle_name == "Card_S").SingleOrDefault();
        UIAtlas atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _refCard.card_id + "_SAtlas");

        //atlas를 못찾았다면
        if (atlas == null) 
        { 
            dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 19).Where(r => r.assetbundle_name == "Card_Add_01").SingleOrDefault();
            atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _refCard.card_id + "_SAtlas");
            //그래도 atlas를 못찾았다면
            if (atlas == null)
            {
                dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 23).Where(r => r.assetbundle_name == "Card_Add_02").SingleOrDefault();
                atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, _refCard.card_id + "_SAtlas");
            }
        }
        spr_Card.atlas = atlas;
        spr_Card.spriteName = _refCard.card_id + "_S";
        // All the work happens before this single yield, so the sprite is set in the same frame
        // the coroutine starts.
        yield return null;
    }

	private void OnClick()
	{
		// 카드를 가지고 있으면 Detail표시
		if(isMine)
		{
			// Only owned cards reach here; the panel is parented to the top panel at its origin
			// with unit scale.
			PF_BookDetail = Instantiate(PrefabManager.Ins.PF_BookDetail) as GameObject;
	        PF_BookDetail.transform.parent = SceneManager.Ins.topPanel.transform;
	        PF_BookDetail.transform.localPosition = new Vector3(0, 0, 0);
	        PF_BookDetail.transform.localScale = Vector3.one;
	        
	        BookDetailCtr BookDetailCtr = PF_BookDetail.AddComponent<BookDetailCtr>();
	        BookDetailCtr.refCard = _refCard;    
	        GameObject CloseButton = PF_BookDetail.transform.FindChild("CloseButton").gameObject;       

			GameObject card = Instantiate(PrefabManager.Ins.PF_Card) as GameObject;
            card.transform.parent = PF_BookDetail.transform.FindChild("Left");
            card.transform.localPosition = new Vector3(55f, -5f, 0f);
            card.transform.localScale = new Vector3(1f, 1f, 1f);

            card.layer = LayerMask.NameToLayer("TOP");

            // The large card gets its own manager, filled with the same card, and tapping that
            // card calls CardExpand.
            BookDetailManager bookDetailManager = card.AddComponent<BookDetailManager>();
            bookDetailManager.UpdateCardInfo(_refCard);

            card.AddComponent<BoxCollider>().size = new Vector3(330, 500, 1f);
            UIEventListener.Get(card).onClick = bookDetailManager.CardExpand;


            
            UIEventListener.Get(CloseButton).onClick = ClickCloseButton;
		}
		//카드를 가지고 있지 않으면 Return
		else
		{
			return;
		}
	}

	private void ClickCloseButton(GameObject go)
	{
		print("BookDetail파괴");
		if(PF_BookDetail != null)
		{
			Destroy(PF_BookDetail);
		}
	}

}
