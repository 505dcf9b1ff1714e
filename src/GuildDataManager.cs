using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Model;

/// <summary>
/// Guild state shared by the guild scene's panels: the player's guild and rank in it, the guild
/// reference data loaded by GuildManager, and the scene's GuildManager itself.
/// </summary>
public class GuildDataManager : MonoBehaviour
{
	private static GuildDataManager instance = null;

	public static GuildDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(GuildDataManager)) as GuildDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_GuildDataManager");
				instance = go.AddComponent(typeof(GuildDataManager)) as GuildDataManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public bool isTestMode { get; set; }
	public bool isGuildInfoFirstOpen { get; set; }
	public bool isNormalUserFirstOpen { get; set; }

	/// <summary>
	/// The player's guild; 0 when the player belongs to none.
	/// </summary>
	public int guild_uid { get; set; }
	public int guild_emblem_id { get; set; }

	/// <summary>
	/// The player's rank in the guild, set when the guild's members are loaded.
	/// </summary>
	public GUILD_RANK playerGuildRank { get; set; }

	public ref_guild refGuild { get; set; }
	public List<ref_guild_level> refGuildLevel { get; set; }
	public List<ref_guild_item> refGuildItem { get; set; }

	public GuildManager guildManage { get; set; }

	public void SetGuildInitData(ref_guild aRefGuild, List<ref_guild_level> aRefGuildLevel, List<ref_guild_item> aRefGuildItem, GuildManager aGuildManager)
	{
		refGuild = aRefGuild;
		refGuildLevel = aRefGuildLevel;
		refGuildItem = aRefGuildItem;
		guildManage = aGuildManager;
	}

	/// <summary>
	/// Lights the main scene's guild badge when players wait for an answer to their request to
	/// join the player's guild.
	/// </summary>
	public void GuildCountNoticeForMain(GameObject aNoticeIcon)
	{
		StartCoroutine(CoGuildCountNoticeForMain(aNoticeIcon));
	}

	private IEnumerator CoGuildCountNoticeForMain(GameObject aNoticeIcon)
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Guild/guildCountNotice.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("pu", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		if (www.error != null)
		{
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		guild_uid = Convert.ToInt32(reader["guild_uid"].ToString());
		int requestCount = Convert.ToInt32(reader["request_count"].ToString());

		if (aNoticeIcon != null)
		{
			aNoticeIcon.SetActive(requestCount > 0);
		}
	}
}
