/*
 * Shows one personal raid reward tier: once a caller assigns raidRewardPersonalInfo, the Start
 * coroutine fills the row a single time. Currency, ticket and ring codes map to fixed sprites and
 * texts. Any other id is looked up first in the equipment reference list, then in the card
 * reference list, and shown through the matching prefab child with an added controller. The
 * completion mark compares against the player's current raid point total.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using Model;

public class RaidPersonalRewardItem : MonoBehaviour
{
	private const string GET_ITEM_SPRITE_NAME = "reward_completion";

	private const string LUNA_SPRITE_NAME = "710104";
	private const string LON_SPRITE_NAME = "710105";
	private const string FP_SPRITE_NAME = "710103";
	private const string PREMIUM_TIKET_SPRITE_NAME = "720101";
	private const string RING1_SPRITE_NAME = "733003";
	private const string RING2_SPRITE_NAME = "733009";

	private UILabel rewardLabel;
	private UISprite rewardSprite;
	private GameObject rewardCard;
	private GameObject equipmentIcon;
	private UILabel rewardItemNameLabel;
	private UISprite isGetSprite;

	public Data_RaidRewardPersonal raidRewardPersonalInfo { get; set;}

	/// <summary>
	/// Caches child widgets by fixed hierarchy paths; if a prefab child is renamed or moved,
	/// FindChild returns null and the following GetComponent or gameObject access throws.
	/// </summary>
	void Awake()
	{
		rewardLabel = transform.FindChild("RewardLabel").GetComponent<UILabel>();
		rewardSprite = transform.FindChild("RewardItem").FindChild("Sprite").GetComponent<UISprite>();
		rewardCard = transform.FindChild("RewardItem").FindChild("Card").FindChild("pf_CardMini").gameObject;
		equipmentIcon = transform.FindChild("RewardItem").FindChild("Equipment").FindChild("PF_EquipmentNeoIcon").gameObject;
		rewardItemNameLabel = transform.FindChild("RewardItemName").GetComponent<UILabel>();
		isGetSprite = transform.FindChild("GiveItemCheck").GetComponent<UISprite>();
	}

	/// <summary>
	/// Polls once per frame, so the property may be assigned after instantiation; later changes are
	/// not redrawn because UpdateRewardInfo runs only once.
	/// </summary>
	IEnumerator Start()
	{
		while(raidRewardPersonalInfo == null)
			yield return null;

		UpdateRewardInfo();
	}

	void UpdateRewardInfo()
	{
		rewardLabel.text = "RP " + raidRewardPersonalInfo.rewardRaidPoint.ToString() + "달성";

		// The check is inclusive, so exactly reaching the required points already shows the
		// completion sprite; otherwise the prefab's sprite stays.
		if(UserDataManager.Ins.userData.raidPoint >= raidRewardPersonalInfo.rewardRaidPoint)
			isGetSprite.spriteName = GET_ITEM_SPRITE_NAME;

		switch(raidRewardPersonalInfo.rewardId)
		{
			case State.ITEM_CODE.LUNA:
				rewardSprite.spriteName = LUNA_SPRITE_NAME;
				rewardItemNameLabel.text = "루나 X " + raidRewardPersonalInfo.rewardCount.ToString();
				break;
			case State.ITEM_CODE.LON:
				rewardSprite.spriteName = LON_SPRITE_NAME;
				rewardItemNameLabel.text = "론 X " + raidRewardPersonalInfo.rewardCount.ToString();
				break;
			case State.ITEM_CODE.FP:
				rewardSprite.spriteName = FP_SPRITE_NAME;
				rewardItemNameLabel.text = "FP X " + raidRewardPersonalInfo.rewardCount.ToString();
				break;
			case State.ITEM_CODE.PREMIUM_TICKET:
				rewardSprite.spriteName = PREMIUM_TIKET_SPRITE_NAME;
				rewardItemNameLabel.text = "티켓 X " + raidRewardPersonalInfo.rewardCount.ToString();
				break;
			case State.ITEM_CODE.RING_1:
				rewardSprite.spriteName = RING1_SPRITE_NAME;
				// Ring entries use longer fixed names without a count, shown in a smaller font.
				rewardItemNameLabel.fontSize = 21;
				rewardItemNameLabel.text = "격이 다른 보호의 반지";
				break;
			case State.ITEM_CODE.RING_2:
				rewardSprite.spriteName = RING2_SPRITE_NAME;
				rewardItemNameLabel.fontSize = 21;
				rewardItemNameLabel.text = "격이 다른 집중의 반지";
				break;
			default:
				// Equipment is checked before cards, so an id present in both lists is shown as
				// equipment; Single still throws if the equipment list holds the id twice.
				if(InitGameManager.Ins.data_ref_equipmentNeo_list.Exists(x => x.equipment_id == (int)raidRewardPersonalInfo.rewardId))
				{
					int eqtID = (int)raidRewardPersonalInfo.rewardId;
					rewardSprite.gameObject.SetActive(false);
					equipmentIcon.transform.parent.gameObject.SetActive(true);
					ref_equipmentNeo temp = InitGameManager.Ins.data_ref_equipmentNeo_list.Single(x => x.equipment_id == (int)raidRewardPersonalInfo.rewardId);
					equipmentIcon.AddComponent<EquipmentNeoIconCtr>().Init_RefEquNeoIcon(temp);

					rewardItemNameLabel.text = temp.name + " X " + raidRewardPersonalInfo.rewardCount.ToString();
				}
				else
				{
					rewardSprite.gameObject.SetActive(false);
					rewardCard.transform.parent.gameObject.SetActive(true);
					int cardNumber = (int)raidRewardPersonalInfo.rewardId;
					// Any id that is neither a listed code nor equipment is treated as a card;
					// Single throws InvalidOperationException when no card has that id.
					ref_card temp = InitGameManager.Ins.data_ref_card_list.Single(card => card.card_id == cardNumber);
					rewardCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(temp, 1);

					rewardItemNameLabel.text = temp.name + " X " + raidRewardPersonalInfo.rewardCount.ToString();
				}
				break;
		}
	}
}
