/*
 * Shows one guild member as a row with representative card, name, rank, last-connection age, role
 * icon, total power and action buttons. The creator calls InitForGuildJoin or InitForGuildInfo;
 * Start waits until playerGuildMember is set, then InitMemberItem fills the widgets and wires the
 * buttons. On the local player's row the left button becomes a daily attendance check; on other
 * rows it opens a profile popup. The manage button opens a GuildMemberManagement panel, and
 * guildInfo.isButtonOn, when guildInfo is given, blocks a second popup while one is opening.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Text;

public class GuildMemberItem : MonoBehaviour
{
	/// <summary>
	/// NORMAL_USER always hides the manage button; GUILD_MEMBER decides by the viewer's guild rank.
	/// </summary>
	private enum INIT_TYPE
	{
		GUILD_MEMBER = 0,
		NORMAL_USER,
	}

	/// <summary>
	/// When null, the click handlers skip the isButtonOn guard and rely only on disabling the
	/// clicked collider.
	/// </summary>
	public GuildInfo guildInfo;
	private INIT_TYPE initType;
	public Model.player_guild_member playerGuildMember { get; set; }

	private GameObject goDelegateCard;
	private UILabel playerRankLabel;
	private UILabel playerNickNameLabel;
	private UILabel playerConnectTimeLabel;
	private UISprite playerGuildMasterIconSprite;
	private GameObject goGuildInfoButton;
	private GameObject goGuildMenageButton;
	private GameObject goCloseButton;
	private GameObject buttons;

	private UILabel totalPower;

	void Awake()
	{
		goDelegateCard = transform.FindChild("pf_CardMini").gameObject;
		playerRankLabel = transform.FindChild("TextField").FindChild("Rank").FindChild("Count").GetComponent<UILabel>();
		playerNickNameLabel = transform.FindChild("TextField").FindChild("NickName").GetComponent<UILabel>();
		playerConnectTimeLabel = transform.FindChild("TextField").FindChild("ConnectTime").FindChild("Label").GetComponent<UILabel>();
		playerGuildMasterIconSprite = transform.FindChild("TextField").FindChild("GuildMasterIcon").GetComponent<UISprite>();
		buttons = transform.FindChild("Buttons").gameObject;
		goGuildInfoButton = transform.FindChild("Buttons").FindChild("GuildInfoButton").gameObject;
		goGuildMenageButton = transform.FindChild("Buttons").FindChild("GuildMenageButton").gameObject;
		
		// The labels and role icon stay invisible until InitMemberItem fills them, so placeholder
		// values never show.
		playerRankLabel.alpha = 0f;
		playerNickNameLabel.alpha = 0f;
		playerConnectTimeLabel.alpha = 0f;
		playerGuildMasterIconSprite.alpha = 0f;

		totalPower = transform.FindChild("TotalPower").FindChild("LabelTotalPower").GetComponent<UILabel>();
	}

	/// <summary>
	/// Start can run before the Init call that supplies the member, so it yields one frame at a
	/// time until playerGuildMember is set; without an Init call the row stays blank.
	/// </summary>
	IEnumerator Start()
	{
		while (playerGuildMember == null)
		{
			yield return null;
		}

		totalPower.text = playerGuildMember.deck_rank.ToString("N0");

		InitMemberItem();
	}

	public void InitForGuildJoin(Model.player_guild_member aGuildMemberInfo)
	{
		initType = INIT_TYPE.NORMAL_USER;
		playerGuildMember = aGuildMemberInfo;
	}

	public void InitForGuildInfo(Model.player_guild_member aGuildMemberInfo, GuildInfo aGuildInfo = null)
	{
		guildInfo = aGuildInfo;
		initType = INIT_TYPE.GUILD_MEMBER;
		playerGuildMember = aGuildMemberInfo;             
	}

	void InitMemberItem()
	{
		// The manage button is hidden in four cases: a join listing, a plain-member viewer, a
		// vice-master viewer looking at member_rank 1 or 2, and a master looking at their own row.
		if (initType == INIT_TYPE.NORMAL_USER)
		{
			goGuildMenageButton.SetActive(false);
		}
		else if(GuildDataManager.Ins.playerGuildRank == GUILD_RANK.MEMBER)
		{
			goGuildMenageButton.SetActive(false);
		}
		else if(GuildDataManager.Ins.playerGuildRank == GUILD_RANK.VICE_MASTER && playerGuildMember.member_rank < 3)
		{
			goGuildMenageButton.SetActive(false);
		}
		else if(GuildDataManager.Ins.playerGuildRank == GUILD_RANK.MASTER && playerGuildMember.player_uid == UserDataManager.Ins.player_uid)
		{
			goGuildMenageButton.SetActive(false);
		}

		// 대표 카드 표시
		Model.ref_card aRefCard = InitGameManager.Ins.data_ref_card_list.SingleOrDefault(x => x.card_id == playerGuildMember.delegatecard);
		if (aRefCard == null)
		{
			goDelegateCard.SetActive(false);
		}
		else
		{
			CardMiniInfoCtr cardMini = goDelegateCard.AddComponent<CardMiniInfoCtr>();
			cardMini.UpdateCardInfoforRefCard(aRefCard);
		}

		playerNickNameLabel.text = playerGuildMember.player_name;
		playerRankLabel.text = playerGuildMember.player_rank.ToString();

		// 최신 접속 시간
		TimeSpan diffTime = DateTime.Now - playerGuildMember.connet_time;
		StringBuilder timeString = new StringBuilder();
		if (diffTime.TotalDays >= 31)
		{
			timeString.Append(" 한달 이상 미 접속");
		}
		else if (diffTime.TotalDays < 31 && diffTime.TotalDays >= 1)
		{
			timeString.Append(diffTime.TotalDays.ToString("N0"));
			timeString.Append(" 일 전 접속");
		}
		else if (diffTime.TotalDays < 1 && diffTime.TotalHours >= 1)
		{
			timeString.Append(diffTime.TotalHours.ToString("N0"));
			timeString.Append(" 시간 전 접속");
		}
		else
		{
			timeString.Append("한 시간 이내 접속");
		}
		playerConnectTimeLabel.text = timeString.ToString();

		// 직급 표시
		switch (playerGuildMember.member_rank)
		{
		case 1: // 길드장
			playerGuildMasterIconSprite.spriteName = "guild_master_1";
			playerGuildMasterIconSprite.alpha = 1f;
			break;
		case 2: // 부길드장
			playerGuildMasterIconSprite.spriteName = "guild_master_2";
			playerGuildMasterIconSprite.alpha = 1f;
			break;
		default: // 그냥 멤버
			playerGuildMasterIconSprite.alpha = 0f;
			break;
		}

		playerRankLabel.alpha = 1f;
		playerNickNameLabel.alpha = 1f;
		playerConnectTimeLabel.alpha = 1f;

		// 하기 부터는 맨 아래에 깔리는 행동 버튼

		if (UserDataManager.Ins.player_uid == playerGuildMember.player_uid)
		{
			goGuildInfoButton.transform.FindChild("Label").GetComponent<UILabel>().text = "출석";

			DateTime attendanceTime = new DateTime(playerGuildMember.bonus_power_capsul_time.AddDays(1).Year, playerGuildMember.bonus_power_capsul_time.AddDays(1).Month, playerGuildMember.bonus_power_capsul_time.AddDays(1).Day);

			if (DateTime.Now < attendanceTime)
			{
				goGuildInfoButton.collider.enabled = false;
				goGuildInfoButton.GetComponent<UISprite>().color = Color.gray;
				goGuildInfoButton.transform.FindChild("Label").GetComponent<UILabel>().text = "완료";

				DateTime bonusCapsuleTime = playerGuildMember.bonus_power_capsul_time.AddDays(1);
				// The Invoke delay runs to exactly 24 hours after the bonus time, clamped at zero.
				// For a bonus at 15:00 checked at 20:00 the same day, it is 68400 seconds.
				float time = (float)(bonusCapsuleTime - DateTime.Now).TotalSeconds;
				if (time < 0)
					time = 0f;
				Invoke("SetAttendanceButtonActive", time);
			}
			else
			{
				SetAttendanceButtonActive();
			}
		}
		else
		{
			UIEventListener.Get(goGuildInfoButton).onClick = ClickGuildInfoButton;
		}

		UIEventListener.Get(goGuildMenageButton).onClick = ClickGuildMenageButton;

		//프로필 팝업에서 최하단 버튼 숨김
		GameObject profilePopupObject = GameObject.Find("PF_Profile_Popup(Clone)");
		if(profilePopupObject != null)
		{
			buttons.SetActive(false);
		}
	}

	void ClickGuildAttendanceCheck(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		GuildDataManager.Ins.guildManage.guildInfoCtr.GuildAttendanceCheck();
	}

	void ClickGuildInfoButton(GameObject go)
	{
		// The first click claims isButtonOn, and later clicks on rows sharing this GuildInfo
		// return until Co_ClickGuildInfoButton releases it.
		if (guildInfo != null)
		{
			if (guildInfo.isButtonOn)
			{
				return;
			}
			else
			{
				guildInfo.isButtonOn = true;
			}
		}

		go.collider.enabled = false;

		SceneManager.Ins.WaitSpr_On_Off(true);
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		GameObject profilePopup = Instantiate(PrefabManager.Ins.PF_Profile_Popup) as GameObject;

		//GUI layer 수정
		if (SceneManager.Ins.s_currentScene == "GuildScene")
		{
			profilePopup.layer = LayerMask.NameToLayer("GUI");
			profilePopup.GetComponent<UIPanel>().depth = 20;
		}

		ProfilePopup_Ctr tmpCompo = profilePopup.AddComponent<ProfilePopup_Ctr>();

		StartCoroutine(Co_ClickGuildInfoButton(go, tmpCompo));
	}

	IEnumerator Co_ClickGuildInfoButton(GameObject go, ProfilePopup_Ctr tmpCompo)
	{
		// After the profile loads, the wait sprite, shared guard and collider set by the click are
		// all undone.
		yield return StartCoroutine(tmpCompo.Init_Profile(playerGuildMember.player_uid));

		SceneManager.Ins.WaitSpr_On_Off(false);

		if (guildInfo != null)
		{
			guildInfo.isButtonOn = false;
		}
		go.collider.enabled = true;
	}

	void ClickGuildMenageButton(GameObject go)
	{
		// This method never releases the guard; the management panel's OnDisable clears isButtonOn
		// on guildInfoCtr and re-enables the button.
		if (guildInfo != null)
		{
			if (guildInfo.isButtonOn)
			{
				return;
			}
			else
			{
				guildInfo.isButtonOn = true;
			}
		}

		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		GameObject GuildMemberManagementPrefab = Instantiate(GuildPrefabManager.Ins.guildMemberManagement) as GameObject;
		GuildMemberManagementPrefab.transform.parent = SceneManager.Ins.topPanel.transform;
		GuildMemberManagementPrefab.transform.localPosition = Vector3.zero;
		GuildMemberManagementPrefab.transform.localScale = Vector3.one;
		// The panel gets this row and the clicked button so it can re-enable that button when it
		// closes.
		GuildMemberManagementPrefab.AddComponent<GuildMemberManagement>().InitMemberManagement(this, go);
	}

	/// <summary>
	/// Called directly or through Invoke by name, so renaming it breaks the delayed unlock.
	/// </summary>
	void SetAttendanceButtonActive()
	{
		goGuildInfoButton.collider.enabled = true;
		goGuildInfoButton.GetComponent<UISprite>().color = Color.white;
		UIEventListener.Get(goGuildInfoButton).onClick = ClickGuildAttendanceCheck;
	}
}
