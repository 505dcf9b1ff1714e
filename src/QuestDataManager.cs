/*
 * Keeps the player's quest records in memory, loads and saves them through the game server, and
 * opens the card-story popup when a card unlocks a quest the player does not have yet. A card's
 * quest1_id is looked up in the reference card list, getQuestFromRefQuest stores the matching
 * reference quest in refQuest, and checkQuest then registers that quest's first area with the
 * server, whose reply replaces myQuestList. isQuest signals that a new quest was registered and is
 * cleared once the popup is built. For gacha the popup is deferred: FindQuestForPlayerCardInGachar
 * prepares onGachaFinish and OpenQuestNotice fires it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;
using JsonFx.Json;

public class QuestDataManager : MonoBehaviour {

	public delegate void OnGachaFinish(int aQuestId);

	private ref_quest refQuest;
	/// <summary>
	/// Set true by checkQuest when the quest is missing from a loaded myQuestList; the Find methods
	/// read it and reset it to false after creating the popup.
	/// </summary>
	public bool isQuest; 

	/// <summary>
	/// Replaced as a whole by each successful get or set request; it stays null until one succeeds
	/// and stays unchanged when a request fails.
	/// </summary>
	public List<player_quest> myQuestList { get; set; }

	static QuestDataManager instance = null;

	/// <summary>
	/// Returns the cached instance, else finds one in the scene, else creates a new GameObject
	/// carrying this component.
	/// </summary>
	public static QuestDataManager Ins
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(QuestDataManager)) as QuestDataManager;
			}

			if(instance == null)
			{
				GameObject go = new GameObject("_QuestDataManager");
				instance = go.AddComponent(typeof(QuestDataManager)) as QuestDataManager;
			}

			return instance;
		}
	}

	void Awake() 
	{		
		// Kept across scene loads, so the cached instance and myQuestList outlive a scene change.
		DontDestroyOnLoad(gameObject);
	}

	void OnApplicationQuit() 
	{
		instance = null;
	}

	public IEnumerator getQuestData() 
	{
		string send_url_get;	
		
		send_url_get = Define.Ins.serverPath + "page/Quest/getPlayerQuestData.aspx" + "?pi=" + UserDataManager.Ins.player_uid;
		
		WWW www = new WWW(send_url_get);
		yield return www;
		
		// On a network error the coroutine ends before the list is touched, so the previous
		// records remain.
		if(www.error != null)
		{
			yield break;
		}
		
		if(myQuestList == null)
		{
			myQuestList = new List<player_quest>();
		}
		else
		{
			myQuestList.Clear();
		}
		
		// This reply is Base64-decoded before JSON parsing, as is the reply in setQuestData.
		string serializeString = Common.Base64Decode( www.text );
		var reader = JsonReader.Deserialize<Dictionary<string, object>>( serializeString );
		var DataList = (System.Collections.IList)reader["data1"];

		// Each entry of data1 becomes one player_quest; every field goes through ToString and
		// Convert.ToInt32, so a missing key or a non-numeric value throws.
		for(int i = 0; i < DataList.Count; i++) {

			var data = DataList[i] as System.Collections.IDictionary;
			
			player_quest playerQuest= new player_quest();
			playerQuest.player_uid 		 	= Convert.ToInt32(data[ "player_uid" ].ToString());
			playerQuest.quest_id  		 	= Convert.ToInt32(data[ "quest_id" ].ToString());
			playerQuest.area_id  			= Convert.ToInt32(data[ "area_id" ].ToString());
			playerQuest.clear_count  	 	= Convert.ToInt32(data[ "clear_count" ].ToString());
			playerQuest.planet_id  		 	= Convert.ToInt32(data[ "planet_id" ].ToString());
			playerQuest.fortress_id	 		= Convert.ToInt32(data[ "fortress_id" ].ToString());
			myQuestList.Add(playerQuest);
		}	
	}

	public IEnumerator getQuestFromRefQuest(int questID)
	{
		List<ref_quest> refQuestList = InitGameManager.Ins.data_ref_quest_list;
		refQuest = new ref_quest();

		// Single throws unless exactly one reference quest has this id. The result is kept in
		// refQuest because checkQuest reads its quest_id, planet_id and fortress_id.
		refQuest = refQuestList.Where(r => r.quest_id == questID).Single();

		yield return StartCoroutine( checkQuest(questID) );
	}
	
	IEnumerator checkQuest(int playerQuestID)
	{	
		int isExist = 0;
		
		if(myQuestList != null)
		{
			for (int z= 0; z < myQuestList.Count; z++)
			{
				if(myQuestList[z].quest_id == playerQuestID)
				{
					isExist = 1;
					// An existing record for the quest ends the check with isQuest left as it was
					// and nothing sent.
					yield break;
				}
			}
			
			if(isExist == 0)
			{
				isQuest = true;
				// Only the first reference area of the quest in list order is registered, then the
				// loop stops; with no matching area, isQuest is still true but no request is made.
				for(int j=0; j < InitGameManager.Ins.data_ref_area_list.Count; j++)
				{
					if(InitGameManager.Ins.data_ref_area_list[j].quest_id == refQuest.quest_id)
					{
						yield return StartCoroutine( setQuestData(playerQuestID,InitGameManager.Ins.data_ref_area_list[j].area_id,refQuest.planet_id,refQuest.fortress_id) );
						break;
					}
				}
			}
		}
		else
		{
			// With no list loaded, the quest is registered the same way but isQuest is not set.
			for(int k=0; k < InitGameManager.Ins.data_ref_area_list.Count; k++)
			{
				if(InitGameManager.Ins.data_ref_area_list[k].quest_id == refQuest.quest_id)
				{
					yield return StartCoroutine( setQuestData(playerQuestID,InitGameManager.Ins.data_ref_area_list[k].area_id,refQuest.planet_id,refQuest.fortress_id) );
					break;
				}
			}
		}

	}
	
	//開放クエストのチェックと保存
	public IEnumerator setQuestData(int questID, int areaID, int planetID, int fortressID)
	{	
		string send_url_set;
		send_url_set = Define.Ins.serverPath + "page/Quest/setPlayerQuestData.aspx";
		// Sent as a POST form with the player, quest, area, planet and fortress ids.
		WWWForm form = new WWWForm();
		form.AddField("playerID", UserDataManager.Ins.player_uid);
		form.AddField("questID", questID);
		form.AddField("areaID", areaID);
		form.AddField("planetID", planetID);
		form.AddField("fortressID", fortressID);
		
		WWW www = new WWW(send_url_set, form);
		yield return www;
		
		if(www.error != null)
		{
			yield break;
		}
		else
		{	
			if(myQuestList == null)
			{
				myQuestList = new List<player_quest>();
			}
			else
			{
				myQuestList.Clear();
			}
			
			// The parsed data1 array replaces myQuestList entirely rather than adding one record.
			var reader = JsonReader.Deserialize<Dictionary<string, object>>( Common.Base64Decode( www.text ) );
			var DataList = (System.Collections.IList)reader["data1"];
			
			for(int i = 0; i < DataList.Count; i++) {
				
				var data = DataList[i] as System.Collections.IDictionary;
				
				player_quest playerQuest= new player_quest();
				playerQuest.player_uid 				= Convert.ToInt32(data[ "player_uid" ].ToString());
				playerQuest.quest_id 				= Convert.ToInt32(data[ "quest_id" ].ToString());
				playerQuest.area_id 				= Convert.ToInt32(data[ "area_id" ].ToString());
				playerQuest.clear_count 			= Convert.ToInt32(data[ "clear_count" ].ToString());
				playerQuest.planet_id 				= Convert.ToInt32(data[ "planet_id" ].ToString());
				playerQuest.fortress_id 			= Convert.ToInt32(data[ "fortress_id" ].ToString());
				myQuestList.Add(playerQuest);
			}	
		}
		
	}

	public IEnumerator FindQuestForPlayerCardInGachar(int aCard_id)
	{
		// Refreshes myQuestList first so checkQuest compares against current server records.
		yield return StartCoroutine( getQuestData() );

		ref_card refCardForQuest = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == aCard_id).Single();
		if(refCardForQuest.quest1_id != 0)
		{
			yield return StartCoroutine( QuestDataManager.Ins.getQuestFromRefQuest(refCardForQuest.quest1_id));
			if(QuestDataManager.Ins.isQuest)
			{
				// Plain assignment on the private event replaces any earlier handler, so only the
				// latest card's outcome is kept. The handler builds the popup under the top panel
				// at notice time, using the first reference area for the id it is given.
				this.onGachaFinish = delegate(int aQuestId)
				{
					GameObject PF_CardStoryShow = (GameObject)Instantiate(PrefabManager.Ins.PF_OpenCardStory);
					PF_CardStoryShow.transform.parent = SceneManager.Ins.topPanel.transform;
					PF_CardStoryShow.transform.localScale = Vector3.one;
					PF_CardStoryShow.transform.position = Vector3.zero;
					
					ref_area refArea = InitGameManager.Ins.data_ref_area_list.Where(r => r.quest_id == aQuestId).ToList().First();
					PF_CardStoryShow.AddComponent<OpenCardStoryCtr>()._refArea = refArea;
					QuestDataManager.Ins.isQuest = false;
				};
			}
			else
			{
				// An empty handler keeps OpenQuestNotice callable when no new quest opened.
				this.onGachaFinish = delegate(int aQuestId)
				{

				};
			}
		}
		else
		{
			this.onGachaFinish = delegate(int aQuestId)
			{
				
			};
		}
	}
	
	/// <summary>
	/// Fires the handler prepared by FindQuestForPlayerCardInGachar with the card's quest1_id;
	/// until that coroutine has assigned one, the event is null and invoking it throws.
	/// </summary>
	public void OpenQuestNotice(player_card aCardInfo)
	{
		ref_card cardInfo = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == aCardInfo.card_id).Single();
		this.onGachaFinish(cardInfo.quest1_id);
	}

	public void OpenQuestNotice(ref_card aCardInfo)
	{
		ref_card cardInfo = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == aCardInfo.card_id).Single();
		this.onGachaFinish(cardInfo.quest1_id);
	}

	/// <summary>
	/// Same lookup as the gacha variant, but the popup is created at once instead of being stored
	/// in onGachaFinish.
	/// </summary>
	public IEnumerator FindQuestForPlayerCard(player_card cardInfo)
	{
		yield return StartCoroutine( getQuestData() );

		ref_card refCardForQuest = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == cardInfo.card_id).Single();
		if(refCardForQuest.quest1_id != 0)
		{
			yield return StartCoroutine( QuestDataManager.Ins.getQuestFromRefQuest(refCardForQuest.quest1_id));
			if(QuestDataManager.Ins.isQuest)
			{				
				GameObject PF_CardStoryShow = (GameObject)Instantiate(PrefabManager.Ins.PF_OpenCardStory);
				PF_CardStoryShow.transform.parent = SceneManager.Ins.topPanel.transform;
				PF_CardStoryShow.transform.localScale = Vector3.one;
				PF_CardStoryShow.transform.position = Vector3.zero;

				// First throws if the quest has no reference area.
				ref_area refArea = InitGameManager.Ins.data_ref_area_list.Where(r => r.quest_id == refCardForQuest.quest1_id).ToList().First();
				PF_CardStoryShow.AddComponent<OpenCardStoryCtr>()._refArea = refArea;
				QuestDataManager.Ins.isQuest = false;
			}
		}
	}

	public IEnumerator FindQuestForRefcardID(int cardID)
	{
		yield return StartCoroutine( getQuestData() );

		ref_card refCardForQuest = InitGameManager.Ins.data_ref_card_list.Where(r => r.card_id == cardID).Single();
		if(refCardForQuest.quest1_id != 0)
		{
			yield return StartCoroutine( QuestDataManager.Ins.getQuestFromRefQuest(refCardForQuest.quest1_id));
			if(QuestDataManager.Ins.isQuest)
			{				
				GameObject PF_CardStoryShow = (GameObject)Instantiate(PrefabManager.Ins.PF_OpenCardStory);
				PF_CardStoryShow.transform.parent = SceneManager.Ins.topPanel.transform;
				PF_CardStoryShow.transform.localScale = Vector3.one;
				PF_CardStoryShow.transform.position = Vector3.zero;

				ref_area refArea = InitGameManager.Ins.data_ref_area_list.Where(r => r.quest_id == refCardForQuest.quest1_id).ToList().First();
				PF_CardStoryShow.AddComponent<OpenCardStoryCtr>()._refArea = refArea;
				QuestDataManager.Ins.isQuest = false;
			}
		}
	}

	private event OnGachaFinish onGachaFinish;
	
}
