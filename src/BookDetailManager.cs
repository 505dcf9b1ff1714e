/*
 * Shows one card from a ref_card and can open an enlarged copy of it over the screen. Awake caches
 * the child widgets and six star objects, so UpdateCardInfo must run after Awake. UpdateCardInfo
 * first blanks every widget, then fills them from the card: art through a loading coroutine,
 * frame, class and attribute sprites from CardDataManager, and one star per rare_type. CardExpand
 * puts an overlay on the top panel with a scaled clone carrying its own BookDetailManager. A click
 * on that overlay calls DestroyCardExpand, which removes it and makes this card clickable again.
 */
using UnityEngine;
using Model;

public class BookDetailManager : MonoBehaviour {
	UISprite spr_Card;
	UISprite spr_CardFrame;
	UISprite spr_Class;
	UISprite spr_Attribute;
	UILabel label_Name;
	
	UILabel label_level;
	

	public ref_card _refCard{ get; set; }
	public bool isLoadDone{ get; set; }
	/// <summary>
	/// Star0 to Star5 under the "Star" child, indexed by rarity; Awake hides them all.
	/// </summary>
	private GameObject[] go_StarList;
	/// <summary>
	/// Holds the current overlay so DestroyCardExpand can remove it.
	/// </summary>
	GameObject pf_CardExpand;

	void Awake(){
		spr_Card = this.transform.FindChild("Spr_Card").GetComponent<UISprite>();
		spr_CardFrame = this.transform.FindChild("Spr_CardFrame").GetComponent<UISprite>();
		spr_Class = this.transform.FindChild("Spr_Class").GetComponent<UISprite>();
		spr_Attribute = this.transform.FindChild("Spr_Attribute").GetComponent<UISprite>();
		label_Name = this.transform.FindChild("Label").FindChild("Label_Name").GetComponent<UILabel>();
		label_level = this.transform.FindChild("Label").FindChild("Label_Lv").GetComponent<UILabel>();
		go_StarList = new GameObject[6];
		for(int i=0;i<go_StarList.Length;i++){
			go_StarList[i] = this.transform.FindChild("Star").FindChild("Star"+i).gameObject;
			go_StarList[i].SetActive(false);
		}
	}

	public void UpdateCardInfo(ref_card referenceCard){
		_refCard = referenceCard;
		// Widgets are cleared before the null check, so a null card shows blank widgets and the
		// loading card back.
		spr_CardFrame.spriteName = string.Empty;
		spr_Class.spriteName = string.Empty;
		spr_Attribute.spriteName = string.Empty;
		label_Name.text = string.Empty;
		label_level.text = string.Empty;
		// Nothing in this file sets isLoadDone back to true.
		isLoadDone = false;
		for(int i=0;i<go_StarList.Length;i++){
			go_StarList[i].SetActive(false);
		}
		if(_refCard == null){
			spr_Card.spriteName = "card_frame_back_loading";
			return;
		}
		
		// The card art is loaded by a coroutine keyed on card_id as a string, so it may appear
		// after the other widgets are filled.
		StartCoroutine(SceneManager.Ins.LoadSpriteCard_L(3,"Card_L",_refCard.card_id.ToString(),spr_Card));
		spr_CardFrame.spriteName = CardDataManager.Ins.GetCardFrame(_refCard.rare_type);
		spr_Class.spriteName = CardDataManager.Ins.GetCardClass(_refCard.class_type);
		spr_Attribute.spriteName = CardDataManager.Ins.GetAttributeSprName(_refCard.attribute);
		spr_Attribute.gameObject.transform.localScale = Vector3.one;
		spr_Attribute.gameObject.transform.localPosition = new Vector3(-127f,209f,0f);
		label_Name.text = _refCard.name.ToString();
		// Example: rare_type 3 shows Star0 to Star2; if fixed_evolution_id is 1 or 2, those stars
		// switch to the card_rare_2 sprite.
		for(int i=0;i<_refCard.rare_type;i++){
			go_StarList[i].SetActive(true);
			if(_refCard.fixed_evolution_id == 1||_refCard.fixed_evolution_id == 2){
				go_StarList[i].GetComponent<UISprite>().spriteName = "card_rare_2";
			}
		}
	}

	void DestroyCardExpand(GameObject go){
		// Undoes the collider disable done in CardExpand.
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		bc.enabled = true;
		if(pf_CardExpand != null){
			Destroy(pf_CardExpand);
		}
	}

	public void CardExpand(GameObject go){
		BoxCollider bc = gameObject.GetComponent<BoxCollider>();
		// Disabling the collider stops repeat clicks from stacking overlays.
		bc.enabled = false;

		if(_refCard == null){
			return;
		}

		pf_CardExpand = Instantiate(PrefabManager.Ins.PF_CardExpand) as GameObject;
		pf_CardExpand.transform.parent = SceneManager.Ins.topPanel.transform;
		pf_CardExpand.transform.localPosition = Vector3.zero;
		pf_CardExpand.transform.localScale = Vector3.one;
		// Depth 120 and a 1024x576 collider put a full-screen layer over the page, so a click
		// anywhere on it reaches DestroyCardExpand.
		pf_CardExpand.AddComponent<UIPanel>().depth = 120;
		pf_CardExpand.AddComponent<BoxCollider>().size = new Vector3(1024,576,1);
		UIEventListener.Get(pf_CardExpand).onClick = DestroyCardExpand;
		
		GameObject card = Instantiate(PrefabManager.Ins.PF_Card) as GameObject;
		card.transform.parent = pf_CardExpand.transform;
		card.transform.localScale = new Vector2(1.4f,1.4f);
		card.transform.localPosition = Vector3.zero;
		// On an active clone, AddComponent runs Awake at once, so UpdateCardInfo can use the
		// cached children. The clone uses the same ref_card.
		card.AddComponent<BookDetailManager>().UpdateCardInfo(_refCard);

		// Over 0.2 seconds the clone grows from scale 1.4 to 1.7 and turns 90 degrees about Z.
		TweenScale.Begin(card, 0.2f, new Vector3(1.7f,1.7f,1f));
		TweenRotation.Begin(card,0.2f, Quaternion.Euler(new Vector3(0f, 0f, 90f)));
	}
}
