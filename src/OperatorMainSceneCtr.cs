using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// The main operator in the lobby: the operator's picture with a speech bubble, the operator
/// button that opens the operator scene, and the active skill button, which counts down the
/// skill's cool time and, once it has run out, asks whether to use the skill.
/// </summary>
public class OperatorMainSceneCtr : MonoBehaviour
{
	const string SKILL_USE_POPUP_PATH = "Prefab/Operator/PF_OperatorActiveSkillUsePopup";
	// Seconds a silent line stays in the bubble.
	const float NO_SPEECH_COMMENT_TIME = 3f;

	csLoadMainPage loadMainPage;
	GameObject buttonOperator;
	GameObject buttonOperatorSkill;
	UILabel labelSkillTimeRemain;
	GameObject goSkillUseNoticeIcon;

	UISprite spriteOperator;
	GameObject goDialogue;
	UILabel labelDialogue;

	// Cool time left when the operator data was read, and when that was.
	int skillCoolTimeRemain;
	DateTime skillCoolTimeReadTime;

	void Awake()
	{
		spriteOperator = transform.FindChild("Body").FindChild("Spr_Operator").GetComponent<UISprite>();
		goDialogue = transform.FindChild("Task").gameObject;
		labelDialogue = goDialogue.transform.FindChild("Label_Text").GetComponent<UILabel>();

		goDialogue.SetActive(false);
	}

	/// <summary>
	/// Takes the lobby's operator buttons; ButtonEventInjection wires them later through
	/// OperatorButtonRestore.
	/// </summary>
	public void Init(GameObject aButtonOperator, GameObject aButtonOperatorSkill, UILabel aLabelSkillTimeRemain, GameObject aSkillUseNoticeIcon, csLoadMainPage aLoadMainPage)
	{
		buttonOperator = aButtonOperator;
		buttonOperatorSkill = aButtonOperatorSkill;
		labelSkillTimeRemain = aLabelSkillTimeRemain;
		goSkillUseNoticeIcon = aSkillUseNoticeIcon;
		loadMainPage = aLoadMainPage;

		StartCoroutine(SkillCoolTimeCounter());
	}

	public void OperatorButtonRestore()
	{
		UIEventListener.Get(buttonOperator).onClick = ClickOperatorButton;
		UIEventListener.Get(buttonOperatorSkill).onClick = ClickOperatorSkillButton;
	}

	public void OperatorButtonShutDown()
	{
		UIEventListener.Get(buttonOperator).onClick = null;
		UIEventListener.Get(buttonOperatorSkill).onClick = null;
	}

	/// <summary>
	/// Shows the main operator's picture; with no main operator the picture stays hidden.
	/// </summary>
	public void ShowOperator()
	{
		player_operator mainOperator = OperatorDataManager.Ins.mainOperator;
		if (mainOperator == null)
		{
			spriteOperator.alpha = 0f;
			return;
		}

		ref_operator_info operatorInfo = OperatorDataManager.Ins.refOperatorInfo.FirstOrDefault(x => x.operator_id == mainOperator.operator_id);
		if (operatorInfo != null)
		{
			LoadOperatorSprite(operatorInfo.image_id);
		}

		spriteOperator.gameObject.SetActive(true);
		TweenAlpha.Begin(spriteOperator.gameObject, 0.2f, 1f);
	}

	/// <summary>
	/// Hides the picture and the bubble, faded out when aIsTween is set.
	/// </summary>
	public void HideOperator(bool aIsTween)
	{
		goDialogue.SetActive(false);

		if (aIsTween)
		{
			TweenAlpha.Begin(spriteOperator.gameObject, 0.2f, 0f);
		}
		else
		{
			spriteOperator.alpha = 0f;
		}
	}

	/// <summary>
	/// The greeting line for the operator's likability, spoken.
	/// </summary>
	public void OperatorFirstComment()
	{
		ref_operator_main_dialogue dialogue = GetGreetingDialogue();
		if (dialogue == null)
		{
			return;
		}

		float speechTime = SoundManager.Instance.LoadAndPlayOperatorMainDialogue(dialogue.sound_id);
		StartCoroutine(ShowComment(dialogue.comment, speechTime));
	}

	/// <summary>
	/// The same greeting line, shown without the voice.
	/// </summary>
	public void OperatorFirstCommentNoSpeech()
	{
		ref_operator_main_dialogue dialogue = GetGreetingDialogue();
		if (dialogue == null)
		{
			return;
		}

		StartCoroutine(ShowComment(dialogue.comment, NO_SPEECH_COMMENT_TIME));
	}

	/// <summary>
	/// Likability gives levels 1 to 5 in steps of 20, as for the lobby's other operator lines;
	/// greetings are dialogue type 1.
	/// </summary>
	ref_operator_main_dialogue GetGreetingDialogue()
	{
		player_operator mainOperator = OperatorDataManager.Ins.mainOperator;
		if (mainOperator == null)
		{
			return null;
		}

		int likabilityLevel = Math.Min(5, mainOperator.operator_likability / 20 + 1);

		return OperatorDataManager.Ins.refOperatorMainDialogue.FirstOrDefault(x => x.operator_id == mainOperator.operator_id
		                                                                          && x.dialogue_type == 1
		                                                                          && x.likability_type == likabilityLevel);
	}

	IEnumerator ShowComment(string aComment, float aShowTime)
	{
		goDialogue.SetActive(true);
		goDialogue.transform.localScale = Vector3.one;
		labelDialogue.text = aComment;

		yield return new WaitForSeconds(aShowTime);

		TweenScale.Begin(goDialogue, 0.1f, Vector3.zero);
	}

	void LoadOperatorSprite(int aImageId)
	{
		Model.bl_assetbundle assetbundle = LoadAssetManager.Ins.assetInfoList
			.Where(r => r.assetbundle_no == 26)
			.Where(r => r.assetbundle_name == "Operator")
			.SingleOrDefault();

		spriteOperator.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetbundle, aImageId + "Atlas");
		spriteOperator.spriteName = aImageId.ToString();
		spriteOperator.MakePixelPerfect();
	}

	void ClickOperatorButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		SceneManager.Ins.LoadScene("OperatorScene");
	}

	#region Active skill

	void ReadSkillCoolTime()
	{
		player_operator mainOperator = OperatorDataManager.Ins.mainOperator;
		skillCoolTimeRemain = (mainOperator != null) ? mainOperator.cool_time_remain : 0;
		skillCoolTimeReadTime = DateTime.Now;
	}

	int RemainSkillCoolTime()
	{
		int passed = (int)(DateTime.Now - skillCoolTimeReadTime).TotalSeconds;
		return Math.Max(0, skillCoolTimeRemain - passed);
	}

	/// <summary>
	/// Once a second: the time left as minutes and seconds, or the notice icon once the skill can
	/// be used.
	/// </summary>
	IEnumerator SkillCoolTimeCounter()
	{
		// The first lobby loads the operator data after Init.
		while (!OperatorDataManager.Ins.isFirstDataLoad)
		{
			yield return null;
		}
		ReadSkillCoolTime();

		while (true)
		{
			int remain = RemainSkillCoolTime();

			if (remain > 0)
			{
				labelSkillTimeRemain.text = (remain / 60).ToString("00") + ":" + (remain % 60).ToString("00");
				goSkillUseNoticeIcon.SetActive(false);
			}
			else
			{
				labelSkillTimeRemain.text = string.Empty;
				goSkillUseNoticeIcon.SetActive(OperatorDataManager.Ins.mainOperator != null);
			}

			yield return new WaitForSeconds(1f);
		}
	}

	void ClickOperatorSkillButton(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		player_operator mainOperator = OperatorDataManager.Ins.mainOperator;
		if (mainOperator == null || RemainSkillCoolTime() > 0)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.OPERATOR_SKILL_USE_IMPASSBLE, null);
			go.GetComponent<BoxCollider>().enabled = true;
			return;
		}

		ref_operator_info operatorInfo = OperatorDataManager.Ins.refOperatorInfo.Single(x => x.operator_id == mainOperator.operator_id);
		ref_operator_skill activeSkill = OperatorDataManager.Ins.refOperatorActiveSkill.First(x => x.skill_id == operatorInfo.active_skill_id);

		GameObject goPopup = Instantiate(Resources.Load(SKILL_USE_POPUP_PATH)) as GameObject;
		goPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		goPopup.transform.localPosition = Vector3.zero;
		goPopup.transform.localScale = Vector3.one;

		// The popup calls "no" whenever it goes away, after "yes" too, so the button comes back
		// either way.
		goPopup.AddComponent<OperatorActiveSkillUsePopup>().InitPanel(activeSkill,
		                                                           delegate(GameObject goButton) { StartCoroutine(CoUseActiveSkill(mainOperator.operator_uid)); },
		                                                           delegate(GameObject goButton) { buttonOperatorSkill.GetComponent<BoxCollider>().enabled = true; });
	}

	/// <summary>
	/// Asks the server to use the main operator's active skill. The request is that of the operator
	/// scene's updates (the send time and the encrypted player and operator uids); the Base64 JSON
	/// answer carries "RT" (rt 1 on success) and the player's operators in "player_operator".
	/// </summary>
	IEnumerator CoUseActiveSkill(int aOperatorUid)
	{
		SceneManager.Ins.WaitSpr_On_Off(true);
		yield return StartCoroutine(SceneManager.Ins.VerifyNetworkState());

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_operator_uid = Common.EncryptString_AES(aOperatorUid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Operator/operatorActiveSkillUse.aspx";

		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);
		form.AddField("ou", encrypt_operator_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		SceneManager.Ins.WaitSpr_On_Off(false);

		if (www.error != null)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.OPERATOR_SKILL_USE_FAIL, null);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		IDictionary tempRT = ((IList)reader["RT"])[0] as IDictionary;
		int rt = Convert.ToInt32(tempRT["rt"].ToString());

		if (rt != 1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.OPERATOR_SKILL_USE_FAIL, null);
			yield break;
		}

		IList operatorDataList = reader["player_operator"] as IList;
		List<player_operator> playerOperatorList = new List<player_operator>();

		for (int i = 0; i < operatorDataList.Count; i++)
		{
			IDictionary tempData = operatorDataList[i] as IDictionary;

			player_operator po = new player_operator();
			po.operator_uid = Convert.ToInt32(tempData["operator_uid"].ToString());
			po.player_uid = Convert.ToInt32(tempData["player_uid"].ToString());
			po.operator_id = Convert.ToInt32(tempData["operator_id"].ToString());
			po.origin_id = Convert.ToInt32(tempData["origin_id"].ToString());
			po.operator_likability = Convert.ToInt32(tempData["operator_likability"].ToString());
			po.operator_level = Convert.ToInt32(tempData["operator_level"].ToString());
			po.operator_exp = Convert.ToInt32(tempData["operator_exp"].ToString());
			po.skill_use_time = Convert.ToDateTime(tempData["skill_use_time"].ToString());
			po.cool_time_remain = Convert.ToInt32(tempData["cool_time_remain"].ToString());
			po.is_lock = Convert.ToInt32(tempData["is_lock"].ToString());
			po.unlock_level = Convert.ToInt32(tempData["unlock_level"].ToString());
			po.is_select = Convert.ToInt32(tempData["is_select"].ToString());
			po.is_main_slot_in = Convert.ToInt32(tempData["is_main_slot_in"].ToString());

			playerOperatorList.Add(po);
		}

		OperatorDataManager.Ins.playerOperator = playerOperatorList;

		ReadSkillCoolTime();

		// The skill's goods reach the player's data, which the lobby's bars show.
		yield return StartCoroutine(UserDataManager.Ins.UpdateData());
		PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.OPERATOR_ITEM_GET_MENT, null);
	}

	#endregion
}
