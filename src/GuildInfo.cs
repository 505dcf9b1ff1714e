/*
 * Loads the player's guild from the server, draws its summary and member rows, and runs the guild
 * commands. OnEnable starts CoLoadGuildInfo, which retries GetGuildInfo until it succeeds.
 * GetGuildInfo fills guildInfo and memberInfoList and writes guild_uid, the emblem and the
 * player's rank into GuildDataManager, where later requests read them back. Every command goes
 * through SendGuildCommand, reacts to its rt, and then calls CoLoadGuildInfo again so the rows
 * show the server's new state. When the server reports that the player has no guild, control
 * passes to GuildManager's SetGuildDestory and nothing is redrawn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// The guild member's panel of the guild scene: the player's guild and its members, and the
/// leader's commands on a member (mandate, vice master, banish) and the daily attendance. Each
/// command is answered by the server, then the panel loads the guild again.
/// </summary>
public class GuildInfo : MonoBehaviour
{
	/// <summary>
	/// Taken by a member row while its profile or management popup opens, so that a second row
	/// cannot open another one.
	/// </summary>
	public bool isButtonOn { get; set; }

	/// <summary>
	/// The last loaded guild; it is null once the server says the player has left it.
	/// </summary>
	private player_guild_list guildInfo;
	/// <summary>
	/// Members sorted by member_rank, read by UpdateGuildMemberList.
	/// </summary>
	private List<player_guild_member> memberInfoList;

	private UILabel guildNameLabel;
	private UILabel guildLevelLabel;
	private UILabel guildMasterLabel;
	private UILabel guildLunaLabel;
	private UILabel guildNoticeLabel;
	private UISprite guildEmblemSprite;
	private UILabel guildMemberCountLabel;
	private UILabel guildMaxMemberCountLabel;
	private UIScrollView scrollView;
	private UIGrid grid;

	/// <summary>
	/// Set while CoLoadGuildInfo runs, so overlapping reloads do not stack.
	/// </summary>
	private bool isLoading;

	void Awake()
	{
		Transform textInfo = transform.FindChild("LeftPanel").FindChild("GuildInfo").FindChild("Info").FindChild("TextInfo");
		guildLevelLabel = textInfo.FindChild("GuildLevel").FindChild("Count").GetComponent<UILabel>();
		guildMasterLabel = textInfo.FindChild("GuildMasterName").FindChild("Name").GetComponent<UILabel>();
		guildNameLabel = textInfo.FindChild("GuildName").FindChild("Label").GetComponent<UILabel>();
		guildLunaLabel = textInfo.FindChild("GuildLuna").FindChild("Count").GetComponent<UILabel>();
		guildEmblemSprite = transform.FindChild("LeftPanel").FindChild("GuildInfo").FindChild("Info").FindChild("Emblem").GetComponent<UISprite>();
		guildNoticeLabel = transform.FindChild("LeftPanel").FindChild("GuildNotice").FindChild("NoticeLabel").GetComponent<UILabel>();
		scrollView = transform.FindChild("RightPanel").FindChild("ScrollView").GetComponent<UIScrollView>();
		grid = scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
		guildMemberCountLabel = transform.FindChild("RightPanel").FindChild("GuildMemberCount").FindChild("Count").GetComponent<UILabel>();
		guildMaxMemberCountLabel = transform.FindChild("RightPanel").FindChild("GuildMemberCount").FindChild("MaxCount").GetComponent<UILabel>();
	}

	void OnEnable()
	{
		// Each time the panel is shown, the row lock is released and the guild is loaded afresh.
		isButtonOn = false;
		StartCoroutine(CoLoadGuildInfo());
	}

	/// <summary>
	/// Loads the player's guild and its members and shows them; on a network error it tries again
	/// after 1.5 seconds while the panel is shown.
	/// </summary>
	private IEnumerator CoLoadGuildInfo()
	{
		// A reload asked for while one is running is dropped, not queued, so a command's refresh
		// is skipped when a load is already in progress.
		if (isLoading)
		{
			yield break;
		}
		isLoading = true;

		bool isLoaded = false;
		// The loop also stops when the panel leaves the hierarchy. After two network errors and
		// then one success, the player waits through two 1.5-second pauses plus the three
		// requests.
		while (!isLoaded && gameObject.activeInHierarchy)
		{
			yield return StartCoroutine(GetGuildInfo(delegate(bool aLoaded) { isLoaded = aLoaded; }));
			if (!isLoaded)
			{
				// The wait sprite stays on across retries and is turned off once, after the loop.
				SceneManager.Ins.WaitSpr_On_Off(true);
				yield return new WaitForSeconds(1.5f);
			}
		}
		SceneManager.Ins.WaitSpr_On_Off(false);
		isLoading = false;

		// isLoaded is true with a null guildInfo when the player has no guild, and nothing is
		// drawn then.
		if (isLoaded && guildInfo != null)
		{
			UpdateGuildInfo();
			UpdateGuildMemberList();
			GuildDataManager.Ins.isGuildInfoFirstOpen = false;
		}
	}

	private IEnumerator GetGuildInfo(Action<bool> aOnLoaded)
	{
		DateTime sendTime = DateTime.UtcNow;
		// The same sendTime is sent as st and passed to the encryption of every other field.
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_guild_uid = Common.EncryptString_AES(GuildDataManager.Ins.guild_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Guild/guildInfo.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);
		form.AddField("gu", encrypt_guild_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			aOnLoaded(false);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		IList guildData = reader["player_guild_list"] as IList;
		// Only an empty list counts as no guild; otherwise the first row is taken as the player's
		// guild.
		if (guildData.Count == 0)
		{
			// The player is no longer in this guild (banished or the guild was broken up).
			guildInfo = null;
			// aOnLoaded(true) is called before the popup, so the retry loop ends instead of asking
			// again.
			aOnLoaded(true);
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ALREADY_EXILE, null);
			GuildDataManager.Ins.guildManage.SetGuildDestory();
			yield break;
		}

		IDictionary tmpData = guildData[0] as IDictionary;
		player_guild_list pgl = new player_guild_list();
		pgl.guild_uid = Convert.ToInt32(tmpData["guild_uid"].ToString());
		pgl.guild_name = tmpData["guild_name"].ToString();
		pgl.guild_emblem = Convert.ToInt32(tmpData["guild_emblem"].ToString());
		pgl.guild_level = Convert.ToInt32(tmpData["guild_level"].ToString());
		pgl.guild_luna = Convert.ToInt32(tmpData["guild_luna"].ToString());
		pgl.guild_master_uid = Convert.ToInt32(tmpData["guild_master_uid"].ToString());
		pgl.guild_master_name = tmpData["guild_master_name"].ToString();
		pgl.guild_member_count = Convert.ToInt32(tmpData["guild_member_count"].ToString());
		pgl.guild_join_open = Convert.ToInt32(tmpData["guild_join_open"].ToString());
		pgl.guild_comment = tmpData["guild_comment"].ToString();
		pgl.guild_notice = tmpData["guild_notice"].ToString();
		guildInfo = pgl;

		List<player_guild_member> memberList = new List<player_guild_member>();
		foreach (IDictionary data in (IList)reader["player_guild_member"])
		{
			player_guild_member pgm = new player_guild_member();
			pgm.guild_uid = Convert.ToInt32(data["guild_uid"].ToString());
			pgm.player_uid = Convert.ToInt32(data["player_uid"].ToString());
			pgm.player_name = data["player_name"].ToString();
			pgm.member_rank = Convert.ToInt32(data["member_rank"].ToString());
			pgm.delegatecard = Convert.ToInt32(data["delegatecard"].ToString());
			pgm.player_rank = Convert.ToInt32(data["player_rank"].ToString());
			pgm.luna_give = Convert.ToInt32(data["luna_give"].ToString());
			pgm.connet_time = Convert.ToDateTime(data["connet_time"].ToString());
			pgm.bonus_power_capsul_time = Convert.ToDateTime(data["bonus_power_capsul_time"].ToString());
			pgm.deck_rank = Convert.ToInt32(data["deck_rank"].ToString());
			memberList.Add(pgm);
		}
		// OrderBy is stable and ascending: ranks 3, 1, 2, 3 become 1, 2, 3, 3, and the two members
		// of rank 3 keep the server's order.
		memberInfoList = memberList.OrderBy(x => x.member_rank).ToList();

		// These are written back so that later requests, including SendGuildCommand's gu field,
		// use the guild the server returned.
		GuildDataManager.Ins.guild_uid = guildInfo.guild_uid;
		GuildDataManager.Ins.guild_emblem_id = guildInfo.guild_emblem;

		// member_rank 1 is the master, 2 a vice master, the others members.
		player_guild_member me = memberInfoList.FirstOrDefault(x => x.player_uid == UserDataManager.Ins.player_uid);
		// If the player is missing from the members, playerGuildRank keeps whatever it held
		// before.
		if (me != null)
		{
			switch (me.member_rank)
			{
			case 1:
				GuildDataManager.Ins.playerGuildRank = GUILD_RANK.MASTER;
				break;
			case 2:
				GuildDataManager.Ins.playerGuildRank = GUILD_RANK.VICE_MASTER;
				break;
			default:
				GuildDataManager.Ins.playerGuildRank = GUILD_RANK.MEMBER;
				break;
			}
		}

		// Success is reported only after every row has been converted.
		aOnLoaded(true);
	}

	private void UpdateGuildInfo()
	{
		guildNameLabel.text = guildInfo.guild_name;
		guildLevelLabel.text = guildInfo.guild_level.ToString();
		guildMasterLabel.text = guildInfo.guild_master_name;
		// "N0" groups thousands and drops decimals, so 1234567 shows as 1,234,567 in an English
		// culture.
		guildLunaLabel.text = guildInfo.guild_luna.ToString("N0");
		// Sprite names follow the emblem number, so emblem 3 uses "emblem3", the same naming
		// GuildCreate uses.
		guildEmblemSprite.spriteName = "emblem" + guildInfo.guild_emblem;
		guildNoticeLabel.text = guildInfo.guild_notice;
	}

	/// <summary>
	/// The player's own row first, then the others by rank.
	/// </summary>
	private void UpdateGuildMemberList()
	{
		// Destroy takes effect at the end of the frame, so childCount does not shrink during the
		// loop and every old row is reached.
		for (int i = 0; i < grid.transform.childCount; ++i)
		{
			Destroy(grid.transform.GetChild(i).gameObject);
		}

		guildMemberCountLabel.text = memberInfoList.Count.ToString();
		ref_guild_level refLevel = null;
		if (GuildDataManager.Ins.refGuildLevel != null)
		{
			// With no matching level, refLevel stays null and the max count is left blank; two
			// entries for one level make SingleOrDefault throw InvalidOperationException.
			refLevel = GuildDataManager.Ins.refGuildLevel.SingleOrDefault(x => x.guild_level == guildInfo.guild_level);
		}
		guildMaxMemberCountLabel.text = refLevel != null ? refLevel.guild_max_member_count.ToString() : string.Empty;

		List<player_guild_member> showList = new List<player_guild_member>();
		// With members ordered master A, vice B, then the player C, the rows appear as C, A, B.
		showList.AddRange(memberInfoList.Where(x => x.player_uid == UserDataManager.Ins.player_uid));
		showList.AddRange(memberInfoList.Where(x => x.player_uid != UserDataManager.Ins.player_uid));

		foreach (player_guild_member member in showList)
		{
			GameObject item = Instantiate(GuildPrefabManager.Ins.guildMemberItem) as GameObject;
			item.transform.parent = grid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			// Each row gets this panel so it can use isButtonOn and call the commands below.
			item.AddComponent<GuildMemberItem>().InitForGuildInfo(member, this);
		}

		// With three members or fewer, the view does not coast or stretch and snaps back after a
		// drag; from four on, it scrolls with momentum 35 and a spring.
		if (memberInfoList.Count < 4)
		{
			scrollView.momentumAmount = 0f;
			scrollView.dragEffect = UIScrollView.DragEffect.None;
			scrollView.onDragFinished = scrollView.ResetPosition;
		}
		else
		{
			scrollView.momentumAmount = 35f;
			scrollView.dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
			scrollView.onDragFinished = null;
		}
		grid.repositionNow = true;
		// After the grid lays out its rows, the scroll view is reset to its start.
		grid.onReposition = scrollView.ResetPosition;
	}

	/// <summary>
	/// Sends a guild command and returns the server's rt in aOnResult; rt is null on a network
	/// error.
	/// </summary>
	private IEnumerator SendGuildCommand(string aPage, int aTargetPlayerUid, int aValue, Action<int?, IDictionary> aOnResult)
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_guild_uid = Common.EncryptString_AES(GuildDataManager.Ins.guild_uid.ToString(), sendTime);
		string encrypt_target_uid = Common.EncryptString_AES(aTargetPlayerUid.ToString(), sendTime);
		// Commands without a value send 0 here.
		string encrypt_value = Common.EncryptString_AES(aValue.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Guild/" + aPage;
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);
		form.AddField("gu", encrypt_guild_uid);
		form.AddField("tu", encrypt_target_uid);
		form.AddField("vl", encrypt_value);

		// The wait sprite covers only the request and is off again before aOnResult runs.
		SceneManager.Ins.WaitSpr_On_Off(true);
		WWW www = new WWW(send_url, form);
		yield return www;
		SceneManager.Ins.WaitSpr_On_Off(false);

		if (www.error != null)
		{
			aOnResult(null, null);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		// Only the first row of RT is read. The whole row goes to aOnResult, so a caller can read
		// extra keys such as power_capsule.
		IDictionary rtData = ((IList)reader["RT"])[0] as IDictionary;
		aOnResult(Convert.ToInt32(rtData["rt"].ToString()), rtData);
	}

	/// <summary>
	/// Today's guild attendance: rt 1 gives the guild's power capsules (count in the answer),
	/// rt -1 means the player was banished, others failed.
	/// </summary>
	public void GuildAttendanceCheck()
	{
		StartCoroutine(CoGuildAttendanceCheck());
	}

	private IEnumerator CoGuildAttendanceCheck()
	{
		int? rt = null;
		IDictionary rtData = null;
		// Attendance targets the player's own uid, with value 0.
		yield return StartCoroutine(SendGuildCommand("guildAttendance.aspx", UserDataManager.Ins.player_uid, 0, delegate(int? aRt, IDictionary aData) { rt = aRt; rtData = aData; }));

		// A null rt is unequal to both 1 and -1, so a network error here ends in the failure
		// popup, unlike the other commands, which stay silent on null.
		if (rt == 1)
		{
			int capsule = Convert.ToInt32(rtData["power_capsule"].ToString());
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ATTENDANCE_SUCCESS1 + capsule + Message.Ins.GUILD_ATTENDANCE_SUCCESS2, null);
			// User data is refreshed before the top bar redraws, so the bar reads the updated
			// values.
			yield return StartCoroutine(UserDataManager.Ins.UpdateData());
			if (GuildDataManager.Ins.guildManage != null && GuildDataManager.Ins.guildManage.topInfo != null)
			{
				GuildDataManager.Ins.guildManage.topInfo.UpdateTopInfo();
			}
		}
		else if (rt == -1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ATTENDANCE_FAIL2, null);
			GuildDataManager.Ins.guildManage.SetGuildDestory();
			// There is no reload after a banishment, since SetGuildDestory has taken over.
			yield break;
		}
		else
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ATTENDANCE_FAIL, null);
		}

		StartCoroutine(CoLoadGuildInfo());
	}

	/// <summary>
	/// Hands the guild's mastership to aTargetPlayerUid; the player becomes a plain member.
	/// </summary>
	public void GuildMasterMandate(int aTargetPlayerUid)
	{
		StartCoroutine(CoGuildMasterMandate(aTargetPlayerUid));
	}

	private IEnumerator CoGuildMasterMandate(int aTargetPlayerUid)
	{
		int? rt = null;
		// Only rt is kept; the mandate answer's other keys are not read.
		yield return StartCoroutine(SendGuildCommand("guildMasterMandate.aspx", aTargetPlayerUid, 0, delegate(int? aRt, IDictionary aData) { rt = aRt; }));

		if (rt == 1)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_MASTER_CHAGE_SUCCESS, null);
		}
		else if (rt != null)
		{
			// Every answer other than 1 shows the same no-member message; a network error shows
			// none.
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_MASTER_CHAGE_FAIL_NO_GUILD_MEMBER, null);
		}

		StartCoroutine(CoLoadGuildInfo());
	}

	/// <summary>
	/// Makes aTargetPlayerUid a vice master, or a plain member again when already one. rt 1
	/// appointed, 2 dismissed, 3 the guild has its three vice masters, others: no such member.
	/// aButton (the row's manage button) is given back its collider.
	/// </summary>
	public void GuildSetViceGuildMaster(int aTargetPlayerUid, GameObject aButton)
	{
		StartCoroutine(CoGuildSetViceGuildMaster(aTargetPlayerUid, aButton));
	}

	private IEnumerator CoGuildSetViceGuildMaster(int aTargetPlayerUid, GameObject aButton)
	{
		int? rt = null;
		yield return StartCoroutine(SendGuildCommand("guildSetViceGuildMaster.aspx", aTargetPlayerUid, 0, delegate(int? aRt, IDictionary aData) { rt = aRt; }));

		// A switch on int? can match null directly, which keeps network errors silent.
		switch (rt)
		{
		case 1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_VICE_GUILD_MASTER_NOMINATION, null);
			break;
		case 2:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_VICE_GUILD_MASTER_REMOVAL, null);
			break;
		case 3:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_VICE_GUILD_MASTER_MAX_THREE, null);
			break;
		case null:
			break;
		default:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_VICE_GUILD_MASTER_NOMINATION_FAIL, null);
			break;
		}

		// The collider comes back on every outcome, network error included, so the row can be used
		// again.
		if (aButton != null && aButton.collider != null)
		{
			aButton.collider.enabled = true;
		}

		StartCoroutine(CoLoadGuildInfo());
	}

	/// <summary>
	/// Removes aTargetPlayerUid from the guild; aBanishType goes to the server with it (1: banished
	/// by a leader). rt 1 done, -1 a master cannot be removed, -2 already gone, others failed.
	/// </summary>
	public void GuildMemberBanish(int aTargetPlayerUid, int aBanishType)
	{
		StartCoroutine(CoGuildMemberBanish(aTargetPlayerUid, aBanishType));
	}

	private IEnumerator CoGuildMemberBanish(int aTargetPlayerUid, int aBanishType)
	{
		int? rt = null;
		// aBanishType travels as the vl field.
		yield return StartCoroutine(SendGuildCommand("guildMemberBanish.aspx", aTargetPlayerUid, aBanishType, delegate(int? aRt, IDictionary aData) { rt = aRt; }));

		switch (rt)
		{
		case 1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_GUILDMEMBER_EXILE, null);
			break;
		case -1:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_MASTER_EXILE_IMPASSBLE2, null);
			break;
		case -2:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_ALREADY_EXILE, null);
			break;
		case null:
			break;
		default:
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GUILD_GUILDMEMBER_EXILE_FAIL, null);
			break;
		}

		// The panel reloads whatever the answer, so a removed member's row disappears; the reload
		// is dropped if one is already running.
		StartCoroutine(CoLoadGuildInfo());
	}
}
