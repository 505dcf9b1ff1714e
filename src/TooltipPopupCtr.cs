using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Tooltip over a friend list item: the friendship step, the closeness count and when the next
/// friend point gift can be sent. Any tap on it, or 3 seconds, closes it.
/// </summary>
public class TooltipPopupCtr : MonoBehaviour {

	public Model.Data_friendList friendInfo { get; set; }

	private UILabel labelCloseness;
	private UILabel labelGiftTime;

	void Awake()
	{
		labelCloseness = transform.FindChild("Label_Closeness").GetComponent<UILabel>();
		labelGiftTime = transform.FindChild("Label_GiftTime").GetComponent<UILabel>();
		UIEventListener.Get(gameObject).onClick = ClickClose;
	}

	IEnumerator Start()
	{
		while (friendInfo == null)
		{
			yield return null;
		}

		labelCloseness.text = GetStepName(friendInfo.closeness) + " (" + friendInfo.closeness + "/100)";

		DateTime nextGift = friendInfo.fp_give_date.AddHours(GetGiftHours(friendInfo.closeness));
		TimeSpan remain = nextGift - DateTime.Now;
		if (remain.TotalSeconds <= 0)
		{
			labelGiftTime.text = "우정 포인트 선물 가능";
		}
		else
		{
			labelGiftTime.text = string.Format("{0:00}:{1:00} 후 선물 가능", (int)remain.TotalHours, remain.Minutes);
		}

		yield return new WaitForSeconds(3f);
		Destroy(gameObject);
	}

	void ClickClose(GameObject go)
	{
		Destroy(gameObject);
	}

	// The friendship steps and their gift waits follow FriendListItem: 24, 20, 16, 12 and 8 hours.
	private string GetStepName(int closeness)
	{
		if (closeness < 10) return "처음 만남";
		if (closeness < 40) return "괜찮은 사이";
		if (closeness < 70) return "좋은 사이";
		if (closeness < 100) return "믿는 사이";
		return "영혼의 친구";
	}

	private int GetGiftHours(int closeness)
	{
		if (closeness <= 10) return 24;
		if (closeness <= 40) return 20;
		if (closeness <= 70) return 16;
		if (closeness < 100) return 12;
		return 8;
	}
}
