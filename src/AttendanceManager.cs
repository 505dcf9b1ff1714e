/*
 * Builds the attendance popup for the current month and closes it with a short animation. Start
 * selects reference rows whose start_date month equals the current month; the year is not
 * compared. It shows the single best-reward row as a large card, then creates one
 * AttendanceCheckCtr per row in list order. The close button disables itself and runs a coroutine
 * that animates and destroys the whole popup.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class AttendanceManager : MonoBehaviour 
{
	GameObject dailyCheck;
	GameObject bestReward;
	GameObject table;
	GameObject buttonClose;
	UILabel labelCopy;
	UILabel labelGetDate;

	void Awake()
	{
		dailyCheck = transform.FindChild("DailyCheck").gameObject;
		bestReward = transform.FindChild("BestReward").gameObject;
		table = dailyCheck.transform.FindChild("scrollViewList").FindChild("Table").gameObject;
		buttonClose = transform.FindChild("buttonClose").gameObject;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
		labelCopy = bestReward.transform.FindChild("labelCopy").GetComponent<UILabel>();
		labelGetDate = bestReward.transform.FindChild("spriteLabelBG").FindChild("labelGetDate").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () 
	{
		//현재달의 Ref_event_attendance 조회하여 MAX 출석일수 조회
		int refCardID = InitGameManager.Ins.data_ref_event_attendance.Where(i => i.start_date.Month == System.DateTime.Now.Month)
			.Where(r => r.reward_best == 1).Single().reward_id;
		
		// The same query runs twice, and each Single requires exactly one reward_best row in the
		// month, otherwise it throws.
		int rewardedDate = InitGameManager.Ins.data_ref_event_attendance.Where(i => i.start_date.Month == System.DateTime.Now.Month)
			.Where(r => r.reward_best == 1).Single().attendance_count;
		
		// SingleOrDefault yields null when no card matches refCardID, and that value is passed
		// unchanged to UpdateCardInfo.
		Model.ref_card tmp_ref_card = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refCardID).SingleOrDefault();
		GameObject card = Instantiate(PrefabManager.Ins.PF_Card) as GameObject;
		card.transform.parent = bestReward.transform;
		card.transform.localPosition = new Vector3(0, 20, 0);
		card.transform.localScale = new Vector3(0.7f, 0.7f, 1);
		CardFrontInfoCtr info_ctr = card.AddComponent<CardFrontInfoCtr>();
		info_ctr.UpdateCardInfo(tmp_ref_card, 0);
		card.AddComponent<BoxCollider>().size = new Vector3(250f, 350f, 1f);
		labelCopy.text = "출석 보상은[FFFF00] 보급고[FFFFFF]로 지급됩니다.";
		// The day shown is the best row's attendance_count field, not its position in the list.
		labelGetDate.text = rewardedDate+"일째 획득 가능";
		
		var monthRows = InitGameManager.Ins.data_ref_event_attendance.Where(i => i.start_date.Month == System.DateTime.Now.Month).ToList();
		for(int i =0; i<monthRows.Count(); i++)
		{
			GameObject check = Instantiate(PrefabManager.Ins.PF_AttendanceCheck) as GameObject;
			check.transform.parent = table.transform;
			check.transform.localPosition = Vector3.zero;
			check.transform.localScale = Vector3.one;
			// The fields are set right after AddComponent, before the component's Start runs on a
			// later frame. checkCount is the 1-based list position, e.g. the third row gets 3.
			check.AddComponent<AttendanceCheckCtr>().refEventAttendance = monthRows[i];
            check.GetComponent<AttendanceCheckCtr>().checkCount = i + 1;
		}
		// Reposition lays out the new children in the table once all of them are added.
		table.GetComponent<UITable>().Reposition();
	}

	void ClickClose(GameObject go)
	{
		// Disabling the collider stops a repeat click from starting a second close.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		StartCoroutine(CoClickClose());
	}

	IEnumerator CoClickClose()
	{
		// Pops to 1.1 in 0.05s, then shrinks to zero and fades out over 0.1s before destroying the
		// popup, about 0.15s in total.
		TweenScale.Begin(gameObject, 0.05f, new Vector3(1.1f, 1.1f, 0.0f));
		yield return new WaitForSeconds(0.05f);
		
		TweenScale.Begin(gameObject, 0.1f, new Vector3(0, 0, 0));
		TweenAlpha.Begin(gameObject, 0.1f, 0f);
		yield return new WaitForSeconds(0.1f);

		Destroy(gameObject);
	}
}
