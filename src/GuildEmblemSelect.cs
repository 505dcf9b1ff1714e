/*
 * Runs a pick-one emblem dialog. Awake wires the click handlers, names each emblem sprite by its
 * position, and hides the panel until InitEmblemSelectPanal stores a callback and shows it.
 * Clicking an emblem moves the single visible highlight. The select button passes the chosen
 * 1-based number to the callback, while close and cancel skip it, and both then destroy the
 * dialog.
 */
using UnityEngine;

public class GuildEmblemSelect : MonoBehaviour 
{
	public UIPanel panel;
	
	public delegate void ChoiceEmblem(int amblemNumber);
	
	//선택한 엠블렘 인덱스 노드
	ChoiceEmblem choiceEmblem;
	
	public GameObject[] goEmblemArray;
	public UISprite[] selectSpriteArray;

	UIScrollView scrollView;
	UIGrid grid;
	GameObject goCloseButton;
	GameObject goSelectButton, goCancelButton;
	
	//선택된 엠블렘 인덱스
	int selectEmblemNumber = 1;
	
	void Awake()
	{
		panel = gameObject.GetComponent<UIPanel>();
		
		//스크롤 뷰
		scrollView = transform.FindChild("GuildEmblemTable").FindChild("ScrollViewPanel").GetComponent<UIScrollView>();
		//스크롤뷰에 그리드
		grid = scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
		
		goCloseButton = transform.FindChild("CloseButton").gameObject;
		goCancelButton = transform.FindChild("Buttons").FindChild("CancelButton").gameObject;
		goSelectButton = transform.FindChild("Buttons").FindChild("SelectButton").gameObject;

		for(int x=0;x<goEmblemArray.Length;x++)
		{
			UIEventListener.Get(goEmblemArray[x]).onClick = OnClickEmblem;
			// The sprite name comes from the slot position, so slot 0 shows emblem1 and slot 2
			// shows emblem3.
			goEmblemArray[x].GetComponent<UISprite>().spriteName = "emblem" + (x + 1);
			// Index 0 keeps its highlight so that it matches the default selectEmblemNumber of 1.
			if( x > 0 )
			{
				selectSpriteArray[x].alpha = 0;
			}
		}
		
		UIEventListener.Get(goSelectButton).onClick = ClickEmblemSelect;
		UIEventListener.Get(goCloseButton).onClick = ClickCloseButton;
		UIEventListener.Get(goCancelButton).onClick = ClickCloseButton;
		
		// Stays invisible until InitEmblemSelectPanal sets alpha to 1.
		panel.alpha = 0;
	}
	
	public void InitEmblemSelectPanal(ChoiceEmblem aChoiceEmblem)
	{
		choiceEmblem = aChoiceEmblem;
		panel.alpha = 1;
	}
	
	void OnClickEmblem( GameObject go )
	{
		string[] stringSplit = new string[2];
		stringSplit = go.name.Split('_');
		
		// Reads the text after the first underscore in the clicked object's name as a 1-based
		// number, so a name ending in _3 selects 3 and lights selectSpriteArray[2].
		selectEmblemNumber = System.Convert.ToInt32(stringSplit[1]);
		
		for( int i = 0; i < selectSpriteArray.Length; i++ )
		{
			selectSpriteArray[i].alpha = 0;
		}
		
		selectSpriteArray[selectEmblemNumber-1].alpha = 1;
	}
	
	void ClickEmblemSelect( GameObject go )
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		// The callback gets the number before the dialog destroys itself.
		choiceEmblem(selectEmblemNumber);
		Destroy(gameObject);
	}
	
	void ClickCloseButton( GameObject go )
	{	
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(gameObject);
	}
}
