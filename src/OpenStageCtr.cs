/*
 * A popup whose confirm button plays the button sound, sets the stage-open flag to NONE and
 * removes itself.
 */
using UnityEngine;

public class OpenStageCtr : MonoBehaviour
{
	private GameObject buttonConfirm;
	
	void Awake ()
	{
		buttonConfirm = transform.FindChild("buttonConfirm").gameObject;
		UIEventListener.Get(buttonConfirm).onClick = ClickConfirm;
	}
	
	private void ClickConfirm(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		// Setting the flag to NONE marks this stage notice as handled.
		MissionDataManager.Ins.isOpenStage = State.OPEN_TYPE_STORY.NONE;
		
		Destroy(this.gameObject);
	}
}
