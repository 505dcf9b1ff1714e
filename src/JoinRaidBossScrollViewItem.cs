/*
 * Fills one row of a raid boss participant list. Awake caches child widgets by fixed hierarchy
 * names, and the Start coroutine polls each frame until raidBossTryCounterInfo is assigned.
 * SetItemData then writes damage, name and try count and attaches a mini card view for the
 * player's card. It also shows either the medal block for ranks 1 to 3 or a plain rank number for
 * any other rank. rank is read only once, inside SetItemData, so the caller should set it no later
 * than the info object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// レイドボス戦に参加したユーザーの情報を表示するスクロールリスト項目
/// </summary>
public class JoinRaidBossScrollViewItem : MonoBehaviour
{
    // メダルイメージ名（ゴールド
    const string GOLD_MEDAL_SPRITE_NAME = "ranking_icon_gold";
    // メダルイメージ名（シルバー
    const string SILVER_MEDAL_SPRITE_NAME = "ranking_icon_silver";
    // メダルイメージ名（ブロンズ
    const string BRONZE_MEDAL_SPRITE_NAME = "ranking_icon_bronze";

    // ユーザーカード枠
    GameObject identificationCard;
    // 与えたダメージラベル
    UILabel totalRaidBossDamageLabel;
    // ユーザー名ラベル
    UILabel userName;
    // 挑戦回数ラベル
    UILabel joinCount;
    // 上位ランカー用ガジェット群親
    Transform tranTopRankShow;
    // 一般ランカー用ガジェット群親
    Transform tranNomalRankerShow;

    /// <summary>
    /// レイドボス挑戦者の情報。
    /// </summary>
    /// <value>The raid boss trye counter info.</value>
    public Model.Data_RaidBossTryCounter raidBossTryCounterInfo { get; set; }

    /// <summary>
    /// 順位。
    /// </summary>
    /// <value>The rank.</value>
    public int rank { get; set; }

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // These child names must match the prefab hierarchy exactly; if any FindChild returns
        // null, the chained access throws a NullReferenceException in Awake.
        identificationCard = this.transform.FindChild("UserMinicard").transform.FindChild("pf_CardMini").gameObject;
        totalRaidBossDamageLabel = this.transform.FindChild("TotalDamage").FindChild("Label").FindChild("DamageCount").GetComponent<UILabel>();
        userName = this.transform.FindChild("UserName").GetComponent<UILabel>();
        joinCount = this.transform.FindChild("UserListJoinCounter").FindChild("InfoLabel").FindChild("CurrentCount").GetComponent<UILabel>();
        tranTopRankShow = this.transform.FindChild("RankShow").FindChild("TopRankerShow");
        tranNomalRankerShow = this.transform.FindChild("RankShow").FindChild("NormalRankerShow");
    }

    /// <summary>
    /// 遅延初期化（他の初期化処理が終わってから行う初期化
    /// </summary>
    /// <returns>The start.</returns>
    IEnumerator Start()
    {
        // The item is expected to be instantiated first and given its data afterwards, so the
        // coroutine yields one frame at a time until the info appears; if it is never set, nothing
        // is filled in.
        while (this.raidBossTryCounterInfo == null)
        {
            yield return null;
        }
        SetItemData();
    }

    #region private method
    // データをアイテムに登録
    void SetItemData()
    {
        // ユーザがつけているカードのIDから、カード情報を取得
        Model.ref_card refCardData = new Model.ref_card();
        // Linear search for the first master card whose card_id equals the player's card id; if
        // none matches, the freshly constructed default ref_card is passed on to the card view.
        foreach (Model.ref_card card in InitGameManager.Ins.data_ref_card_list)
        {
            if (card.card_id == this.raidBossTryCounterInfo.joinPlayerCardId)
            {
                refCardData = card;
                break;
            }
        }

        this.totalRaidBossDamageLabel.text = this.raidBossTryCounterInfo.totalDamage.ToString();
        this.userName.text = this.raidBossTryCounterInfo.joinPlayerNmae;
        this.joinCount.text = this.raidBossTryCounterInfo.tryCounter.ToString();
        // SetItemData runs only once from Start, so exactly one CardMiniInfoCtr is added per row,
        // and it is driven by the looked-up card plus the player's card level.
        identificationCard.AddComponent<CardMiniInfoCtr>().UpdateCardInfoforRefCard(refCardData,
                                                                                    this.raidBossTryCounterInfo.joinPlayerCardLevel);

        // 必要ガジェットをアクティブ化
        tranNomalRankerShow.gameObject.SetActive(false);
        // Both display groups are hidden first so that only the one chosen by the switch ends up
        // visible.
        tranTopRankShow.gameObject.SetActive(false);
        // Example: rank 2 activates the top block with only "2nd" shown and the silver medal
        // sprite, while rank 7 falls to the default branch and shows "7".
        switch (this.rank)
        {
            case 1:
                tranTopRankShow.gameObject.SetActive(true);
                tranTopRankShow.FindChild("1st").gameObject.SetActive(true);
                tranTopRankShow.FindChild("2nd").gameObject.SetActive(false);
                tranTopRankShow.FindChild("3rd").gameObject.SetActive(false);
                tranTopRankShow.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = GOLD_MEDAL_SPRITE_NAME;
                tranTopRankShow.gameObject.SetActive(true);
                break;
            case 2:
                tranTopRankShow.gameObject.SetActive(true);
                tranTopRankShow.FindChild("1st").gameObject.SetActive(false);
                tranTopRankShow.FindChild("2nd").gameObject.SetActive(true);
                tranTopRankShow.FindChild("3rd").gameObject.SetActive(false);
                tranTopRankShow.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = SILVER_MEDAL_SPRITE_NAME;
                tranTopRankShow.gameObject.SetActive(true);
                break;
            case 3:
                tranTopRankShow.gameObject.SetActive(true);
                tranTopRankShow.FindChild("1st").gameObject.SetActive(false);
                tranTopRankShow.FindChild("2nd").gameObject.SetActive(false);
                tranTopRankShow.FindChild("3rd").gameObject.SetActive(true);
                tranTopRankShow.FindChild("MedalSprite").GetComponent<UISprite>().spriteName = BRONZE_MEDAL_SPRITE_NAME;
                tranTopRankShow.gameObject.SetActive(true);
                break;
            default:
                tranNomalRankerShow.gameObject.SetActive(true);
                // The default branch also catches 0 and negative ranks, which are printed as plain
                // numbers.
                tranNomalRankerShow.FindChild("RankLabel").GetComponent<UILabel>().text = this.rank.ToString();
                tranNomalRankerShow.gameObject.SetActive(true);
                break;
        }
    }
    #endregion
}
