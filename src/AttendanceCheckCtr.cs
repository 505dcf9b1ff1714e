/*
 * Renders one day cell of the monthly attendance calendar from the reward row in
 * refEventAttendance and its 1-based position checkCount. Awake caches child widgets by name, and
 * Start reads both public fields, so the creator must set them before Start runs. Start picks a
 * reward icon from the first two digits of reward_id and shows or hides the amount. It then
 * compares the player's attendance count with checkCount to stamp past days and animate today's
 * stamp.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Linq;

public class AttendanceCheckCtr : MonoBehaviour 
{
	UISprite spriteReward;
	UILabel labelCount;
	GameObject spriteAttendance;
	GameObject spriteBlackBG;
	UILabel labelRewardAmount;
	UISprite spriteWhiteEffect;

	/// <summary>
	/// Reward row for this cell; it must be assigned before Start runs, because every branch of
	/// Start reads it.
	/// </summary>
	public Model.ref_event_attendance refEventAttendance;
	/// <summary>
	/// The 1-based day position of this cell, compared against the player's attendance count.
	/// </summary>
	public int checkCount;

	void Awake()
	{
		spriteReward = transform.FindChild("spriteReward").GetComponent<UISprite>();
		labelCount = transform.FindChild("labelCount").GetComponent<UILabel>();
		labelRewardAmount = transform.FindChild("LabelRewardAmount").GetComponent<UILabel>();
		spriteAttendance = transform.FindChild("spriteAttendance").gameObject;
		spriteBlackBG = transform.FindChild("spriteBlackBG").gameObject;
		spriteWhiteEffect = transform.FindChild("whiteEffect").GetComponent<UISprite>();
	}

	// Use this for initialization
	void Start () 
	{
		//11, 12 캐릭, 75 장비, 그외 아이템
		if(refEventAttendance.reward_id.ToString().Substring(0, 2) == "11" || refEventAttendance.reward_id.ToString().Substring(0, 2) == "12")
		{
			// The reward sprite's own image is cleared so that only the card icon parented under
			// it shows.
			spriteReward.spriteName = string.Empty;
			GameObject go_icon = Instantiate(PrefabManager.Ins.PF_CardMini) as GameObject;
			go_icon.transform.parent = spriteReward.gameObject.transform;
			go_icon.transform.localPosition = Vector3.zero;
			go_icon.transform.localScale = new Vector3(0.74f, 0.68f, 1.0f);
			// Single requires exactly one card in the reference list whose card_id equals
			// reward_id; none or several throws.
			Model.ref_card tmp_ref_card = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == refEventAttendance.reward_id).Single();
			CardMiniInfoCtr info_ctr = go_icon.AddComponent<CardMiniInfoCtr>();
			info_ctr.UpdateCardInfoforRefCard(tmp_ref_card);
		}
		else if(refEventAttendance.reward_id.ToString().Substring(0, 2) == "75")
		{
			spriteReward.spriteName = string.Empty;
			GameObject go_icon = Instantiate(PrefabManager.Ins.PF_EquipmentNeoIcon) as GameObject;
			go_icon.transform.parent = spriteReward.gameObject.transform;
			go_icon.transform.localPosition = Vector3.zero;
			go_icon.transform.localScale = new Vector3(0.67f, 0.7f, 1.0f);
			// The equipment icon is built directly from reward_id and scaled slightly differently
			// from the card icon.
			go_icon.AddComponent<RewardEquipmentIconCtr>().UpdateEquipment(refEventAttendance.reward_id);
		}
		else
		{
			// Other rewards are drawn by using the reward id itself as the atlas sprite name.
			spriteReward.spriteName = refEventAttendance.reward_id.ToString();
		}
		labelCount.text = refEventAttendance.attendance_count.ToString();
		
		//11 캐릭, 12 친구, 72 랭킹티켓, 74 캐쉬, 75 장비, 79 뮤직볼
		//그외 보급고
		if(refEventAttendance.reward_id.ToString().Substring(0, 2) == "11" || refEventAttendance.reward_id.ToString().Substring(0, 2) == "12" 
		   || refEventAttendance.reward_id.ToString().Substring(0, 2) == "72" || refEventAttendance.reward_id.ToString().Substring(0, 2) == "74" 
		   || refEventAttendance.reward_id.ToString().Substring(0, 2) == "75" || refEventAttendance.reward_id.ToString().Substring(0, 2) == "79" )
		{
			// These prefixes show no amount. Every other reward shows it with N0 grouping, e.g.
			// reward_amount 1500 gives x1,500 under a comma-grouping culture.
			labelRewardAmount.text = string.Empty;
		}
		else
		{
			labelRewardAmount.text = "x"+refEventAttendance.reward_amount.ToString("N0");
		}

        //체크기록
		if(EventDataManager.Ins.player_event_attendance.attendance_count != 0
		   && EventDataManager.Ins.player_event_attendance.attendance_count >= checkCount)
		{
			// A zero attendance count stamps nothing. Otherwise every cell up to the count is
			// darkened and stamped; e.g. count 3 stamps cells 1 to 3 and leaves cell 4 onward
			// plain.
			spriteBlackBG.SetActive(true);
			spriteAttendance.SetActive(true);

			if (EventDataManager.Ins.player_event_attendance.attendance_count == checkCount)
			{
				spriteAttendance.GetComponent<UISprite>().spriteName = "attendance_icon_today";
				// Today's cell starts doubled in size and invisible. The tween waits 0.3s, shows
				// it at full alpha on top at depth 100, and shrinks it to normal size over 0.3s.
				spriteAttendance.transform.localScale = Vector3.one * 2;
				spriteAttendance.GetComponent<UISprite>().alpha = 0;
				HOTween.To(spriteAttendance.transform, 0.3f, new TweenParms()
				           .Prop("localScale", Vector3.one)
				           .Delay(0.3f)
				           .OnStart(() => {
					UISprite m_Icon = spriteAttendance.GetComponent<UISprite>();
					m_Icon.alpha = 1.0f;
					m_Icon.depth = 100;
				})
				           .OnComplete(() => 
				            {
					// Once the stamp lands it drops back to depth 20, and From flashes the white
					// effect from alpha 1 back to its current alpha over 0.5s.
					spriteAttendance.GetComponent<UISprite>().depth = 20;
					HOTween.From(spriteWhiteEffect, 0.5f, new TweenParms().Prop("alpha", 1.0f));}));
			}
		}
	}
}
