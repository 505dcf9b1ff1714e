/*
 * Runs the card-to-deck step of tutorial chapters 3, 6 and 6_1. Start checks the current chapter
 * and waits for that chapter's coroutine, which waits one frame, finds a list card and a deck slot
 * by name, moves them to the "TOP" layer and places a pointer arrow under this object. Highlight
 * frames then go on the card and the slot: Start adds them for chapters 3 and 6, and Tutorial6_1
 * adds its own. ClickSlot undoes all of this, marks the deck step done, resumes the tutorial on
 * TutorialCtr and destroys this object. ClickSlot depends on miniCard and cardDeckSlot having been
 * set by a chapter coroutine.
 */
using UnityEngine;
using System.Collections;

public class TutorialCardDeckCtr : MonoBehaviour {
	
	/// <summary>
	/// The list card, assigned by whichever chapter coroutine runs and later read by Start and
	/// ClickSlot.
	/// </summary>
	private GameObject miniCard;
	/// <summary>
	/// The target deck slot; its child "pf_CardMini" gets the layer changes, while the slot
	/// highlight is parented to the slot itself.
	/// </summary>
	private GameObject cardDeckSlot;
	
	/// <summary>
	/// Highlight instances created per chapter and destroyed in ClickSlot.
	/// </summary>
	private GameObject PF_TutorialCardSelect;
	private GameObject PF_TutorialCardSlotSelect;
	
	private GameObject PF_TutorialArrow;
	
	// Use this for initialization
	IEnumerator Start () {
	
		// Only these three chapters do anything; in any other chapter this component stays idle
		// until ClickSlot.
		if(TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_3)
		{
			// Start waits for the coroutine to finish because miniCard and cardDeckSlot are only
			// assigned inside it, and the parenting below needs them.
			yield return StartCoroutine(Tutorial3());
			
			PF_TutorialCardSelect = Instantiate(PrefabManager.Ins.PF_TutorialCardSelect) as GameObject;
			PF_TutorialCardSelect.transform.parent = miniCard.transform;
			PF_TutorialCardSelect.transform.localPosition = Vector3.zero;
			PF_TutorialCardSelect.transform.localScale = Vector3.one;
			// The card frame is 135x145 and the slot frame below is 130x140, the same sizes used
			// in every chapter.
			PF_TutorialCardSelect.transform.FindChild("spriteBG").GetComponent<UISprite>().SetDimensions(135,145);
			
			PF_TutorialCardSlotSelect = Instantiate(PrefabManager.Ins.PF_TutorialCardSelect) as GameObject;
			PF_TutorialCardSlotSelect.transform.parent = cardDeckSlot.transform;
			PF_TutorialCardSlotSelect.transform.localPosition = Vector3.zero;
			PF_TutorialCardSlotSelect.transform.localScale = Vector3.one;
			PF_TutorialCardSlotSelect.transform.FindChild("spriteBG").GetComponent<UISprite>().SetDimensions(130,140);
		}
		else if(TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_6)
		{
			yield return StartCoroutine(Tutorial6());
			
			PF_TutorialCardSelect = Instantiate(PrefabManager.Ins.PF_TutorialCardSelect) as GameObject;
			PF_TutorialCardSelect.transform.parent = miniCard.transform;
			PF_TutorialCardSelect.transform.localPosition = Vector3.zero;
			PF_TutorialCardSelect.transform.localScale = Vector3.one;
			
			PF_TutorialCardSelect.transform.FindChild("spriteBG").GetComponent<UISprite>().SetDimensions(135,145);
			
			PF_TutorialCardSlotSelect = Instantiate(PrefabManager.Ins.PF_TutorialCardSelect) as GameObject;
			PF_TutorialCardSlotSelect.transform.parent = cardDeckSlot.transform;
			PF_TutorialCardSlotSelect.transform.localPosition = Vector3.zero;
			PF_TutorialCardSlotSelect.transform.localScale = Vector3.one;
			
			PF_TutorialCardSlotSelect.transform.FindChild("spriteBG").GetComponent<UISprite>().SetDimensions(130,140);
		}
		else if(TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_6_1)
		{
			// No setup follows here because Tutorial6_1 creates its own highlights.
			yield return StartCoroutine(Tutorial6_1());
		}

		
		
	}
	
	IEnumerator Tutorial3()
	{
		// The searches below run one frame after Start rather than in the same frame.
		yield return null;
		
		miniCard = GameObject.Find("002").gameObject;
			
		cardDeckSlot = GameObject.Find("CardSlot_6").gameObject;
		
		//depth
		miniCard.layer = LayerMask.NameToLayer("TOP");
		// Setting layer changes only this GameObject, not its children; ClickSlot later sets both
		// objects back to "GUI".
		cardDeckSlot.transform.FindChild("pf_CardMini").gameObject.layer = LayerMask.NameToLayer("TOP");
		
		//arrow
		PF_TutorialArrow = Instantiate(PrefabManager.Ins.PF_TutorialArrow1) as GameObject;
		PF_TutorialArrow.transform.parent = this.gameObject.transform;
		// Position is local to this object, so the arrow follows this panel.
		PF_TutorialArrow.transform.localPosition = new Vector3(205,30, 0);
		PF_TutorialArrow.transform.localScale = Vector3.one;
		
	}
	
	IEnumerator Tutorial6()
	{
		yield return null;
		
		// Unlike chapter 3, the card is found by walking a fixed path under PF_CardList, so
		// renaming any level breaks the lookup.
		miniCard = GameObject.Find("PF_CardList")
						.gameObject.transform.FindChild("CardListPanel")
						.FindChild("CardListTable")
						.FindChild("003").gameObject;
			
		cardDeckSlot = GameObject.Find("CardSlot_1").gameObject;
		
		//depth
		miniCard.layer = LayerMask.NameToLayer("TOP");
		cardDeckSlot.transform.FindChild("pf_CardMini").gameObject.layer = LayerMask.NameToLayer("TOP");
		
		//arrow
		PF_TutorialArrow = Instantiate(PrefabManager.Ins.PF_TutorialArrow2) as GameObject;
		PF_TutorialArrow.transform.parent = this.gameObject.transform;
		PF_TutorialArrow.transform.localPosition = new Vector3(300, 100, 0);
		PF_TutorialArrow.transform.localScale = Vector3.one;
		
	}
	
	IEnumerator Tutorial6_1()
	{
		yield return null;
		
		miniCard = GameObject.Find("PF_CardList")
						.transform.FindChild("CardListPanel")
						.FindChild("CardListTable")
						.FindChild("004").gameObject;
			
		cardDeckSlot = GameObject.Find("CardSlot_2").gameObject;
		
		//depth
		miniCard.layer = LayerMask.NameToLayer("TOP");
		cardDeckSlot.transform.FindChild("pf_CardMini").gameObject.layer = LayerMask.NameToLayer("TOP");
		
		PF_TutorialCardSelect = Instantiate(PrefabManager.Ins.PF_TutorialCardSelect) as GameObject;
		PF_TutorialCardSelect.transform.parent = miniCard.transform;
		PF_TutorialCardSelect.transform.localPosition = Vector3.zero;
		PF_TutorialCardSelect.transform.localScale = Vector3.one;
			
		PF_TutorialCardSelect.transform.FindChild("spriteBG").GetComponent<UISprite>().SetDimensions(135,145);
		
		PF_TutorialCardSlotSelect = Instantiate(PrefabManager.Ins.PF_TutorialCardSelect) as GameObject;
		PF_TutorialCardSlotSelect.transform.parent = cardDeckSlot.transform;
		PF_TutorialCardSlotSelect.transform.localPosition = Vector3.zero;
		PF_TutorialCardSlotSelect.transform.localScale = Vector3.one;
			
		PF_TutorialCardSlotSelect.transform.FindChild("spriteBG").GetComponent<UISprite>().SetDimensions(130,140);
		
		//arrow
		PF_TutorialArrow = Instantiate(PrefabManager.Ins.PF_TutorialArrow3) as GameObject;
		PF_TutorialArrow.transform.parent = this.gameObject.transform;
		PF_TutorialArrow.transform.localPosition = new Vector3(-20, -50, 0);
		// Only this chapter's arrow is tilted, by 15 degrees about z.
		PF_TutorialArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 15)); 
		PF_TutorialArrow.transform.localScale = Vector3.one;
		
	}
	
	public void ClickSlot()
	{
		// Set first, before the layers are restored and the instances destroyed.
		TutorialDataManager.Ins.isDoneDeck = true;
		
		//depth
		miniCard.layer = LayerMask.NameToLayer("GUI");
		cardDeckSlot.transform.FindChild("pf_CardMini").gameObject.layer = LayerMask.NameToLayer("GUI");
		
		Destroy(PF_TutorialArrow);
		Destroy(PF_TutorialCardSelect);
		Destroy(PF_TutorialCardSlotSelect);
		
		// Chapters 6 and 6_1 both continue with CoTutorial_6; any other chapter starts nothing.
		if (TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_3) 
		{
			// The tutorial controller is found by the name Unity gives an instantiated prefab
			// clone.
			StartCoroutine(GameObject.Find("PF_TutorialButton(Clone)").GetComponent<TutorialCtr>().CoTutorial_3());
		}
		else if(TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_6 || TutorialDataManager.Ins.currentChapter == State.TUTORIAL_CHAPTER.TUTORIAL_6_1)
		{
			StartCoroutine(GameObject.Find("PF_TutorialButton(Clone)").GetComponent<TutorialCtr>().CoTutorial_6());	
		}
		
		Destroy(this.gameObject);
	}
}
