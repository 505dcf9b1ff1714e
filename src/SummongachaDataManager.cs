/*
 * Fetches the summon gacha data from the game server, keeps it for the gacha scene and runs the
 * summons. GetsummonGachaInitData posts the player uid and reads the week numbers, the week card
 * lists, the memory cards and the player's pieces from a Base64 JSON answer. ReadPlayerPiece
 * parses pieces from that answer or from a summon's answer. SummonGacha and
 * SummonGachaUseMemoryPiece check card slots locally, and the weekly one also checks pieces,
 * before CoSendSummon posts the request, adds the returned cards, refreshes the registered menus,
 * panels and top bar, and opens the result popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// Server data of the summon gachas of the gacha scene: the weeks' card lists, the memory cards,
/// and the pieces the player holds. The summons spend pieces on the server and give the card.
/// </summary>
public class SummongachaDataManager : MonoBehaviour
{
	/// <summary>
	/// Cached by Ins; Awake's DontDestroyOnLoad keeps the one object across scene loads.
	/// </summary>
	private static SummongachaDataManager instance = null;

	public static SummongachaDataManager Ins
	{
		get
		{
			// A manager already in the scene is reused; only when none exists is a new
			// "_SummongachaDataManager" object created.
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(SummongachaDataManager)) as SummongachaDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_SummongachaDataManager");
				instance = go.AddComponent(typeof(SummongachaDataManager)) as SummongachaDataManager;
			}

			return instance;
		}
	}

	void OnApplicationQuit()
	{
		// After quitting starts, Ins searches the scene again and may create a new object.
		instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The legend (50 pieces) and hero (100 pieces) summons' price.
	/// </summary>
	private const int LEGEND_NEED_PIECE = 50;
	private const int HERO_NEED_PIECE = 100;

	/// <summary>
	/// Starting values are empty objects, so readers before the first load see zero counts and
	/// empty lists rather than null.
	/// </summary>
	public bl_summongacha_normal summongachaTimeInfo = new bl_summongacha_normal();
	public List<ref_summongacha_normal> summongachaCardListInfo = new List<ref_summongacha_normal>();
	public List<bl_summongacha_memory> summongachaMemoriCardListInfo = new List<bl_summongacha_memory>();
	public player_summongachar_normal summongachaPlayerPiece = new player_summongachar_normal();
	public List<player_summongachar_memory> summongachaPlayerMemoriPieceList = new List<player_summongachar_memory>();

	/// <summary>
	/// The gacha scene's side menus register here, so that a summon can refresh their counts.
	/// </summary>
	public List<SummongachaSideMenu> summongachaSideMenuList = new List<SummongachaSideMenu>();

	/// <summary>
	/// Set by the panels themselves; any of them may be null when the scene lacks that panel, so
	/// every use checks first.
	/// </summary>
	public SummongachaNomalPanelCtr summongachaLegendPanelCtr { get; set; }
	public SummongachaNomalPanelCtr summongachaHeroPanelCtr { get; set; }
	public SummongachaMemoryPanelCtr summongachaMemoryPanelCtr { get; set; }

	/// <summary>
	/// Loads the weeks, the card lists and the player's pieces.
	/// </summary>
	public IEnumerator GetsummonGachaInitData()
	{
		// The side menus of a scene left before are gone.
		summongachaSideMenuList.RemoveAll(x => x == null);

		// The send time is encrypted alone as "st", and each other field is encrypted with that
		// same sendTime passed in.
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Gacha/getSummonGachaInitData.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("player_uid", encrypt_player_uid);

		WWW www = new WWW(send_url, form);
		yield return www;

		// On a network error the scene's failure handler runs and none of the stored data is
		// changed.
		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			SceneManager.Ins.FailToLoadData();
			yield break;
		}

		// The body is Base64 text decoding to a JSON object whose keys name the tables read below.
		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);

		// Only the last row is kept; an empty table leaves the previous week info in place. Values
		// go through ToString so Convert accepts whatever numeric type the JSON reader produced.
		foreach (IDictionary data in (IList)reader["bl_summongacha_normal"])
		{
			bl_summongacha_normal bsn = new bl_summongacha_normal();
			bsn.current_hero_week = Convert.ToInt32(data["current_hero_week"].ToString());
			bsn.current_legend_week = Convert.ToInt32(data["current_legend_week"].ToString());
			summongachaTimeInfo = bsn;
		}

		// Each list is built in a local and swapped in only after all its rows are read, so a row
		// that fails to convert leaves the old list.
		List<ref_summongacha_normal> cardList = new List<ref_summongacha_normal>();
		foreach (IDictionary data in (IList)reader["ref_summongacha_normal"])
		{
			ref_summongacha_normal rsn = new ref_summongacha_normal();
			rsn.gacha_type = Convert.ToInt32(data["gacha_type"].ToString());
			rsn.week_tag = Convert.ToInt32(data["week_tag"].ToString());
			rsn.card_id = Convert.ToInt32(data["card_id"].ToString());
			rsn.card_name = data["card_name"].ToString();
			rsn.rare_type = Convert.ToInt32(data["rare_type"].ToString());
			cardList.Add(rsn);
		}
		summongachaCardListInfo = cardList;

		List<bl_summongacha_memory> memoryList = new List<bl_summongacha_memory>();
		foreach (IDictionary data in (IList)reader["bl_summongacha_memory"])
		{
			bl_summongacha_memory bsm = new bl_summongacha_memory();
			bsm.piece_id = Convert.ToInt32(data["piece_id"].ToString());
			bsm.card_id = Convert.ToInt32(data["card_id"].ToString());
			bsm.card_name = data["card_name"].ToString();
			bsm.need_piece = Convert.ToInt32(data["need_piece"].ToString());
			bsm.need_luna = Convert.ToInt32(data["need_luna"].ToString());
			memoryList.Add(bsm);
		}
		summongachaMemoriCardListInfo = memoryList;

		ReadPlayerPiece(reader);
	}

	/// <summary>
	/// Reads the player's pieces from an answer, when it holds them.
	/// </summary>
	private void ReadPlayerPiece(Dictionary<string, object> aReader)
	{
		// Either table may be absent from an answer; the held data for a missing table stays as it
		// was. For the normal pieces the last row wins.
		if (aReader.ContainsKey("player_summongachar_normal"))
		{
			foreach (IDictionary data in (IList)aReader["player_summongachar_normal"])
			{
				player_summongachar_normal psn = new player_summongachar_normal();
				psn.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				psn.hero_piece_count = Convert.ToInt32(data["hero_piece_count"].ToString());
				psn.legend_piece_count = Convert.ToInt32(data["legend_piece_count"].ToString());
				summongachaPlayerPiece = psn;
			}
		}

		if (aReader.ContainsKey("player_summongachar_memory"))
		{
			List<player_summongachar_memory> pieceList = new List<player_summongachar_memory>();
			foreach (IDictionary data in (IList)aReader["player_summongachar_memory"])
			{
				player_summongachar_memory psm = new player_summongachar_memory();
				psm.player_uid = Convert.ToInt32(data["player_uid"].ToString());
				psm.piece_id = Convert.ToInt32(data["piece_id"].ToString());
				psm.card_id = Convert.ToInt32(data["card_id"].ToString());
				psm.card_name = data["card_name"].ToString();
				psm.piece_amount = Convert.ToInt32(data["piece_amount"].ToString());
				pieceList.Add(psm);
			}
			summongachaPlayerMemoriPieceList = pieceList;
		}
	}

	/// <summary>
	/// Summons one card of this week's legend or hero list for the pieces.
	/// </summary>
	public void SummonGacha(SUMMONGACHA_TYPE aSummongachaType)
	{
		StartCoroutine(CoSummonGacha(aSummongachaType));
	}

	private IEnumerator CoSummonGacha(SUMMONGACHA_TYPE aSummongachaType)
	{
		// Every type other than HERO is handled as legend. Example: legend with 49 pieces is under
		// the 50 needed, so the summon stops at the piece check.
		bool isLegend = aSummongachaType != SUMMONGACHA_TYPE.HERO;
		int havePiece = isLegend ? summongachaPlayerPiece.legend_piece_count : summongachaPlayerPiece.hero_piece_count;
		int needPiece = isLegend ? LEGEND_NEED_PIECE : HERO_NEED_PIECE;

		// Full card slots end with a popup; for example maxCardCnt 100 and curCardCnt 100 stop
		// here.
		if (UserDataManager.Ins.userData.maxCardCnt <= UserDataManager.Ins.userData.curCardCnt)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NOT_ENOUGH_CARDSLOT, null);
			ReActivePanels();
			yield break;
		}

		// Too few pieces end silently, with only the buttons re-enabled.
		if (havePiece < needPiece)
		{
			ReActivePanels();
			yield break;
		}

		// Legend is sent as 1 and hero as 2; the week comes from the loaded time info, so before
		// the init load it is 0.
		int gachaType = isLegend ? 1 : 2;
		int week = isLegend ? summongachaTimeInfo.current_legend_week : summongachaTimeInfo.current_hero_week;

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_gacha_type = Common.EncryptString_AES(gachaType.ToString(), sendTime);
		string encrypt_week = Common.EncryptString_AES(week.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Gacha/summonGacha.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("player_uid", encrypt_player_uid);
		form.AddField("gt", encrypt_gacha_type);
		form.AddField("wt", encrypt_week);

		// This title is shown on the result popup.
		string titleName = isLegend ? "미지 뽑기" : "영웅 뽑기";
		yield return StartCoroutine(CoSendSummon(send_url, form, titleName));
	}

	/// <summary>
	/// Summons the memory card of aPieceId for its pieces and luna.
	/// </summary>
	public void SummonGachaUseMemoryPiece(int aPieceId)
	{
		StartCoroutine(CoSummonGachaUseMemoryPiece(aPieceId));
	}

	private IEnumerator CoSummonGachaUseMemoryPiece(int aPieceId)
	{
		// Unlike the weekly summon, pieces and luna are not checked here and the panels are not
		// re-enabled on a full card list.
		if (UserDataManager.Ins.userData.maxCardCnt <= UserDataManager.Ins.userData.curCardCnt)
		{
			PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.GACHA_NOT_ENOUGH_CARDSLOT, null);
			yield break;
		}

		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);
		string encrypt_piece_id = Common.EncryptString_AES(aPieceId.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/Gacha/summonGachaUseMemoryPiece.aspx";
		WWWForm form = new WWWForm();
		form.AddField("st", encryptTime);
		form.AddField("player_uid", encrypt_player_uid);
		form.AddField("pi", encrypt_piece_id);

		// An unknown piece id gives an empty title; SingleOrDefault throws if two memory cards
		// share the id.
		bl_summongacha_memory memoryCard = summongachaMemoriCardListInfo.SingleOrDefault(x => x.piece_id == aPieceId);
		string titleName = memoryCard != null ? memoryCard.card_name : string.Empty;
		yield return StartCoroutine(CoSendSummon(send_url, form, titleName));
	}

	/// <summary>
	/// Sends a summon; on success (data1 rt_type 1) the card of data2 joins the player's cards and
	/// is shown, and the pieces of the answer replace the held ones.
	/// </summary>
	private IEnumerator CoSendSummon(string aSendUrl, WWWForm aForm, string aTitleName)
	{
		// The wait sprite is switched off right after the answer, before any branch, so every
		// ending hides it.
		SceneManager.Ins.WaitSpr_On_Off(true);

		WWW www = new WWW(aSendUrl, aForm);
		yield return www;

		SceneManager.Ins.WaitSpr_On_Off(false);

		if (www.error != null)
		{
			Debug.Log(aSendUrl);
			Debug.Log(www.error);
			ReActivePanels();
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		Dictionary<string, object> reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
		// data1 carries the status; any rt_type other than 1 shows its rt_desc and ends without
		// touching cards or pieces.
		Return_status returnStatus = FromWeb.GetReturnTypeIlist((IList)reader["data1"]);

		if (returnStatus.rt_type != 1)
		{
			PopUpManager.Instance.displayPopUp_OneShot(returnStatus.rt_desc);
			ReActivePanels();
			yield break;
		}

		// Every card of data2 is added; their count becomes the popup's gacha_count.
		List<player_card> summonCardList = FromWeb.GetPlCardInfoFromIlist((IList)reader["data2"]);
		foreach (player_card card in summonCardList)
		{
			CardDataManager.Ins.AddCardInfoData(card);
		}

		// Pieces are replaced before the user data refresh and the menu updates, so those show the
		// new counts.
		ReadPlayerPiece(reader);

		// Waits for the user data refresh so the menus, panels and top bar below read current
		// values.
		yield return StartCoroutine(UserDataManager.Ins.UpdateData());

		// Entries can be null when their menu was destroyed without being removed.
		foreach (SummongachaSideMenu sideMenu in summongachaSideMenuList)
		{
			if (sideMenu != null)
			{
				sideMenu.SideMenuDataUpdate();
			}
		}
		ReActivePanels();
		if (summongachaMemoryPanelCtr != null)
		{
			summongachaMemoryPanelCtr.UpdatePanel();
		}

		// The top bar is found by its clone name; when it is absent the update is skipped.
		GameObject topInfo = GameObject.Find("PF_TopInfoGacha(Clone)");
		if (topInfo != null)
		{
			topInfo.GetComponent<TopInfoGachaCtr>().UpdateTopInfo();
		}

		ref_gacha summonGacha = new ref_gacha();
		summonGacha.gacha_name = aTitleName;
		summonGacha.gacha_count = summonCardList.Count;

		// Parented under the top panel with scale one and zero position, so it shows at that
		// panel's centre at its own size.
		GameObject resultPopup = Instantiate(PrefabManager.Ins.PF_RewardCardResult) as GameObject;
		resultPopup.transform.parent = SceneManager.Ins.topPanel.transform;
		resultPopup.transform.localScale = Vector3.one;
		resultPopup.transform.localPosition = Vector3.zero;
		resultPopup.AddComponent<RewardCardResultCtr>().InitGachaResult(summonGacha, summonCardList);
	}

	/// <summary>
	/// Both weekly panels' buttons are re-enabled on every ending of a send, success or failure,
	/// and on the weekly summon's local checks.
	/// </summary>
	private void ReActivePanels()
	{
		if (summongachaLegendPanelCtr != null)
		{
			summongachaLegendPanelCtr.ReActiveGachaButton();
		}
		if (summongachaHeroPanelCtr != null)
		{
			summongachaHeroPanelCtr.ReActiveGachaButton();
		}
	}
}
