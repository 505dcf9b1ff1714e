/*
 * Shows a quest info popup. Start puts refQuest's name in the title and activates the child named
 * after its quest_id, so refQuest must be set before Start. Closing disables the button, plays a
 * sound and destroys the popup.
 */
using UnityEngine;

public class ShovelInfoCtr : MonoBehaviour
{
	private GameObject buttonClose;
	public Model.ref_quest refQuest;
	UILabel labelMineName;

	void Awake()
	{
		labelMineName = transform.FindChild("spriteTitleBG").FindChild("labelTitle").GetComponent<UILabel>();
		buttonClose = transform.FindChild("buttonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
	}
	
	void Start ()
	{
		labelMineName.text = refQuest.quest_name;
		transform.FindChild(refQuest.quest_id.ToString()).gameObject.SetActive(true);
	}
	
	void ClickClose(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(gameObject);
	}
}
