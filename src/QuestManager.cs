/*
 * Counts, for a planet or a fortress, the distinct quest ids among the player's quest records
 * whose clear_count is 0; myQuestList must already be loaded by QuestDataManager.
 */
using UnityEngine;
using System.Linq;
using Model;

public class QuestManager : MonoBehaviour {

	public int questCountOfPlanet(int planetID)
	{
		var clearsCount = QuestDataManager.Ins.myQuestList.Where(r => r.planet_id == planetID).Where(r => r.clear_count == 0).Select(r => r.quest_id).Distinct().Count();
		return clearsCount;
	}

	public int questCountOfStage(int fortress_id)
	{
		var clearsCount = QuestDataManager.Ins.myQuestList.Where(r => r.fortress_id == fortress_id).Where(r => r.clear_count == 0).Select(r => r.quest_id).Distinct().Count();
		return clearsCount;
	}
}
