/*
 * Runs the panel where a guild master or vice master acts on one member: hand over mastership,
 * appoint or dismiss a vice master, or banish. GuildMemberItem instantiates it, adds this
 * component and calls InitMemberManagement, and Start keeps the panel transparent until that call
 * finishes. Each action button disables itself and asks for yes/no confirmation. On yes, the
 * handler destroys the confirmation popup, sends the request through guildInfoCtr and destroys
 * this panel. Destroying the panel triggers OnDisable, which releases the isButtonOn guard and
 * re-enables the button that opened it.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class GuildMemberManagement : MonoBehaviour
{
	/// <summary>
	/// Set at the end of InitMemberManagement, and Start polls it, so the panel appears only after
	/// its buttons are configured.
	/// </summary>
	private bool isInitFinished = false;

	private UIPanel panel;
	private GuildMemberItem guildMemberItem;

	private GameObject goPanelOpenButton;
	private GameObject goCloseButton;
	private GameObject goGuildMasterMandateButton;
	private GameObject goGuildSetViceGuildMasterButton;
	private GameObject goGuildMemberBanishButton;

	void Awake()
	{
		panel = GetComponent<UIPanel>();

		goGuildMasterMandateButton = transform.FindChild("Buttons").FindChild("GuildMasterDelegateButton").gameObject;
		goGuildSetViceGuildMasterButton = transform.FindChild("Buttons").FindChild("GuildViceMasterAppointButton").gameObject;
		goGuildMemberBanishButton = transform.FindChild("Buttons").FindChild("GuildMemberExileButton").gameObject;
		goCloseButton = transform.FindChild("CloseButton").gameObject;

		panel.alpha = 0f;
	}

	IEnumerator Start()
	{
		while (!isInitFinished)
		{
			yield return null;
		}

		panel.alpha = 1f;
	}

	/// <summary>
	/// Unity calls this on Destroy as well as on deactivation, so every close path undoes the
	/// opener's locks here. InitMemberManagement must have run first, or goPanelOpenButton is null.
	/// </summary>
	void OnDisable()
	{
		GuildDataManager.Ins.guildManage.guildInfoCtr.isButtonOn = false;
		goPanelOpenButton.collider.enabled = true;
	}

	public void InitMemberManagement(GuildMemberItem aGuildMemberItem, GameObject aButton)
	{
		guildMemberItem = aGuildMemberItem;
		goPanelOpenButton = aButton;

		// A vice master can only banish: the mandate and vice-master buttons are grayed with their
		// colliders off. A master gets the vice-master button as dismiss when the target's
		// member_rank is 2 and as appoint otherwise. Other ranks match neither branch, so no
		// vice-master handler is assigned here.
		if (GuildDataManager.Ins.playerGuildRank == GUILD_RANK.VICE_MASTER)
		{
			goGuildMasterMandateButton.collider.enabled = false;
			goGuildSetViceGuildMasterButton.collider.enabled = false;
			goGuildMasterMandateButton.GetComponent<UISprite>().color = Color.gray;
			goGuildSetViceGuildMasterButton.GetComponent<UISprite>().color = Color.gray;
		}
		else if (GuildDataManager.Ins.playerGuildRank == GUILD_RANK.MASTER)
		{
			if (guildMemberItem.playerGuildMember.member_rank == 2)
			{
				goGuildSetViceGuildMasterButton.transform.FindChild("Label").GetComponent<UILabel>().text = "부길드 마스터 해임";
				UIEventListener.Get(goGuildSetViceGuildMasterButton).onClick = ClickGuildSetViceGuildMasterDelButton;
			}
			else
			{
				UIEventListener.Get(goGuildSetViceGuildMasterButton).onClick = ClickGuildSetViceGuildMasterButton;
			}
		}

		// These handlers are assigned for every rank; for a vice master the mandate collider is
		// already off, so that button receives no clicks.
		UIEventListener.Get(goCloseButton).onClick = ClickCloseButton;
		UIEventListener.Get(goGuildMemberBanishButton).onClick = ClickGuildMemberBanishButton;
		UIEventListener.Get(goGuildMasterMandateButton).onClick = ClickGuildMasterMandateButton;

		isInitFinished = true;
	}

	void ClickCloseButton(GameObject go)
	{
		Destroy(gameObject);
	}

	void ClickGuildMasterMandateButton(GameObject go)
	{
		// Disabling the button first stops a double click from opening two confirmations. Either
		// answer destroys the panel, so the button is not re-enabled here.
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		StringBuilder message = new StringBuilder();
		message.Append(guildMemberItem.playerGuildMember.player_name);
		// The confirmation text is the member's name followed by the localized message.
		message.Append(Message.Ins.GUILD_MASTER_MANDATE_ALERT);
		PopUpManager.Instance.PopUp_YesORNo(message.ToString(), GuildMasterMandateYes, GuildMasterMandateNo);
	}

	void GuildMasterMandateYes(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		// Removes the confirmation popup, taking the clicked yes button's grandparent as its root.
		Destroy(go.transform.parent.parent.gameObject);

		int targetPlayerUid = guildMemberItem.playerGuildMember.player_uid;
		GuildDataManager.Ins.guildManage.guildInfoCtr.GuildMasterMandate(targetPlayerUid);
		Destroy(gameObject);
	}

	void GuildMasterMandateNo(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		// The opener is re-enabled here and again by OnDisable; both set the same state.
		goPanelOpenButton.collider.enabled = true;
		Destroy(gameObject);
	}

	void ClickGuildSetViceGuildMasterDelButton(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		StringBuilder message = new StringBuilder();
		message.Append(guildMemberItem.playerGuildMember.player_name);
		message.Append(Message.Ins.GUILD_TARGET_VICE_GUILD_MASTER_DOWNGRADE);
		PopUpManager.Instance.PopUp_YesORNo(message.ToString(), GuildSetVoiceguildMasterYes, GuildSetVoiceguildMasterNo);
	}

	/// <summary>
	/// Shares the yes/no callbacks with the dismiss path. The request carries only the target uid
	/// and the opener button, not which action was confirmed.
	/// </summary>
	void ClickGuildSetViceGuildMasterButton(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		StringBuilder message = new StringBuilder();
		message.Append(guildMemberItem.playerGuildMember.player_name);
		message.Append(Message.Ins.GUILD_TARGET_MEMBER_VICE_GUILD_MASTER_UPGRADE);
		PopUpManager.Instance.PopUp_YesORNo(message.ToString(), GuildSetVoiceguildMasterYes, GuildSetVoiceguildMasterNo);
	}

	void GuildSetVoiceguildMasterYes(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		Destroy(go.transform.parent.parent.gameObject);
		int targetPlayerUid = guildMemberItem.playerGuildMember.player_uid;
		// Unlike mandate and banish, this request also passes goPanelOpenButton.
		GuildDataManager.Ins.guildManage.guildInfoCtr.GuildSetViceGuildMaster(targetPlayerUid, goPanelOpenButton);
		Destroy(gameObject);
	}

	void GuildSetVoiceguildMasterNo(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		goPanelOpenButton.collider.enabled = true;
		Destroy(gameObject);
	}

	void ClickGuildMemberBanishButton(GameObject go)
	{
		go.collider.enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));

		StringBuilder message = new StringBuilder();
		message.Append(guildMemberItem.playerGuildMember.player_name);
		message.Append(Message.Ins.GUILD_TARGET_MEMBER_EXILE);
		PopUpManager.Instance.PopUp_YesORNo(message.ToString(), GuildMemberBanishYes, GuildMemberBanishNo);
	}

	void GuildMemberBanishYes(GameObject go)
	{
		// The confirmation popup is removed before the sound starts, the reverse order of the
		// other yes handlers.
		Destroy(go.transform.parent.parent.gameObject);
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

		int targetPlayerUid = guildMemberItem.playerGuildMember.player_uid;
		GuildDataManager.Ins.guildManage.guildInfoCtr.GuildMemberBanish(targetPlayerUid, 1);
		Destroy(gameObject);
	}

	void GuildMemberBanishNo(GameObject go)
	{
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

		goPanelOpenButton.collider.enabled = true;
		Destroy(gameObject);
	}
}
