/*
 * A popup that names the newly opened difficulty, taken from MissionDataManager's pending flag. It
 * then resets that flag so the notice shows once, and the confirm button closes the popup.
 */
using UnityEngine;
using Model;

public class OpenDifficultCtr : MonoBehaviour
{
	private UILabel labelDiifficult;
	private GameObject buttonConfirm;
	public ref_area _refArea;
	
	void Awake ()
	{
		labelDiifficult = transform.FindChild("labelDifficult").GetComponent<UILabel>();
		buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
		UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
	}
	
	void Start ()
	{
		// Only HARD and VERY_HARD set the text; any other value leaves the label as authored in
		// the prefab.
		if (MissionDataManager.Ins.openTypeForDifficult == State.OPEN_TYPE_DIFFICULT.HARD)
		{
			labelDiifficult.text = "어려움";
		}
		else if (MissionDataManager.Ins.openTypeForDifficult == State.OPEN_TYPE_DIFFICULT.VERY_HARD)
		{
			labelDiifficult.text = "매우어려움";
		}
		
		// Resetting to NONE after reading keeps a later popup from announcing the same unlock
		// again.
		MissionDataManager.Ins.openTypeForDifficult = State.OPEN_TYPE_DIFFICULT.NONE;
	}
	
	private void ClickConfirm(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		Destroy(this.gameObject);
	}
}
