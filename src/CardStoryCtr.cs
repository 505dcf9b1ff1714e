/*
 * Drives one quest's card-story panel: on wake it binds its labels, sprites and five area objects
 * by child name, on start it marks progress across the areas from the player's area records, and
 * on click it hands the next area to the area-select screen. Both paths read the quest's reference
 * areas sorted by area_id, so the n-th area child stands for the n-th smallest area_id. The Awake
 * lookups must succeed before Start and OnClick use the fields.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Model;

public class CardStoryCtr : MonoBehaviour {

	/// <summary>
	/// Quest whose reference areas and player records this panel shows; Start and OnClick both
	/// filter by it, so it must be set before Start runs.
	/// </summary>
	public int 				refQuestID;
	public int 				largeImageID;

	//章ラベル
	public UILabel 			cardCapsuleLabel;
	//クエスト名ラベル
	public UILabel 			questNameLabel;

	//クエスト画像ミニ
	public UISprite 		cardStoryMiniImage;
	
	//背景
	public UISprite 		spriteBG;

	//エリア
	public GameObject 		areas;
	public GameObject 		area1;
	public GameObject 		area2;
	public GameObject 		area3;
	public GameObject 		area4;
	public GameObject 		area5;

	public int 				clearAreaCount;

	void Awake()
	{

		// Each lookup overwrites whatever was assigned in the inspector; a missing child makes
		// FindChild return null and the chained call throw here.
		cardCapsuleLabel 	= transform.FindChild("CapsuleLabel").GetComponent<UILabel>();
		questNameLabel		= transform.FindChild("QuestNameLabel").GetComponent<UILabel>();


		cardStoryMiniImage 	= transform.FindChild("spriteCardSlot").GetComponent<UISprite>();
		spriteBG 			= transform.FindChild("spriteBG").GetComponent<UISprite>();
		areas				= transform.FindChild("areas").gameObject;
		area1				= areas.transform.FindChild("area1").gameObject;
		area2				= areas.transform.FindChild("area2").gameObject;
		area3				= areas.transform.FindChild("area3").gameObject;
		area4				= areas.transform.FindChild("area4").gameObject;
		area5				= areas.transform.FindChild("area5").gameObject;
	}

	// Use this for initialization
	void Start () 
	{
		SetAreaList(refQuestID);
	}

	void OnClick()
	{
		// Only normal difficulty opens the next area; on any other difficulty the click does
		// nothing.
		if(MissionDataManager.Ins.areaDifficult != State.AREA_DIFFICULT.NORMAL)
		{
			return;
		}


		// Area ids of this quest's player records whose clear_count is exactly 1; their count is
		// taken as the number of cleared areas.
		List<int> clearQuestList = QuestDataManager.Ins.myQuestList.Where(r => r.quest_id == refQuestID).Where(r => r.clear_count == 1).Select(r => r.area_id).ToList();

		List<ref_area> _refAreaList = InitGameManager.Ins.data_ref_area_list.Where(r => r.quest_id == refQuestID).OrderBy(r => r.area_id).ToList();

		GameObject.Find("PF_AreaSelect(Clone)").GetComponent<MissionFortressManager>().areaInfoInGameReadyButton = null;
		GameObject.Find("PF_AreaSelect(Clone)").GetComponent<MissionFortressManager>().clearCardStoryCount       = clearQuestList.Count();
		// The cleared count doubles as an index into the sorted areas, which picks the next
		// uncleared one: with 2 cleared, _refAreaList[2], the third area, is sent. This needs
		// fewer cleared records than reference areas. All three lines look up the same scene
		// object named PF_AreaSelect(Clone).
		GameObject.Find("PF_AreaSelect(Clone)").GetComponent<MissionFortressManager>().UpdateArea(_refAreaList[clearQuestList.Count()]);
	}

	void SetAreaList(int refQuestID)
	{
		int _refQuestID = refQuestID;
		List<int> questList = new List<int>();

		// Ascending area ids for the quest; indexes 0 to 4 are read below, so the quest needs at
		// least five reference areas.
		questList = InitGameManager.Ins.data_ref_area_list.Where(r => r.quest_id == _refQuestID).OrderBy(r => r.area_id).Select(r => r.area_id).OrderBy(r => r).ToList();

		// Each block checks one area in order, and a matching player record with a non-zero
		// reward1_type counts as achieved. When area k is achieved, areas 1..k show spriteBefore
		// and area k+1 shows spriteAfter. Later blocks overwrite earlier ones, so the highest
		// achieved area wins: with areas 1 and 2 achieved, block one shows area2's spriteAfter,
		// then block two switches area2 to spriteBefore and shows area3's spriteAfter. With none
		// achieved, the prefab's own sprite states stay.
		for(int i=0; i < MissionDataManager.Ins.playerAreaInfo.Count; i++)
		{
			if(questList[0] == MissionDataManager.Ins.playerAreaInfo[i].area_id)
			{
				if(MissionDataManager.Ins.playerAreaInfo[i].reward1_type != 0)
				{
					//エリア1が達成済み
					area1.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area1.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area2.transform.FindChild("spriteBefore").gameObject.SetActive(false);
					area2.transform.FindChild("spriteAfter").gameObject.SetActive(true);
				}
			}
		}

		for(int i=0; i < MissionDataManager.Ins.playerAreaInfo.Count; i++)
		{
			if(questList[1] == MissionDataManager.Ins.playerAreaInfo[i].area_id)
			{
				if(MissionDataManager.Ins.playerAreaInfo[i].reward1_type != 0)
				{
					//エリア2が達成済み
					area1.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area1.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area2.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area2.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area3.transform.FindChild("spriteBefore").gameObject.SetActive(false);
					area3.transform.FindChild("spriteAfter").gameObject.SetActive(true);
				}
			}
		}

		for(int i=0; i < MissionDataManager.Ins.playerAreaInfo.Count; i++)
		{
			if(questList[2] == MissionDataManager.Ins.playerAreaInfo[i].area_id)
			{
				if(MissionDataManager.Ins.playerAreaInfo[i].reward1_type != 0)
				{
					//エリア3が達成済み
					area1.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area1.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area2.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area2.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area3.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area3.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area4.transform.FindChild("spriteBefore").gameObject.SetActive(false);
					area4.transform.FindChild("spriteAfter").gameObject.SetActive(true);
				}
			}
		}

		for(int i=0; i < MissionDataManager.Ins.playerAreaInfo.Count; i++)
		{
			if(questList[3] == MissionDataManager.Ins.playerAreaInfo[i].area_id)
			{
				if(MissionDataManager.Ins.playerAreaInfo[i].reward1_type != 0)
				{
					//エリア4が達成済み
					area1.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area1.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area2.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area2.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area3.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area3.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area4.transform.FindChild("spriteBefore").gameObject.SetActive(true);
					area4.transform.FindChild("spriteAfter").gameObject.SetActive(false);
					area5.transform.FindChild("spriteBefore").gameObject.SetActive(false);
					area5.transform.FindChild("spriteAfter").gameObject.SetActive(true);
				}
			}
		}

		for(int i=0; i < MissionDataManager.Ins.playerAreaInfo.Count; i++)
		{
			if(questList[4] == MissionDataManager.Ins.playerAreaInfo[i].area_id)
			{
				if(MissionDataManager.Ins.playerAreaInfo[i].reward1_type != 0)
				{
					// With the fifth area achieved, the whole panel is removed instead of having
					// its sprites updated.
					Destroy(gameObject);
				}
			}
		}



	}


}
