/*
 * Drives the raid lobby main page: it shows the boss image, the player's raid points, rank and
 * next personal reward, a badge counting live discovered bosses, and buttons that switch to other
 * lobby pages. Awake caches children by fixed paths and disables the enter-map and boss-list
 * buttons. ActiveEnterRaidMapButton turns those buttons on and records this in isRaidActive, so
 * OnEnable can restore them each time the page is shown again. Start initialises
 * RaidLobbyDataManager and waits for both its reward and ranking flags before drawing the reward
 * panel. Page switches play a click animation, then activate the target page object and deactivate
 * this one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Model;

public class RaidLobbyMainPageCtr : MonoBehaviour
{
    /// <summary>
    /// Assigned by RaidLobbyManager when it adds this component.
    /// </summary>
    public RaidLobbyManager raidLobbyManager { get; set; }

    UILabel itemNameLabel;
    UILabel nextRewardRp;
    UILabel currentRewardRp;
    UILabel currentRanking;
    UISprite nextRewardSprite;
    UISprite nextRewardRPIcon;

    GameObject rewardCard;
    GameObject rewardEquipment;

    UISprite mainRaidbossImage;
    Transform tranRaidBossListNotice;
    GameObject goEnterRaidMapButton;
    GameObject goRaidBossListButton;
    GameObject goRankingAndRewardButton;
    GameObject infoButton;

    /// <summary>
    /// Remembers that the raid buttons were activated, because they must be re-enabled after this
    /// page is deactivated and shown again.
    /// </summary>
    bool isRaidActive = false;

    void Awake()
    {
        infoButton = transform.FindChild("AnchorTopRight").FindChild("InfoButton").gameObject;

        goEnterRaidMapButton = transform.FindChild("AnchorCentor").FindChild("RaidLobbyMainButton").FindChild("EnterRaidMapButton").gameObject;
        goRaidBossListButton = transform.FindChild("AnchorCentor").FindChild("RaidLobbyMainButton").FindChild("RaidBossListButton").gameObject;
        tranRaidBossListNotice = goRaidBossListButton.transform.FindChild("Notice");
        goRankingAndRewardButton = transform.FindChild("AnchorCentor").FindChild("RaidLobbyMainButton").FindChild("RankingAndRewardButton").gameObject;

        Transform tranPersonalReward = transform.FindChild("AnchorCentor").FindChild("PersonalReward");
        itemNameLabel = tranPersonalReward.FindChild("RaidRewardItem").FindChild("RewardItemNameLabel").FindChild("ItemName").GetComponent<UILabel>();
        nextRewardRp = tranPersonalReward.FindChild("RaidRewardInfo").FindChild("NextRewardRPInfo").FindChild("RP_Info").FindChild("Label").GetComponent<UILabel>();
        nextRewardRPIcon = tranPersonalReward.FindChild("RaidRewardInfo").FindChild("NextRewardRPInfo").FindChild("RP_Info").FindChild("Icon").GetComponent<UISprite>();
        currentRewardRp = tranPersonalReward.FindChild("RaidRewardInfo").FindChild("CurrentRewardRPInfo").FindChild("RP_Info").FindChild("Label").GetComponent<UILabel>();
        currentRanking = tranPersonalReward.FindChild("RaidRewardInfo").FindChild("CurrentRanking").FindChild("Rank_Info").FindChild("Label").GetComponent<UILabel>();
        nextRewardSprite = tranPersonalReward.FindChild("RaidRewardItem").FindChild("RewardSprite").GetComponent<UISprite>();
        rewardCard = tranPersonalReward.FindChild("RaidRewardItem").FindChild("RewardCard").FindChild("pf_CardMini").gameObject;
        rewardEquipment = tranPersonalReward.FindChild("RaidRewardItem").FindChild("RewardEquipment").FindChild("PF_EquipmentNeoIcon").gameObject;

        mainRaidbossImage = transform.FindChild("AnchorBottomLeft").FindChild("RaidBossInfo").FindChild("RaidBossImage").GetComponent<UISprite>();

        UIEventListener.Get(infoButton).onClick = ClickInfoButton;

        UIEventListener.Get(goEnterRaidMapButton).onClick = EnterRaidMapButtonClick;
        UIEventListener.Get(goRaidBossListButton).onClick = RaidBossListButtonClick;
        UIEventListener.Get(goRankingAndRewardButton).onClick = RankingAndRewardButtonClick;

        // The two raid buttons start off both ways: the collider is disabled so clicks are
        // ignored, and the button shows its disabled look.
        tranRaidBossListNotice.gameObject.SetActive(false);
        goEnterRaidMapButton.GetComponent<BoxCollider>().enabled = false;
        goRaidBossListButton.GetComponent<BoxCollider>().enabled = false;
        goEnterRaidMapButton.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
        goRaidBossListButton.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
    }

    IEnumerator Start()
    {
        RaidLobbyDataManager.Ins.InitRaidLobbyDataManager();

        // Both loads must be complete, because UpdateNextReward reads the reward list and the
        // ranking values.
        while (false == RaidLobbyDataManager.Ins.isLoadRewardData || false == RaidLobbyDataManager.Ins.isLoadRankingData)
        {
            yield return null;
        }

        UpdateRaidBossImage();
        UpdateNextReward();
    }

    public void UpdateRaidBossImage()
    {
        // Picks the one asset bundle entry matching both the boss bundle number and the name;
        // SingleOrDefault yields null when none match and throws when more than one does.
        bl_assetbundle assetInfo = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == (int)AssetbundleNames.RAID_BOSS_1).Where(r => r.assetbundle_name == "Card_G").SingleOrDefault();

        mainRaidbossImage.atlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetInfo, "174071_gAtlas");
        mainRaidbossImage.spriteName = "174071_g";
        // MakePixelPerfect sizes the sprite to its native pixels, and the scale of 1.2 then
        // enlarges it by a fifth.
        mainRaidbossImage.MakePixelPerfect();
        mainRaidbossImage.transform.localScale = (Vector3.one * 1.2f);
    }

    public void ActiveEnterRaidMapButton()
    {
        isRaidActive = true;

        goEnterRaidMapButton.GetComponent<BoxCollider>().enabled = true;
        goEnterRaidMapButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        goRaidBossListButton.GetComponent<BoxCollider>().enabled = true;
        goRaidBossListButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
    }

    /// <summary>
    /// Runs on every activation, including when this page comes back after being deactivated to
    /// show another page. The ranking button is always re-enabled here, while the two raid buttons
    /// are re-enabled only after ActiveEnterRaidMapButton has run.
    /// </summary>
    void OnEnable()
    {
        if (true == isRaidActive)
        {
            goEnterRaidMapButton.GetComponent<BoxCollider>().enabled = true;
            goEnterRaidMapButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            goRaidBossListButton.GetComponent<BoxCollider>().enabled = true;
            goRaidBossListButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        }

        goRankingAndRewardButton.GetComponent<BoxCollider>().enabled = true;
        goRankingAndRewardButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;


        // Skips the top bar reset when no manager has registered with RaidLobbyDataManager.
        if(null != RaidLobbyDataManager.Ins.raidLobbyManager)
        {
            RaidLobbyDataManager.Ins.raidLobbyManager.goTopInfo.transform.localScale = Vector3.one;
        }

        // The boss badge is recounted on each activation.
        StartCoroutine(allRaidBossShowNotice());
    }

    IEnumerator allRaidBossShowNotice()
    {
        // Waits until RaidMapDataManager reports that the boss data has been fetched.
        while (false == RaidMapDataManager.Ins.isGetRaidBossData)
        {
            yield return null;
        }

        // Counts bosses that are discovered, were discovered less than 90 minutes ago by local
        // clock, and still have HP, using wake_boss_hp when the boss is awake. For example, an
        // awake boss found 30 minutes ago with wake_boss_hp 0 is not counted, even if bossHp is
        // above 0.
        int raidBossCount = RaidMapDataManager.Ins.allRaidBossDataWithFriend.Where(bossData => 
                                                                                       {
                                                                                           TimeSpan time = DateTime.Now -  bossData.discoveredTime;
                                                                                           return (true == bossData.isDiscovered && time.TotalMinutes < 90 && (bossData.is_wake ? bossData.wake_boss_hp : bossData.bossHp) > 0);
                                                                                       }).Count();

        // The badge shows the count and is hidden when the count is zero.
        if (0 != raidBossCount)
        {
            tranRaidBossListNotice.gameObject.SetActive(true);
            tranRaidBossListNotice.FindChild("Label").GetComponent<UILabel>().text = raidBossCount.ToString();
        }
        else
        {
            tranRaidBossListNotice.gameObject.SetActive(false);
        }
    }

    void UpdateNextReward()
    {
        // N0 formats with group separators and no decimals, for example 12345 as 12,345 in a
        // culture that uses commas.
        currentRewardRp.text = UserDataManager.Ins.userData.raidPoint.ToString("N0");

        // A numeric rank is shown only when more than five players took part; a playerRanking of 0
        // and small participant counts each get their own fixed label instead.
        if (RaidLobbyDataManager.Ins.totalRankingJoinPlayerCnt > 5)
        {
            if (0 != RaidLobbyDataManager.Ins.playerRanking)
            {
                currentRanking.text = RaidLobbyDataManager.Ins.playerRanking.ToString("N0");
            }
            else
            {
                currentRanking.text = "순위권 외";
            }
        }
        else
        {
            currentRanking.text = "집계 불가";
        }


        int currentRP = UserDataManager.Ins.userData.raidPoint;

        // The next reward is the lowest threshold strictly above the current points. For example,
        // with thresholds 100, 500 and 1000 and 500 points, the next reward is 1000.
        List<Data_RaidRewardPersonal> rewardInfoList = RaidLobbyDataManager.Ins.raidRewardPersonalInfo.Where(reward => reward.rewardRaidPoint > currentRP)
                                                                                                      .OrderBy(reward => reward.rewardRaidPoint)
                                                                                                      .ToList();
        
        // When no threshold is left, the panel shows the completion text, hides the sprite and
        // icon, and returns before the count suffix is added.
        if(0 == rewardInfoList.Count)
        {
            nextRewardRp.text = string.Empty;
            itemNameLabel.text = "모든 보상 획득!!";
            itemNameLabel.transform.localPosition = new Vector3(-108, -20f, 0f);

            nextRewardSprite.alpha = 0f;
            nextRewardRPIcon.alpha = 0f;
            
            return;
        }

        Data_RaidRewardPersonal nextReward = rewardInfoList[0];
        // Shown as current points over threshold, for example 300/500.
        nextRewardRp.text = UserDataManager.Ins.userData.raidPoint.ToString("N0") + "/" + nextReward.rewardRaidPoint.ToString("N0");

        // Known item codes get a fixed name and sprite. Any other id is treated as equipment when
        // the equipment reference list has it, and otherwise as a card.
        switch (nextReward.rewardId)
        {
            case State.ITEM_CODE.LON:
                itemNameLabel.text = "론";
                nextRewardSprite.spriteName = "710105";
            break;

            case State.ITEM_CODE.LUNA:
                itemNameLabel.text = "루나";
                nextRewardSprite.spriteName = "710104";
            break;

            case State.ITEM_CODE.FP:
                itemNameLabel.text = "FP";
                nextRewardSprite.spriteName = "710103";
            break;

            case State.ITEM_CODE.PREMIUM_TICKET:
                itemNameLabel.text = "티켓";
                nextRewardSprite.spriteName = "720101";
            break;

            case State.ITEM_CODE.MC:
                itemNameLabel.text = "MC";
                nextRewardSprite.spriteName = "710106";
            break;

            case State.ITEM_CODE.RING_1:
                itemNameLabel.text = "격이 다른 보호의 반지";
                nextRewardSprite.spriteName = "733003";
            break;

            case State.ITEM_CODE.RING_2:
                itemNameLabel.text = "격이 다른 집중의 반지";
                nextRewardSprite.spriteName = "733009";
            break;

            default:
                // The plain sprite is hidden, and the equipment or card slot below is shown in its
                // place.
                nextRewardSprite.gameObject.SetActive(false);

                if(true == InitGameManager.Ins.data_ref_equipmentNeo_list.Exists(x => x.equipment_id == (int)nextReward.rewardId))
                {
                    rewardEquipment.transform.parent.gameObject.SetActive(true);

                    int equipmentNumber = (int)nextReward.rewardId;
                    // Single throws unless exactly one entry matches; the Exists check above
                    // guarantees at least one.
                    ref_equipmentNeo selectedEquipmentNeo = InitGameManager.Ins.data_ref_equipmentNeo_list.Single(x => x.equipment_id == equipmentNumber);

                    itemNameLabel.text = selectedEquipmentNeo.name;

                    // Gives the added icon its own panel with depth 3.
                    UIPanel uiPanel = rewardEquipment.AddComponent<UIPanel>();
                    uiPanel.depth = 3;

                    EquipmentNeoIconCtr equipmentIcon = rewardEquipment.AddComponent<EquipmentNeoIconCtr>();
                    equipmentIcon.Init_RefEquNeoIcon(selectedEquipmentNeo);
                }
                else
                {
                    rewardCard.transform.parent.gameObject.SetActive(true);

                    int cardNumber = (int)nextReward.rewardId;

                    // Single throws if the card id is missing from the reference list or appears
                    // more than once.
                    ref_card selectedCard = InitGameManager.Ins.data_ref_card_list.Single(card => card.card_id == cardNumber);
 
                    itemNameLabel.text = selectedCard.name;

                    UIPanel uiPanel = rewardCard.AddComponent<UIPanel>();
                    uiPanel.depth = 3;

                    CardMiniInfoCtr smallCardCtr = rewardCard.AddComponent<CardMiniInfoCtr>();
                    smallCardCtr.UpdateCardInfoforRefCard(selectedCard, 1);
                }

                break;
        }
        // Added in every case that reaches here, for example producing a name followed by X 1,000.
        itemNameLabel.text += " X " + nextReward.rewardCount.ToString("N0");
    }

    #region ClickFunction

    /// <summary>
    /// Opens a shared help panel under the top panel, set to raid help, and starts a watcher that
    /// re-enables the button's collider once the panel is gone.
    /// </summary>
    void ClickInfoButton(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(ClickEffect(go));

        GameObject goHelpPanel = Instantiate(PrefabManager.Ins.PF_HelpCommon) as GameObject;
        goHelpPanel.transform.parent = SceneManager.Ins.topPanel.transform;
        goHelpPanel.transform.localPosition = Vector3.zero;
        goHelpPanel.transform.localScale = Vector3.one;
        goHelpPanel.AddComponent<HelpCommon>().InitHelp(HelpType.RAID);

        StartCoroutine(ReActiveHelpButton(goHelpPanel, go));

        go.GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator ReActiveHelpButton(GameObject aHelpPanel, GameObject goButton)
    {
        // Unity's overloaded equality makes a destroyed GameObject compare equal to null, so the
        // loop ends once the help panel is destroyed.
        while (null != aHelpPanel)
        {
            yield return null;
        }

        goButton.collider.enabled = true;
    }


    /// <summary>
    /// The click effect is started, but the scene load is requested in the same frame without
    /// waiting for it.
    /// </summary>
    void EnterRaidMapButtonClick(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(ClickEffect(go));

        SceneManager.Ins.LoadScene("RaidMapScene");

        go.GetComponent<BoxCollider>().enabled = true;
    }
  
    /// <summary>
    /// The collider stays off while the coroutine runs; OnEnable turns it back on only when
    /// isRaidActive is set.
    /// </summary>
    void RaidBossListButtonClick(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(CoRaidBossListButtonClick(go));
    }   


    /// <summary>
    /// Waits for the whole click animation, then hides the top bar by scaling it to zero; OnEnable
    /// later restores it to scale one.
    /// </summary>
    IEnumerator CoRaidBossListButtonClick(GameObject go)
    {
        yield return StartCoroutine(ClickEffect(go));

        RaidLobbyDataManager.Ins.raidLobbyManager.goTopInfo.transform.localScale = Vector3.zero;
        raidLobbyManager.goRaidBossList.SetActive(true);
        RaidLobbyDataManager.Ins.raidLobbyManager.goTopInfo.transform.localScale = Vector3.zero;

        // Deactivating this page is the last step, since it stops coroutines running on this
        // object.
        gameObject.SetActive(false);
    }
  
    /// <summary>
    /// The collider stays off until OnEnable re-enables it when this page is shown again.
    /// </summary>
    void RankingAndRewardButtonClick(GameObject go)
    {
        go.GetComponent<BoxCollider>().enabled = false;

        StartCoroutine(CoRankingAndRewardButtonClick(go));
    }
 
    
    IEnumerator CoRankingAndRewardButtonClick(GameObject go)
    {
        yield return StartCoroutine(ClickEffect(go));

        RaidLobbyDataManager.Ins.raidLobbyManager.goTopInfo.transform.localScale = Vector3.zero;
        raidLobbyManager.goRaidRewardAndRanking.SetActive(true);
        RaidLobbyDataManager.Ins.raidLobbyManager.goTopInfo.transform.localScale = Vector3.zero;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the button sound, then squeezes the button to 0.8, overshoots to 1.05 and returns to
    /// 1, with each tween lasting 0.05 s; the waits total 0.1 s before the last tween starts.
    /// </summary>
    IEnumerator ClickEffect(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        TweenScale.Begin(go, 0.05f, new Vector3(0.8f, 0.8f, 1f));
        yield return new WaitForSeconds(0.05f);
        TweenScale.Begin(go, 0.05f, new Vector3(1.05f, 1.05f, 1f));
        yield return new WaitForSeconds(0.05f);
        TweenScale.Begin(go, 0.05f, new Vector3(1f, 1f, 1f));
    }
    #endregion
}
