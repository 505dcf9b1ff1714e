using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Model;

/// <summary>
/// Log of the dialogue lines shown so far, one "teller: line" paragraph each, in a scroll view.
/// Close destroys the log and gives the dialogue's log button back its collider.
/// </summary>
public class DialogueLogCtr : MonoBehaviour
{
	private UILabel labelLog;
	private UIScrollView scrollView;
	private GameObject buttonClose;
	private GameObject goLogButton;

	void Awake()
	{
		scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();
		labelLog = scrollView.transform.FindChild("Label").GetComponent<UILabel>();
		buttonClose = transform.FindChild("ButtonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
	}

	public void ShowDialgoueLog(List<ref_dialogueContent> dialogueLog, GameObject logButton)
	{
		goLogButton = logButton;

		StringBuilder sb = new StringBuilder();
		foreach (ref_dialogueContent line in dialogueLog)
		{
			AppendLine(sb, line.dialogue_teller, line.dialogue_content);
		}
		labelLog.text = sb.ToString();
		scrollView.ResetPosition();
	}

	/// <summary>
	/// The tutorial's dialogue log, shown the same way.
	/// </summary>
	public void ShowDialgoueLog(List<ref_tutorial_dialogue> dialogueLog, GameObject logButton)
	{
		goLogButton = logButton;

		StringBuilder sb = new StringBuilder();
		foreach (ref_tutorial_dialogue line in dialogueLog)
		{
			AppendLine(sb, line.teller, line.content);
		}
		labelLog.text = sb.ToString();
		scrollView.ResetPosition();
	}

	static void AppendLine(StringBuilder sb, string teller, string content)
	{
		sb.Append("[FFFE00]").Append(teller).Append("[FFFFFF]\n");
		sb.Append(content).Append("\n\n");
	}

	void ClickClose(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
		if (goLogButton != null)
		{
			goLogButton.GetComponent<BoxCollider>().enabled = true;
		}
		Destroy(gameObject);
	}
}
