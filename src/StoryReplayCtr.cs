/*
 * Controls one story list entry: it shows its title, and when clicked, but only if the entry is
 * read, it replays its area's dialogue through a DialogueCtr added in Start.
 */
using UnityEngine;
using System.Linq;

public class StoryReplayCtr : MonoBehaviour {
	private UILabel storyTitle;
	public string title;
	public int areaID;
	public bool isRead;

	private DialogueCtr dialogueCtr;
	private Model.ref_area refArea;

	void Awake(){
		storyTitle = this.transform.FindChild("labelTitle").GetComponent<UILabel>();
	}

	void Start(){
		storyTitle.text = title;
		dialogueCtr = this.gameObject.AddComponent<DialogueCtr>();
	}

	void OnClick(){
		if(isRead){
			// Single throws unless exactly one area matches areaID.
			refArea = InitGameManager.Ins.data_ref_area_list.Where(r => r.area_id == areaID).Single();
			MissionDataManager.Ins.selectDialogueInfo = new Model.SelectDialogueInfo();
			StartCoroutine(dialogueCtr.createDialogueForReplay(refArea));
		}
	}

}
