using UnityEngine;
using System.Collections;
using System.Linq;
using Model;

/// <summary>
/// The area select panel of a fortress (PF_AreaSelect): the fortress's areas open to the player
/// (AreaList, a tap shows one), the chosen area's name, its rewards and the stars the player won
/// there, and the button that opens the battle ready screen for it.
/// </summary>
public class MissionFortressManager : MonoBehaviour
{
	private const string AREA_ITEM_PATH = "Prefab/Mission/PF_AreaSelectItem";

	/// <summary>
	/// The area the ready button starts; null until UpdateArea shows one.
	/// </summary>
	public ref_area areaInfoInGameReadyButton;

	/// <summary>
	/// How many areas of the card story shown the player has cleared.
	/// </summary>
	public int clearCardStoryCount;

	private UILabel labelAreaName;
	private UILabel labelFortressName;
	private UISprite[] spriteReward = new UISprite[5];
	private UILabel[] labelReward = new UILabel[5];
	private GameObject[] spriteStar = new GameObject[3];
	private GameObject buttonReady;
	private GameObject buttonClose;
	private UIGrid areaGrid;
	private int listedFortressId;

	void Awake()
	{
		Transform info = transform.FindChild("AreaInfo");
		labelAreaName = info.FindChild("labelAreaName").GetComponent<UILabel>();
		labelFortressName = info.FindChild("labelFortressName").GetComponent<UILabel>();

		Transform rewards = info.FindChild("Rewards");
		for (int i = 0; i < spriteReward.Length; i++)
		{
			Transform slot = rewards.FindChild("slot" + (i + 1));
			spriteReward[i] = slot.FindChild("spriteIcon").GetComponent<UISprite>();
			labelReward[i] = slot.FindChild("labelAmount").GetComponent<UILabel>();
		}

		Transform stars = info.FindChild("Stars");
		for (int i = 0; i < spriteStar.Length; i++)
		{
			spriteStar[i] = stars.FindChild("star" + (i + 1)).gameObject;
		}

		areaGrid = transform.FindChild("AreaList").FindChild("Grid").GetComponent<UIGrid>();
		buttonReady = transform.FindChild("buttonReady").gameObject;
		buttonClose = transform.FindChild("buttonClose").gameObject;

		UIEventListener.Get(buttonReady).onClick = ClickReady;
		UIEventListener.Get(buttonClose).onClick = ClickClose;
	}

	/// <summary>
	/// Shows aRefArea and makes it the area the ready button starts.
	/// </summary>
	public void UpdateArea(ref_area aRefArea)
	{
		if (aRefArea == null)
		{
			return;
		}

		areaInfoInGameReadyButton = aRefArea;

		labelAreaName.text = aRefArea.area_name;
		ref_fortress fortress = null;
		if (InitGameManager.Ins.data_ref_fortress_list != null)
		{
			fortress = InitGameManager.Ins.data_ref_fortress_list.FirstOrDefault(r => r.fortress_id == aRefArea.fortress_id);
		}
		labelFortressName.text = fortress != null ? fortress.fortress_name : string.Empty;

		int[] rewardTypes = new int[] { aRefArea.reward1_type, aRefArea.reward2_type, aRefArea.reward3_type, aRefArea.reward4_type, aRefArea.final_reward_type };
		int[] rewardCounts = new int[] { aRefArea.reward1_count, aRefArea.reward2_count, aRefArea.reward3_count, aRefArea.reward4_count, aRefArea.final_reward_count };
		for (int i = 0; i < rewardTypes.Length; i++)
		{
			bool isReward = rewardTypes[i] != 0;
			spriteReward[i].transform.parent.gameObject.SetActive(isReward);
			if (isReward)
			{
				StartCoroutine(RewardDataManager.Ins.ShowRewardIcon(rewardTypes[i], spriteReward[i], labelReward[i], rewardCounts[i]));
			}
		}

		PlayerAreaInfo playerArea = MissionDataManager.Ins.playerAreaInfo.FirstOrDefault(r => r.area_id == aRefArea.area_id);
		spriteStar[0].SetActive(playerArea != null && playerArea.star_victory > 0);
		spriteStar[1].SetActive(playerArea != null && playerArea.star_my_friend > 0);
		spriteStar[2].SetActive(playerArea != null && playerArea.star_all_live > 0);

		buttonReady.GetComponent<BoxCollider>().enabled = true;
		ListFortressAreas(aRefArea.fortress_id);
	}

	/// <summary>
	/// Lists the areas of fortress aFortressId open to the player, once: its main areas, and a side
	/// story whose opening area (area_level) the player has cleared. A tap on one shows it.
	/// </summary>
	private void ListFortressAreas(int aFortressId)
	{
		if (aFortressId == 0 || aFortressId == listedFortressId)
		{
			return;
		}
		listedFortressId = aFortressId;

		foreach (ref_area area in InitGameManager.Ins.data_ref_area_list.Where(r => r.fortress_id == aFortressId && r.quest_id == 0
			&& (r.area_type == (int)State.STORY_TYPE.MAIN || MissionDataManager.Ins.playerAreaInfo.Exists(x => x.area_id == r.area_level))).OrderBy(r => r.area_id))
		{
			GameObject item = Instantiate(Resources.Load(AREA_ITEM_PATH) as GameObject) as GameObject;
			item.name = area.area_id.ToString();
			item.transform.parent = areaGrid.transform;
			item.transform.localScale = Vector3.one;
			item.transform.FindChild("labelAreaName").GetComponent<UILabel>().text = area.area_name;
			ref_area itemArea = area;
			UIEventListener.Get(item).onClick = delegate(GameObject go) { UpdateArea(itemArea); };
		}
		areaGrid.Reposition();
	}

	private void ClickReady(GameObject go)
	{
		if (areaInfoInGameReadyButton == null)
		{
			return;
		}

		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(EffectManager.Ins.ClickButton(go));
		StartCoroutine(MissionDataManager.Ins.CoCreateMissionReady(areaInfoInGameReadyButton));
		go.GetComponent<BoxCollider>().enabled = true;
	}

	private void ClickClose(GameObject go)
	{
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
		Destroy(gameObject);
	}
}
