using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using Model;

/// <summary>
/// The card collection book's server data: the card and story collections whose reward the player
/// took (CardClear_List, StoryClear_List), the completion rewards taken, which collection cards the
/// player has ever owned, and the "!" marks of rewards that wait to be taken, by planet.
/// </summary>
public class CardCollectionDataManager : MonoBehaviour
{
	private const int PLANET_ARES = 130101;
	private const int PLANET_MERCURIA = 130102;
	private const int PLANET_APHRODITE = 130103;
	private const int PLANET_CRONOS = 130104;
	private const int PLANET_JUPITER = 130105;
	private const int PLANET_GAIA = 130106;
	private const int PLANET_DIMENTION_CRACK = 130100;

	private static CardCollectionDataManager instance = null;

	public static CardCollectionDataManager Ins
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(CardCollectionDataManager)) as CardCollectionDataManager;
			}

			if (instance == null)
			{
				GameObject go = new GameObject("_CardCollectionDataManager");
				instance = go.AddComponent(typeof(CardCollectionDataManager)) as CardCollectionDataManager;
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

	/// <summary>
	/// quest_id of the card and story collections whose reward was taken.
	/// </summary>
	public List<int> CardClear_List = new List<int>();
	public List<int> StoryClear_List = new List<int>();

	/// <summary>
	/// quest_id of the completion rewards (for a number of collections of a planet) taken.
	/// </summary>
	public List<int> CardComplete_List = new List<int>();
	public List<int> StoryComplete_List = new List<int>();

	public bool excMark_Card;
	public bool excMark_Story;

	public bool excMarkCard_Ares;
	public bool excMarkCard_Mercuria;
	public bool excMarkCard_Aphrodite;
	public bool excMarkCard_Cronos;
	public bool excMarkCard_Jupiter;
	public bool excMarkCard_Gaia;
	public bool excMarkCard_DimentionCrack;

	public bool excMarkStory_Ares;
	public bool excMarkStory_Mercuria;
	public bool excMarkStory_Aphrodite;
	public bool excMarkStory_Cronos;
	public bool excMarkStory_Jupiter;
	public bool excMarkStory_Gaia;
	public bool excMarkStory_DimentionCrack;

	private IEnumerator LoadPage(string aPage, Action<Dictionary<string, object>> aOnAnswer)
	{
		DateTime sendTime = DateTime.UtcNow;
		string encryptTime = Common.EncryptString_AES(sendTime.ToString());
		string encrypt_player_uid = Common.EncryptString_AES(UserDataManager.Ins.player_uid.ToString(), sendTime);

		string send_url = Define.Ins.serverPath + "page/CardCollection/" + aPage;
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("send_time", encryptTime);
		wwwForm.AddField("player_uid", encrypt_player_uid);

		WWW www = new WWW(send_url, wwwForm);
		yield return www;

		if (www.error != null)
		{
			Debug.Log(send_url);
			Debug.Log(www.error);
			yield break;
		}

		string serializeString = Common.Base64Decode(www.text);
		aOnAnswer(JsonReader.Deserialize<Dictionary<string, object>>(serializeString));
	}

	private static List<int> ReadQuestIds(Dictionary<string, object> aReader, string aKey)
	{
		List<int> questIds = new List<int>();
		foreach (IDictionary data in (IList)aReader[aKey])
		{
			questIds.Add(Convert.ToInt32(data["quest_id"].ToString()));
		}
		return questIds;
	}

	/// <summary>
	/// Loads the card and story collections whose reward the player took.
	/// </summary>
	public IEnumerator Get_CardCollection_Clear()
	{
		yield return StartCoroutine(LoadPage("Get_CardCollection_Clear.aspx", delegate(Dictionary<string, object> aReader)
		{
			CardClear_List = ReadQuestIds(aReader, "card_clear");
			StoryClear_List = ReadQuestIds(aReader, "story_clear");
		}));
	}

	/// <summary>
	/// Loads the completion rewards the player took.
	/// </summary>
	public IEnumerator Get_CardCollection_Complete()
	{
		yield return StartCoroutine(LoadPage("Get_CardCollection_Complete.aspx", delegate(Dictionary<string, object> aReader)
		{
			CardComplete_List = ReadQuestIds(aReader, "card_complete");
			StoryComplete_List = ReadQuestIds(aReader, "story_complete");
		}));
	}

	/// <summary>
	/// Marks each card of the card collections as got when the player has ever owned that card.
	/// </summary>
	public void Check_GetCard_CardCollection_Card()
	{
		List<Data_player_card_history> history = UserDataManager.Ins.playerCardHistory ?? new List<Data_player_card_history>();
		if (InitGameManager.Ins.data_ref_cardCollection_Card == null)
		{
			return;
		}

		foreach (ref_cardCollection_Card collection in InitGameManager.Ins.data_ref_cardCollection_Card)
		{
			foreach (ref_cardCollection_Card.Card card in collection.card)
			{
				card.get_card = card.card_id != 0 && history.Exists(r => r.card_id == card.card_id);
			}
		}
	}

	/// <summary>
	/// Marks each card of the story collections as got when the player has ever owned a card of
	/// that origin.
	/// </summary>
	public void Check_GetCard_CardCollection_Story()
	{
		List<Data_player_card_history> history = UserDataManager.Ins.playerCardHistory ?? new List<Data_player_card_history>();
		if (InitGameManager.Ins.data_ref_cardCollection_Story == null)
		{
			return;
		}

		foreach (ref_cardCollection_Story collection in InitGameManager.Ins.data_ref_cardCollection_Story)
		{
			foreach (ref_cardCollection_Story.Ori_Card card in collection.origin_card)
			{
				card.get_card = card.origin_id != 0 && history.Exists(r => r.origin_id == card.origin_id);
			}
		}
	}

	/// <summary>
	/// Sets the "!" marks: a planet's mark is on when one of its collections has every card got and
	/// its reward not taken, or when enough of its collections are cleared for a completion reward
	/// not taken. The tab marks are on when any planet's is.
	/// </summary>
	public void CollectionRewardReceiveAble_Check()
	{
		excMarkCard_Ares = IsCardRewardWaiting(PLANET_ARES);
		excMarkCard_Mercuria = IsCardRewardWaiting(PLANET_MERCURIA);
		excMarkCard_Aphrodite = IsCardRewardWaiting(PLANET_APHRODITE);
		excMarkCard_Cronos = IsCardRewardWaiting(PLANET_CRONOS);
		excMarkCard_Jupiter = IsCardRewardWaiting(PLANET_JUPITER);
		excMarkCard_Gaia = IsCardRewardWaiting(PLANET_GAIA);
		excMarkCard_DimentionCrack = IsCardRewardWaiting(PLANET_DIMENTION_CRACK);

		excMarkStory_Ares = IsStoryRewardWaiting(PLANET_ARES);
		excMarkStory_Mercuria = IsStoryRewardWaiting(PLANET_MERCURIA);
		excMarkStory_Aphrodite = IsStoryRewardWaiting(PLANET_APHRODITE);
		excMarkStory_Cronos = IsStoryRewardWaiting(PLANET_CRONOS);
		excMarkStory_Jupiter = IsStoryRewardWaiting(PLANET_JUPITER);
		excMarkStory_Gaia = IsStoryRewardWaiting(PLANET_GAIA);
		excMarkStory_DimentionCrack = IsStoryRewardWaiting(PLANET_DIMENTION_CRACK);

		excMark_Card = excMarkCard_Ares || excMarkCard_Mercuria || excMarkCard_Aphrodite || excMarkCard_Cronos
			|| excMarkCard_Jupiter || excMarkCard_Gaia || excMarkCard_DimentionCrack;
		excMark_Story = excMarkStory_Ares || excMarkStory_Mercuria || excMarkStory_Aphrodite || excMarkStory_Cronos
			|| excMarkStory_Jupiter || excMarkStory_Gaia || excMarkStory_DimentionCrack;
	}

	private bool IsCardRewardWaiting(int aPlanet)
	{
		if (InitGameManager.Ins.data_ref_cardCollection_Card == null)
		{
			return false;
		}

		List<ref_cardCollection_Card> collections = InitGameManager.Ins.data_ref_cardCollection_Card.Where(r => r.planet == aPlanet).ToList();

		bool collectionWaiting = collections.Any(r => !CardClear_List.Contains(r.quest_id)
			&& r.card.Any(c => c.card_id != 0)
			&& r.card.Where(c => c.card_id != 0).All(c => c.get_card));

		int clearCount = collections.Count(r => CardClear_List.Contains(r.quest_id));
		bool completeWaiting = InitGameManager.Ins.data_ref_cardCollection_cardcomplete != null
			&& InitGameManager.Ins.data_ref_cardCollection_cardcomplete.Any(r => r.planet == aPlanet
				&& r.collect_count <= clearCount && !CardComplete_List.Contains(r.quest_id));

		return collectionWaiting || completeWaiting;
	}

	private bool IsStoryRewardWaiting(int aPlanet)
	{
		if (InitGameManager.Ins.data_ref_cardCollection_Story == null)
		{
			return false;
		}

		List<ref_cardCollection_Story> collections = InitGameManager.Ins.data_ref_cardCollection_Story.Where(r => r.planet == aPlanet).ToList();

		bool collectionWaiting = collections.Any(r => !StoryClear_List.Contains(r.quest_id)
			&& r.origin_card.Any(c => c.origin_id != 0)
			&& r.origin_card.Where(c => c.origin_id != 0).All(c => c.get_card));

		int clearCount = collections.Count(r => StoryClear_List.Contains(r.quest_id));
		bool completeWaiting = InitGameManager.Ins.data_ref_cardCollection_storycomplete != null
			&& InitGameManager.Ins.data_ref_cardCollection_storycomplete.Any(r => r.planet == aPlanet
				&& r.collect_count <= clearCount && !StoryComplete_List.Contains(r.quest_id));

		return collectionWaiting || completeWaiting;
	}
}
