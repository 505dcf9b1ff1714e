/*
 * Fills one row of the raid ranking list once its creator assigns raidRankingInfo, waiting in the
 * Start coroutine until then. The row shows a representative card taken from the card reference
 * list, the nickname, the raid point total and the rank: ranks 1 to 3 use the top-ranker panel
 * with a medal, and every other rank writes its number into the normal panel.
 */
using Model;
using UnityEngine;
using System.Collections;

public class RaidRankingScrollViewItem : MonoBehaviour
{
	private const string GOLD_MEDAL_SPRITE_NAME = "ranking_icon_gold";
	private const string SILVER_MEDAL_SPRITE_NAME = "ranking_icon_silver";
	private const string BRONZE_MEDAL_SPRITE_NAME = "ranking_icon_bronze";

	private UILabel rankLabel;
	private UILabel userNicknameLabel;
	private GameObject goDelegateCard;
	private UILabel raidPointLabel;
	private Transform tranTopRankShow;
	private Transform tranNomalRankerShow;

	public DataRaidRanking raidRankingInfo { get; set; }

	void Awake()
	{
		rankLabel = transform.FindChild("UserRankAndNickName").FindChild("Rank").FindChild("Count").GetComponent<UILabel>();
		userNicknameLabel = transform.FindChild("UserRankAndNickName").FindChild("NickName").GetComponent<UILabel>();
		goDelegateCard = transform.FindChild("UserMinicard").FindChild("pf_CardMini").gameObject;
		raidPointLabel = transform.FindChild("TotalRaidPoint").FindChild("PointLabel").GetComponent<UILabel>();
		tranTopRankShow = transform.FindChild("RankShow").FindChild("TopRankerShow");
		tranNomalRankerShow = transform.FindChild("RankShow").FindChild("NormalRankerShow");
	}

	/// <summary>
	/// Polls every frame; raidRankingInfo may be set after instantiation, but later changes are not
	/// redrawn since SetItemData runs once.
	/// </summary>
	IEnumerator Start()
	{
		while(raidRankingInfo == null)
			yield return null;

		SetItemData();
	}

	void SetItemData()
	{
		// Starts from an empty ref_card so an unknown delegatecard id still yields a card view
		// instead of an exception; the first matching id wins.
		var refcard = new ref_card();
		foreach(ref_card temp in InitGameManager.Ins.data_ref_card_list)
		{
			if(temp.card_id == raidRankingInfo.delegatecard)
			{
				refcard = temp;
				break;
			}
		}
		// This label receives playerLevel; the rank number appears in the panels chosen below.
		rankLabel.text = raidRankingInfo.playerLevel.ToString();
		userNicknameLabel.text = raidRankingInfo.nickname;
		// N0 adds group separators and drops decimals, e.g. 1234567 becomes 1,234,567 under an
		// English culture.
		raidPointLabel.text = raidRankingInfo.raidPoint.ToString("N0");
		goDelegateCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refcard,raidRankingInfo.cardLevel);

		switch(raidRankingInfo.rank)
		{
			// The panel is switched off while its ordinal children and medal change and switched
			// on at the end, so it is active after every top-three rank.
			case 1:
				tranTopRankShow.gameObject.SetActive(false);
				tranTopRankShow.FindChild("1st").gameObject.SetActive(true);
				tranTopRankShow.FindChild("2nd").gameObject.SetActive(false);
				tranTopRankShow.FindChild("3rd").gameObject.SetActive(false);
				tranTopRankShow.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = GOLD_MEDAL_SPRITE_NAME;
				tranTopRankShow.gameObject.SetActive(true);
				break;
			case 2:
				tranTopRankShow.gameObject.SetActive(false);
				tranTopRankShow.FindChild("1st").gameObject.SetActive(false);
				tranTopRankShow.FindChild("2nd").gameObject.SetActive(true);
				tranTopRankShow.FindChild("3rd").gameObject.SetActive(false);
				tranTopRankShow.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = SILVER_MEDAL_SPRITE_NAME;
				tranTopRankShow.gameObject.SetActive(true);
				break;
			case 3:
				tranTopRankShow.gameObject.SetActive(false);
				tranTopRankShow.FindChild("1st").gameObject.SetActive(false);
				tranTopRankShow.FindChild("2nd").gameObject.SetActive(false);
				tranTopRankShow.FindChild("3rd").gameObject.SetActive(true);
				tranTopRankShow.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = BRONZE_MEDAL_SPRITE_NAME;
				tranTopRankShow.gameObject.SetActive(true);
				break;
			// Ranks outside 1 to 3, including 0 or negatives, land here with the top panel hidden.
			default:
				tranTopRankShow.gameObject.SetActive(false);
				tranNomalRankerShow.gameObject.SetActive(false);
				tranNomalRankerShow.FindChild("RankLabel").GetComponent<UILabel>().text = raidRankingInfo.rank.ToString();
				tranNomalRankerShow.gameObject.SetActive(true);
				break;
		}
	}
}
