/*
 * Runs an operator's dialogue bubble: Start waits for SelectOperator, which loads and sorts the
 * dialogue rows, shows the first comment and may play its voice, then opens the bubble. Whatever
 * voice is playing, its length becomes the bubble's lifetime. OnClick steps through the rows,
 * replays a voice and reopens the bubble. closeTime is shared by OnClick, EffectShowDialogue and
 * EffectClosewDialogue, and each of them can reset it. An OperatorDialogueCtr added to the label
 * object can close the bubble on its own while the operator voice plays.
 */
using UnityEngine;
using System.Collections;
using Model;
using System.Collections.Generic;
using System.Linq;

public class OperationCtr : MonoBehaviour
{
	///////////////// 150513
	private GameObject spriteOperator = null;
	private GameObject operatorLabel = null;
	private int operatorID;
	/// <summary>
	/// Rows for operatorID, sorted by operator_dialogue_id; index 0 is the first line, and OnClick
	/// wraps back to it.
	/// </summary>
	private List<ref_operator> operatorDialogueList;
	private int dialogueCount = 0;
	private UILabel label_Text;
	/// <summary>
	/// Voice length from PlayVoice; it stays 0 when no voice plays, so the bubble closes right
	/// after opening.
	/// </summary>
	private float tmpSoundCloseTime;
	/// <summary>
	/// Seconds left before the bubble shrinks; EffectClosewDialogue counts it down, and setting it
	/// to 0 ends that countdown on its next frame.
	/// </summary>
	private float closeTime;

	void Awake()
	{
		spriteOperator = this.transform.FindChild("Body").FindChild("Spr_Operator").gameObject;
		// 150513
		label_Text = this.transform.FindChild("Task").FindChild("Label_Text").GetComponent<UILabel>();
		operatorLabel = this.transform.FindChild("Task").gameObject;
		// 20150512 오브별 대사 X, Y 위치조절 
		operatorLabel.transform.localPosition += Vector3.up * 50 + Vector3.right * 50;
	}
	IEnumerator Start()
	{
		// Waiting here makes sure the list and tmpSoundCloseTime are set before the bubble opens.
		yield return StartCoroutine(SelectOperator());
		dialogueCount = 0;
		operatorLabel.AddComponent<OperatorDialogueCtr>();
		StartCoroutine( EffectShowDialogue(tmpSoundCloseTime));
	}

	IEnumerator SelectOperator()
	{
		operatorID = 112149;
		// 150513
		operatorDialogueList = InitGameManager.Ins.data_ref_operator.Where(r => r.operator_id == operatorID).OrderBy(r => r.operator_dialogue_id).ToList();
		label_Text.gameObject.AddComponent<TypeWriterEffect>().SetInit(null);
		label_Text.text = operatorDialogueList.First().comment;

        // In these scene types no voice plays, and tmpSoundCloseTime keeps its earlier value,
        // which is 0 on a first run.
        if (CardDeckDataManager.Ins.mainSceneType == State.MAIN_SCENE_TYPE.RAID_MAP_SCENE || CardDeckDataManager.Ins.mainSceneType == State.MAIN_SCENE_TYPE.RAID_READY ||
			CardDeckDataManager.Ins.mainSceneType == State.MAIN_SCENE_TYPE.MISSION_SCENE || CardDeckDataManager.Ins.mainSceneType == State.MAIN_SCENE_TYPE.MISSION_READY ||
			CardDeckDataManager.Ins.mainSceneType == State.MAIN_SCENE_TYPE.LAB_READY || CardDeckDataManager.Ins.mainSceneType == State.MAIN_SCENE_TYPE.DUNGEON_READY ||
            CardDeckDataManager.Ins.mainSceneType == State.MAIN_SCENE_TYPE.NO_MC)
			yield return null;
		else
		{
            PlayVoice();
		}
	}

    public void PlayVoice()
    {
        // 150624
        if (UserDataManager.Ins.userData.tutorial2 >= 7)
            tmpSoundCloseTime = SoundManager.Instance.PlayOperator(operatorDialogueList.First().operator_dialogue_id);
    }

	IEnumerator LoadOperatorSprite(int imageID)
	{
		yield return null;
	}
	void OnClick()
	{
		// Zeroing closeTime ends any running close countdown before a new one is started.
		closeTime = 0;
		dialogueCount++;
		// Example with row types [0, 0, 1]: the first click shows row 1, and the next click hits
		// type 1, so row 0 is shown and the index resets to 0.
		if (operatorDialogueList[dialogueCount].dialogue_type == 0)
		{
			label_Text.text = operatorDialogueList[dialogueCount].comment;
		}
		else
		{
			label_Text.text = operatorDialogueList.First().comment;
			dialogueCount = 0;
		}
		// The voice here plays without the tutorial or scene checks used in SelectOperator.
		float mTemp = SoundManager.Instance.PlayOperator(operatorDialogueList[dialogueCount].operator_dialogue_id);
		StartCoroutine(EffectShowDialogue(mTemp));
	}

	 
	IEnumerator EffectShowDialogue(float aCloseTime)
	{
		// The delay lets a countdown ended by OnClick see closeTime at 0 and exit before closeTime
		// is set again.
		yield return new WaitForSeconds(0.1f);
		closeTime = aCloseTime;
		TweenScale.Begin(operatorLabel, 0.1f, Vector3.one);
		TweenAlpha.Begin(operatorLabel, 0.1f, 1);
		StartCoroutine(EffectClosewDialogue());
	}

	IEnumerator EffectClosewDialogue()
	{ 
		while (closeTime > 0)
		{
			closeTime -= Time.deltaTime;
			yield return null;
		}
		// The bubble is hidden by scaling it to zero over 0.1 s.
		TweenScale.Begin(operatorLabel, 0.1f, Vector3.zero);
		TweenAlpha.Begin(operatorLabel, 0.1f, 1);
	} 
}
