/*
 * Drives the PVP lobby screen: Awake caches NGUI widgets by hierarchy path and wires their click
 * handlers, then Init_PVPScene fills the info panel, enemy battle list, store list and
 * winning-streak panel from PVPDataManager, and may open the store, a rematch, the record popup or
 * the enemy-attack popup at once from its flags. Init_PVPScene relies on the references Awake
 * caches. Button handlers slide between the main and store screens with paired TweenPosition
 * animations, open popups under SceneManager's top panel, or load other scenes. Two
 * self-restarting coroutines refresh the rematch countdown and the streak-buff timer each second,
 * and the chosen deck number is kept in PlayerPrefs under "PVPDeckSet".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Model;

public class PVPUIManager : MonoBehaviour
{
    /// <summary>
    /// Looked up by name in Awake; Co_Click_EnemyAttack_Button hands it the popup it creates
    /// through enemyAttack_Popup.
    /// </summary>
    LoadPVPScene loadPVPScene;

    public GameObject connectionWait;
    GameObject connectionWait_WaitSpr; //무한으로 돌아가는 스프라이트.
    float waitSpr_rotateZ;

    /// <summary>
    /// Top bars for the main screen and the store screen; Awake adds their controller components at
    /// runtime, and the tween fields below slide them in and out as a pair.
    /// </summary>
    GameObject PF_topInfoPVP;
    GameObject PF_topInfoPVPStore;
    TopInfoPVPCtr topInfoPVPCtr;
    TopInfoPVPStoreCtr topInfoPVPStoreCtr;

    //도움말 버튼
    GameObject help_Button;

    //우측버튼.
    GameObject pvpDeckSetting_Button;
    GameObject enemyAttackRecord_Button;
    GameObject pvpStore_Button;
    GameObject viewReward_Button;
    GameObject viewRanking_Button;
    GameObject tierInfo_Button; //리그 티어 실버... 등의 표시된 버튼을 누른것. clickEvent.
    GameObject recordRoom_Button; //경과 시간 및 티어, 전적 표시부.

    //infoPanel
    //Record_Tab (Icon/경과시간/현재순위/현재점수/티어/전적/다음티어)
    UISprite tierIcon_Spr;
    UILabel tierIcon_Label;
    UILabel nowRanking_dynLabel;
    UILabel nowScore_dynLabel;
    UILabel record_dynLabel;
    UILabel remainScore_dynLabel;

    //DeckSelect_Tab
    GameObject deckSelect1_Button;
    GameObject deckSelect2_Button;
    GameObject deckSelect3_Button;
    /// <summary>
    /// Sized by State.DeckList.count; Awake fills indices 1 through 6 with the pf_CardMini objects,
    /// and the slot loops start at State.DeckList.slot_1.
    /// </summary>
    GameObject[] array_CardSlot = new GameObject[(int)State.DeckList.count];
    GameObject leaderSpr;
    UILabel totalPower;
    //읽기전용 infoPanel.

    //BattleMatch_Panel.
    int victoryNum; //배틀리스트에서 낙승, 승리, 승부, 패배의 횟수.
    
    UILabel remainSeasonTime_Label; //시즌 종료까지 남은 시간.
    UILabel rematchTime_Label;
    GameObject rematch_Button;
    GameObject enemy_List;
    GameObject enemyList_Grid;
    GameObject deckRegister_Label; //덱 미등록시에 표시해줄 레이블.
    GameObject noUser_Label; //유저 미매칭시에 표시해줄 레이블.

    //winningStreakInfo.
    GameObject winningStreak_Icon;
    UILabel winningCount_Label;
    UILabel winningEffect_Label;
    UILabel winningRemainTime_Label;

    //PVPStore_Screen.
    GameObject pvpStore_List;
    GameObject pvpStoreList_Grid;

    /// <summary>
    /// Each screen has a tween; Click_PVPStore_Button and Click_TopinfoPVPStoreBack set opposite
    /// from/to values on all four so the two screens and two top bars swap places.
    /// </summary>
    TweenPosition pf_TopInfoPVPStore_TweenP;
    TweenPosition pf_TopInfoPVP_TweenP;
    TweenPosition mainScreen_TweenP;
    TweenPosition pvpStoreScreen_TweenP;

    GameObject pF_PVPExplaineLeageTier_PopUp;
    public GameObject pF_PVPRanking_Popup;
    public GameObject pF_PVPEnemyAttack_Popup;

    UISprite spriteBG;

    /// <summary>
    /// Every lookup uses a fixed child path, so a renamed or missing node makes FindChild return
    /// null and the following .gameObject or GetComponent call throws here, before any handler is
    /// wired.
    /// </summary>
    void Awake()
    {
        spriteBG = GameObject.Find("AnchorTop").transform.FindChild("spriteBG").GetComponent<UISprite>();
        loadPVPScene = GameObject.Find("PVPScene").GetComponent<LoadPVPScene>();

        //help_Button
        help_Button =  transform.FindChild("buttonCommonHelp").gameObject;
        // UIEventListener.Get returns the NGUI listener on the object, and assigning onClick with
        // = replaces any handler already set instead of adding one.
        UIEventListener.Get(help_Button).onClick = Click_HelpButton;

        //topInfo's backButton = (PF_TopInfoPVP's backButton / PF_TopInfoPVPStore's backButton).
        PF_topInfoPVP = transform.parent.FindChild("AnchorTopLeft").FindChild("PF_TopInfoPVP").gameObject;
        PF_topInfoPVPStore = transform.parent.FindChild("AnchorTopLeft").FindChild("PF_TopInfoPVPStore").gameObject;
        // The top-bar controllers are added here, not placed in the scene, so each Awake call adds
        // a new instance to those objects.
        topInfoPVPCtr = PF_topInfoPVP.AddComponent<TopInfoPVPCtr>();
        topInfoPVPStoreCtr = PF_topInfoPVPStore.AddComponent<TopInfoPVPStoreCtr>();

        // tempTrans is reused as a cursor and is pointed at each sub-panel in turn below.
        Transform tempTrans = transform.FindChild("Main_Screen").FindChild("Button_Set");
        totalPower = transform.FindChild("Main_Screen").FindChild("TotalPower").FindChild("LabelTotalPower").GetComponent<UILabel>();

        pvpDeckSetting_Button = tempTrans.FindChild("PVPDeckSetting_Button").gameObject;
        enemyAttackRecord_Button = tempTrans.FindChild("EnemyAttackRecord_Button").gameObject;
        pvpStore_Button = tempTrans.FindChild("PVPStore_Button").gameObject;
        viewRanking_Button = tempTrans.FindChild("ViewRanking_Button").gameObject;
        tierInfo_Button = tempTrans.FindChild("TierInfo_Button").gameObject;
        recordRoom_Button = tempTrans.FindChild("RecordRoom_Button").gameObject;

        UIEventListener.Get(pvpDeckSetting_Button).onClick = Click_PVPDeckSetting_Button;
        UIEventListener.Get(enemyAttackRecord_Button).onClick = Click_EnemyAttack_Button;
        UIEventListener.Get(pvpStore_Button).onClick = Click_PVPStore_Button;
        UIEventListener.Get(viewRanking_Button).onClick = Click_Ranking_Button;
        UIEventListener.Get(tierInfo_Button).onClick = Click_TierInfo;
        UIEventListener.Get(recordRoom_Button).onClick = Click_RecordRoom_Button;

        tempTrans = transform.FindChild("Main_Screen").FindChild("Info_Panel").FindChild("Record_Tab");
        tierIcon_Spr = tempTrans.FindChild("Tier_Icon").GetComponent<UISprite>();
        tierIcon_Label = tempTrans.FindChild("Tier_Icon").transform.FindChild("Tier_Label").GetComponent<UILabel>(); //남은 점수가 표시되는 라벨.
        nowRanking_dynLabel = tempTrans.FindChild("NowRanking_dynLabel").GetComponent<UILabel>(); //몇 등인지 표시되는 라벨.
        nowScore_dynLabel = tempTrans.FindChild("NowScore_dynLabel").GetComponent<UILabel>(); //몇 점인지 표시되는 라벨.
        record_dynLabel = tempTrans.FindChild("Record_dynLabel").GetComponent<UILabel>(); //전적이 표시되는 라벨.
        remainScore_dynLabel = tempTrans.FindChild("RemainScore_dynLabel").GetComponent<UILabel>(); //승급에 필요한 점수가 표시되는 라벨.

        tempTrans = transform.FindChild("Main_Screen").FindChild("Info_Panel").FindChild("DeckSelect_Tab");
        deckSelect1_Button = tempTrans.FindChild("DeckSelect1_Button").gameObject; //덱선택 버튼.
        deckSelect2_Button = tempTrans.FindChild("DeckSelect2_Button").gameObject; //덱선택 버튼.
        deckSelect3_Button = tempTrans.FindChild("DeckSelect3_Button").gameObject; //덱선택 버튼.
        UIEventListener.Get(deckSelect1_Button).onClick = Click_DeckSelectButton1;
        UIEventListener.Get(deckSelect2_Button).onClick = Click_DeckSelectButton2;
        UIEventListener.Get(deckSelect3_Button).onClick = Click_DeckSelectButton3;

        // The cursor moves one level down into DeckSelect_Tab/PartyMember; Leader_Spr is found
        // under that same node below.
        tempTrans = tempTrans.FindChild("PartyMember");
        array_CardSlot[1] = tempTrans.FindChild("CardSlot_1").FindChild("pf_CardMini").gameObject;
        array_CardSlot[2] = tempTrans.FindChild("CardSlot_2").FindChild("pf_CardMini").gameObject;
        array_CardSlot[3] = tempTrans.FindChild("CardSlot_3").FindChild("pf_CardMini").gameObject;
        array_CardSlot[4] = tempTrans.FindChild("CardSlot_4").FindChild("pf_CardMini").gameObject;
        array_CardSlot[5] = tempTrans.FindChild("CardSlot_5").FindChild("pf_CardMini").gameObject;
        array_CardSlot[6] = tempTrans.FindChild("CardSlot_6").FindChild("pf_CardMini").gameObject;
        // Every filled card slot gets the same handler; Click_ViewDetailMyCard tells the slots
        // apart by the CardMiniInfoCtr on the clicked object.
        for (int i = (int)State.DeckList.slot_1; i < (int)State.DeckList.count; i++)
        {
            UIEventListener.Get(array_CardSlot[i]).onClick = Click_ViewDetailMyCard;
        }
        leaderSpr = tempTrans.FindChild("Leader_Spr").gameObject;

        tempTrans = transform.FindChild("Main_Screen").FindChild("BattleMatch_Panel");
        rematchTime_Label = tempTrans.FindChild("RematchTime_Label").GetComponent<UILabel>();
        remainSeasonTime_Label = tempTrans.FindChild("RemainSeasonTime_Label").GetComponent<UILabel>();
        rematch_Button = tempTrans.FindChild("Rematch_Button").gameObject;
        UIEventListener.Get(rematch_Button).onClick = Click_RematchButton;
        enemy_List = tempTrans.FindChild("Enemy_List").gameObject;
        enemyList_Grid = enemy_List.transform.FindChild("Grid").gameObject;
        deckRegister_Label = tempTrans.FindChild("DeckRegister_Label").gameObject;
        noUser_Label = tempTrans.FindChild("NoUser_Label").gameObject;

        //winningStreakInfo.
        winningStreak_Icon = tempTrans.FindChild("WinningStreakInfo").FindChild("WinningStreak_Icon").gameObject;
        winningCount_Label = tempTrans.FindChild("WinningStreakInfo").FindChild("WinningCount_Label").GetComponent<UILabel>();
        winningEffect_Label = tempTrans.FindChild("WinningStreakInfo").FindChild("WinningEffect_Label").GetComponent<UILabel>();
        winningRemainTime_Label = tempTrans.FindChild("WinningStreakInfo").FindChild("WinningRemainTime_Label").GetComponent<UILabel>();

        tempTrans = transform.FindChild("PVPStore_Screen").FindChild("StoreTab");
        pvpStore_List = tempTrans.FindChild("SellItem_List").gameObject;
        pvpStoreList_Grid = pvpStore_List.transform.FindChild("Grid").gameObject;

        // The top bars sit under the sibling AnchorTopLeft node, not under this object.
        tempTrans = transform.parent.FindChild("AnchorTopLeft");
        pf_TopInfoPVPStore_TweenP = tempTrans.FindChild("PF_TopInfoPVPStore").GetComponent<TweenPosition>();
        pf_TopInfoPVP_TweenP = tempTrans.FindChild("PF_TopInfoPVP").GetComponent<TweenPosition>();
        mainScreen_TweenP = transform.FindChild("Main_Screen").GetComponent<TweenPosition>();
        pvpStoreScreen_TweenP = transform.FindChild("PVPStore_Screen").GetComponent<TweenPosition>();
    }

    void Start()
    {
        // Only the background is loaded here; panel data is filled when Init_PVPScene is called,
        // which must come after Awake because it uses the cached references.
        StartCoroutine(LoadSpriteBG("661046"));
    }

    /// <summary>
    /// Sets the main scene type, builds every panel, then acts on PVPDataManager flags in a fixed
    /// order: open the store, auto-rematch, open the record popup, open the enemy-attack popup.
    /// </summary>
    public void Init_PVPScene()
    {
        CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.PVP_SCENE;

        // Init_MainScreen_BattleMatchPanel must run before the victoryNum check below, because it
        // is what counts the victories.
        Init_MainScreen_InfoPanel();
        Init_MainScreen_BattleMatchPanel();
        Init_PVPStore();
        Init_WinningStreakInfo();

        //즉시 상점 상품목록 열기.(전투중 방에 들어왔을시.)
        if (PVPDataManager.Ins.directGoPVPStore)
        {
            Click_PVPStore_Button(pvpStore_Button);
            // The flag is cleared after one use so later entries into the scene open the main
            // screen.
            PVPDataManager.Ins.directGoPVPStore = false;
        }

        //바로 인카운터 날려라 ㅡㅡ;
        if (victoryNum == PVPDataManager.Ins.pvpEnemyInfo_List.Count
            && PVPDataManager.Ins.pvpCardDeck_List[0].ps_cardUid[0] != 0)
        {
            Click_RematchButton(rematch_Button);
        }

        if (PVPDataManager.Ins.rankingRecordPopupOn == 1)
        {
            Click_RecordRoom_Button(recordRoom_Button);
        }

        if (PVPDataManager.Ins.enter_MainScenePVPEnemyAttackButton)
        {
            Click_EnemyAttack_Button(enemyAttackRecord_Button);
            PVPDataManager.Ins.enter_MainScenePVPEnemyAttackButton = false;
        }
    }

    /// <summary>
    /// Fills the record tab from myPVPInfo (tier icon and name, points to next tier, rank with
    /// percentile, score, win/loss record) and then shows the deck saved in PlayerPrefs.
    /// </summary>
    void Init_MainScreen_InfoPanel()
    {
        int pvpWinCount = PVPDataManager.Ins.myPVPInfo.winCount;
        int pvpLoseCount = PVPDataManager.Ins.myPVPInfo.loseCount;
        int ranking = PVPDataManager.Ins.myPVPInfo.ranking;
        int totalRanking = PVPDataManager.Ins.myPVPInfo.rankTotalUser;

        //티어아이콘, 티어 명칭 결정.
        string tierIconSpr = PVPDataManager.Ins.TierIcon_Select(PVPDataManager.Ins.myPVPInfo.pvp_score, PVPDataManager.Ins.myPVPInfo.ranking);
        
        tierIcon_Spr.spriteName = tierIconSpr;
        tierIcon_Label.text = Change_TierName(tierIconSpr);

        //다음 승급까지 필요한 점수는?
        if (InitGameManager.Ins.data_ref_pvptier
            .Where(r => r.tier == "gold_1").Single().need_score
            <= PVPDataManager.Ins.myPVPInfo.pvp_score)
        {
            remainScore_dynLabel.text = string.Empty;
        }
        else if (InitGameManager.Ins.data_ref_pvptier
                .Where(r => r.tier == "silver_3").Single().need_score
                 <= PVPDataManager.Ins.myPVPInfo.pvp_score)
        {
            remainScore_dynLabel.text = ((InitGameManager.Ins.data_ref_pvptier
                                .Where(r => r.tier == "gold_1").Single().need_score)
                                 - PVPDataManager.Ins.myPVPInfo.pvp_score).ToString() + "점 남음";
        }
        else if (InitGameManager.Ins.data_ref_pvptier
                .Where(r => r.tier == "silver_2").Single().need_score
                 <= PVPDataManager.Ins.myPVPInfo.pvp_score)
        {
            remainScore_dynLabel.text = ((InitGameManager.Ins.data_ref_pvptier
                                .Where(r => r.tier == "silver_3").Single().need_score)
                                 - PVPDataManager.Ins.myPVPInfo.pvp_score).ToString() + "점 남음";
        }
        else if (InitGameManager.Ins.data_ref_pvptier
                .Where(r => r.tier == "silver_1").Single().need_score
                 <= PVPDataManager.Ins.myPVPInfo.pvp_score)
        {
            remainScore_dynLabel.text = ((InitGameManager.Ins.data_ref_pvptier
                                .Where(r => r.tier == "silver_2").Single().need_score)
                                 - PVPDataManager.Ins.myPVPInfo.pvp_score).ToString() + "점 남음";
        }
        else if (InitGameManager.Ins.data_ref_pvptier
                .Where(r => r.tier == "bronze_3").Single().need_score
                 <= PVPDataManager.Ins.myPVPInfo.pvp_score)
        {
            remainScore_dynLabel.text = ((InitGameManager.Ins.data_ref_pvptier
                                .Where(r => r.tier == "silver_1").Single().need_score)
                                 - PVPDataManager.Ins.myPVPInfo.pvp_score).ToString() + "점 남음";
        }
        else if (InitGameManager.Ins.data_ref_pvptier
                .Where(r => r.tier == "bronze_2").Single().need_score
                 <= PVPDataManager.Ins.myPVPInfo.pvp_score)
        {
            remainScore_dynLabel.text = ((InitGameManager.Ins.data_ref_pvptier
                                .Where(r => r.tier == "bronze_3").Single().need_score)
                                 - PVPDataManager.Ins.myPVPInfo.pvp_score).ToString() + "점 남음";
        }
        else if (InitGameManager.Ins.data_ref_pvptier
                .Where(r => r.tier == "bronze_1").Single().need_score
                 <= PVPDataManager.Ins.myPVPInfo.pvp_score)
        {
            remainScore_dynLabel.text = ((InitGameManager.Ins.data_ref_pvptier
                                .Where(r => r.tier == "bronze_2").Single().need_score)
                                 - PVPDataManager.Ins.myPVPInfo.pvp_score).ToString() + "점 남음";
        }
        else if (InitGameManager.Ins.data_ref_pvptier
                .Where(r => r.tier == "introduction_1").Single().need_score
                 <= PVPDataManager.Ins.myPVPInfo.pvp_score)
        {
            remainScore_dynLabel.text = ((InitGameManager.Ins.data_ref_pvptier
                                .Where(r => r.tier == "bronze_1").Single().need_score)
                                 - PVPDataManager.Ins.myPVPInfo.pvp_score).ToString() + "점 남음";
        }
        else
        {
            remainScore_dynLabel.text = ((InitGameManager.Ins.data_ref_pvptier
                                .Where(r => r.tier == "introduction_1").Single().need_score)
                                 - PVPDataManager.Ins.myPVPInfo.pvp_score).ToString() + "점 남음";
        }

        //처음에 불러와서 갱신되지 않지만.. 다른화면에 갔다와도 갱신되지 않는다.
        nowRanking_dynLabel.text = ranking.ToString() + " [48FF00]" + "(" + ((((float)ranking) / ((float)totalRanking)) * 100).ToString("N1") + "%)";
        
        nowScore_dynLabel.text = PVPDataManager.Ins.myPVPInfo.pvp_score.ToString("N0");

        // A ranking of 0 means the player is unranked, so a notice replaces the rank and the score
        // and record labels are cleared.
        if (PVPDataManager.Ins.myPVPInfo.ranking == 0)
        {
            nowRanking_dynLabel.text = "랭크에 등록되지 않았습니다.";
            nowScore_dynLabel.text = string.Empty;
            record_dynLabel.text = string.Empty;
        }
        else
        {
            nowRanking_dynLabel.text = ranking.ToString() + " [48FF00]" + "(" + ((((float)ranking) / ((float)totalRanking)) * 100).ToString("N1") + "%)";
            nowScore_dynLabel.text = PVPDataManager.Ins.myPVPInfo.pvp_score.ToString("N0") + "점";
            // With no games the record shows a notice; with no wins the rate is written as 0.0%
            // directly. Otherwise it is wins / (wins + losses) * 100, e.g. 3 wins 1 loss gives "3승
            // 1패 (75.0%)".
            if (pvpWinCount == 0 && pvpLoseCount == 0)
            {
                record_dynLabel.text = "유효한 전적이 없습니다.";
            }
            else if (pvpWinCount == 0)
            {
                record_dynLabel.text = pvpWinCount.ToString() + "승 " + pvpLoseCount.ToString() + "패 [48FF00]" + "(0.0%)";
            }
            else
            {
                record_dynLabel.text = pvpWinCount.ToString() + "승 " + pvpLoseCount.ToString() + "패 [48FF00]" + "(" + ((((float)pvpWinCount) / ((float)(pvpWinCount + pvpLoseCount))) * 100).ToString("N1") + "%)";
            }
        }
        

        //PrefsSetting 사용하여 해당덱 번호의 위치를 갱신해준다.
        Update_PVPDeckInfo(PlayerPrefs.GetInt("PVPDeckSet", (int)(State.DeckList.deck_1)));
    }

    /// <summary>
    /// Builds the enemy battle list from pvpEnemyInfo_List, or, if the first PVP deck has no first
    /// card, shows the unregistered-deck state with the rematch button disabled and greyed.
    /// </summary>
    void Init_MainScreen_BattleMatchPanel()
    {

        // A card uid of 0 in the first slot of the first deck is treated as no registered deck.
        if (PVPDataManager.Ins.pvpCardDeck_List[0].ps_cardUid[0] == 0)
        {
            rematchTime_Label.text = "덱 미등록";
            noUser_Label.SetActive(false);
            rematch_Button.collider.enabled = false;
            rematch_Button.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);
        }
        else
        {
            deckRegister_Label.SetActive(false);

            // noUser_Label stays visible only when the enemy list is empty.
            if (PVPDataManager.Ins.pvpEnemyInfo_List.Count() != 0)
            {
                noUser_Label.SetActive(false);
            }

            // Starts the per-second countdown that enables or disables the rematch button.
            StartCoroutine(RematchTime_Calculate());

            for (int i = 0; i < PVPDataManager.Ins.pvpEnemyInfo_List.Count; i++)
            {
                GameObject newCell = Instantiate(PrefabManager.Ins.PF_PVPBattleList_Cell) as GameObject;
                // Each enemy's deck_1 is matched by player_uid; Single throws if that enemy has no
                // deck_1 row or more than one. The leader card lookup uses SingleOrDefault, so a
                // missing card gives the default value.
                pl_carddeck thisEnemy_CardDeck = PVPDataManager.Ins.pvpEnemyCardDeck_List
                                                .Where(r => r.player_uid == PVPDataManager.Ins.pvpEnemyInfo_List[i].player_uid)
                                                .Where(r => r.deck_no == (int)State.DeckList.deck_1).Single();

                player_card thisLeaderCard = PVPDataManager.Ins.pvpEnemyCard_List.Where(r => r.card_uid == thisEnemy_CardDeck.ps_cardUid[(int)State.DeckList.leader]).SingleOrDefault();

                newCell.AddComponent<PVPBattleList_CellCtr>().Init_Data(PVPDataManager.Ins.pvpEnemyInfo_List[i], thisLeaderCard, thisEnemy_CardDeck);
                // The cell gets this class's AllButtonsCollider_Off so it can lock the whole
                // screen's input.
                newCell.GetComponent<PVPBattleList_CellCtr>().allButtonsCollider_Off_Delegate = AllButtonsCollider_Off;

                // Setting transform.parent keeps the world transform, so local position and scale
                // are reset afterwards so the cell lays out in the grid.
                newCell.transform.parent = enemyList_Grid.transform;
                newCell.transform.localPosition = Vector3.zero;
                newCell.transform.localScale = Vector3.one;

                //승리로 나온 놈이 있으면, 배틀리스트에서 승리로 나온 만큼 카운트. 빈 셀이면 패스.
                if (PVPDataManager.Ins.pvpEnemyInfo_List[i].victory == 1)
                {
                    victoryNum++;
                }
            }
            // Once all cells are parented, the grid repositions them and the scroll view returns
            // to its start.
            enemyList_Grid.GetComponent<UIGrid>().repositionNow = true;
            enemy_List.GetComponent<UIScrollView>().ResetPosition();
        }

        // Only month and day come from seasonEnd_Time; the time of day is the fixed text 22:00.
        remainSeasonTime_Label.text = "시즌 종료 : " + PVPDataManager.Ins.seasonEnd_Time.Month + "월 " + PVPDataManager.Ins.seasonEnd_Time.Day + "일 22:00";
    }

    /// <summary>
    /// Creates one store cell per item in pvpStoreSellList, pairing each with the player's purchase
    /// record for the same item_id.
    /// </summary>
    void Init_PVPStore()
    {
        for (int i = 0; i < PVPDataManager.Ins.pvpStoreSellList.Count(); i++)
        {
            GameObject newCell = Instantiate(PrefabManager.Ins.PF_PVPStoreItem_Cell) as GameObject;

            newCell.transform.parent = pvpStoreList_Grid.transform;
            newCell.transform.localPosition = Vector3.zero;
            newCell.transform.localScale = Vector3.one;

            // SingleOrDefault gives the default value when the item was never bought and throws if
            // the same item_id appears twice in myBuyInfo.
            pvpStoreBuyInfo _pvpStoreBuyInfo = PVPDataManager.Ins.myBuyInfo.Where(r => r.item_id == PVPDataManager.Ins.pvpStoreSellList[i].item_id).SingleOrDefault();
            newCell.AddComponent<PVPStoreItem_CellCtr>().Init_Data(PVPDataManager.Ins.pvpStoreSellList[i], _pvpStoreBuyInfo);
            // The cell receives the store top bar object, not its tween.
            newCell.GetComponent<PVPStoreItem_CellCtr>().topInfoPVPStore = pf_TopInfoPVPStore_TweenP.gameObject;
        }
        pvpStoreList_Grid.GetComponent<UIGrid>().repositionNow = true;
        pvpStore_List.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Picks the buff description from the streak count: 10+, 8–9, 6–7, 4–5, 2–3, and below 2 hides
    /// the icon and clears the text. A negative count matches no branch, so the "N연승 중" text and
    /// the icon stay as they are.
    /// </summary>
    void Init_WinningStreakInfo()
    {
        winningCount_Label.text = PVPDataManager.Ins.winningStreak + "연승 중";

        if (PVPDataManager.Ins.winningStreak >= 10)
        {
            winningEffect_Label.text = "공격력 [10FF10]20% [FFFFFF]추가, 체력 [10FF10]10% [FFFFFF]추가";
        }
        else if (PVPDataManager.Ins.winningStreak >= 8 && PVPDataManager.Ins.winningStreak < 10)
        {
            winningEffect_Label.text = "공격력 [10FF10]10% [FFFFFF]추가, 체력 [10FF10]10% [FFFFFF]추가";
        }
        else if (PVPDataManager.Ins.winningStreak >= 6 && PVPDataManager.Ins.winningStreak < 8)
        {
            winningEffect_Label.text = "공격력 [10FF10]10% [FFFFFF]추가, 체력 [10FF10]5% [FFFFFF]추가";
        }
        else if (PVPDataManager.Ins.winningStreak >= 4 && PVPDataManager.Ins.winningStreak < 6)
        {
            winningEffect_Label.text = "공격력 [10FF10]5% [FFFFFF]추가, 체력 [10FF10]5% [FFFFFF]추가";
        }
        else if (PVPDataManager.Ins.winningStreak >= 2 && PVPDataManager.Ins.winningStreak < 4)
        {
            winningEffect_Label.text = "공격력 [10FF10]5% [FFFFFF]추가";
        }
        else if (PVPDataManager.Ins.winningStreak >= 0 && PVPDataManager.Ins.winningStreak < 2)
        {
            winningStreak_Icon.SetActive(false);
            winningCount_Label.text = string.Empty;
            winningEffect_Label.text = string.Empty;
        }
        // The timer coroutine starts whatever the streak is; it clears its own label when the
        // streak is below 2.
        StartCoroutine(Update_PVPWinningBuffTime_Label());
    }

    /// <summary>
    /// Shows the time left on a one-hour buff counted from buff_StartTime, then waits a second and
    /// starts a new instance of itself; it stops only when the time runs out or the component's
    /// coroutines stop.
    /// </summary>
    IEnumerator Update_PVPWinningBuffTime_Label()
    {
        // E.g. started 25 min 7 s ago: 3600 s − 1507 s leaves 34 min 53 s.
        TimeSpan remain_Time = TimeSpan.FromSeconds(3600) - (DateTime.Now - PVPDataManager.Ins.buff_StartTime);

        // When the hour is over, every streak widget is cleared and no new tick is scheduled.
        if (remain_Time.TotalSeconds <= 0)
        {
            winningStreak_Icon.SetActive(false);
            winningCount_Label.text = string.Empty;
            winningEffect_Label.text = string.Empty;
            winningRemainTime_Label.text = string.Empty;
            yield break;
        }

        // Minutes and seconds are zero-padded by hand to two digits, e.g. 3 min 5 s becomes "03 :
        // 05". Only the Minutes and Seconds components are printed, not Hours.
        string zeroAdd_Minutes = string.Empty;
        string zeroAdd_Seconds = string.Empty;
        if (remain_Time.Seconds < 10)
        {
            zeroAdd_Seconds = "0";
        }
        else
        {
            zeroAdd_Seconds = string.Empty;
        }

        if (remain_Time.Minutes < 10)
        {
            zeroAdd_Minutes = "0";
        }
        else {
            zeroAdd_Minutes = string.Empty;
        }
        if (PVPDataManager.Ins.winningStreak < 2)
        {
            winningRemainTime_Label.text = string.Empty;
        }
        else
        {
            winningRemainTime_Label.text = "지속 시간" + "\n" + "[10FF10]" + zeroAdd_Minutes + remain_Time.Minutes.ToString() + " : " + zeroAdd_Seconds + remain_Time.Seconds.ToString();
        }

        yield return new WaitForSeconds(1f);

        // Each tick starts a fresh coroutine instead of looping, so the current one ends right
        // after this call.
        StartCoroutine(Update_PVPWinningBuffTime_Label());
    }

    /// <summary>
    /// Leaves PVP: clears the PVP-deck flag so later deck screens work on normal decks, then loads
    /// MainScene.
    /// </summary>
    public void Click_TopinfoPVPBack(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        CardDeckDataManager.Ins.isPVPDeck = (int)State.isPVP.FALSE;
        SceneManager.Ins.LoadScene("MainScene");
    }

    /// <summary>
    /// Runs the reverse of Click_PVPStore_Button's slides: the main screen rises from −650 back to
    /// −30, the store drops to −650, and the two top bars swap at 0 and 200.
    /// </summary>
    public void Click_TopinfoPVPStoreBack(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));

        mainScreen_TweenP.from = new Vector3(0f, -650f, 0f);
        mainScreen_TweenP.to = new Vector3(0, -30f, 0);
        // ResetToBeginning puts the tween back to its from value, and enabling it plays it toward
        // to.
        mainScreen_TweenP.ResetToBeginning();
        mainScreen_TweenP.enabled = true;

        pvpStoreScreen_TweenP.from = new Vector3(0f, -30f, 0f);
        pvpStoreScreen_TweenP.to = new Vector3(0, -650f, 0);
        pvpStoreScreen_TweenP.ResetToBeginning();
        pvpStoreScreen_TweenP.enabled = true;

        pf_TopInfoPVP_TweenP.from = new Vector3(0f, 200f, 0f);
        pf_TopInfoPVP_TweenP.to = new Vector3(0, 0f, 0);
        pf_TopInfoPVP_TweenP.ResetToBeginning();
        pf_TopInfoPVP_TweenP.enabled = true;

        pf_TopInfoPVPStore_TweenP.from = new Vector3(0f, 0f, 0f);
        pf_TopInfoPVPStore_TweenP.to = new Vector3(0, 200f, 0);
        pf_TopInfoPVPStore_TweenP.ResetToBeginning();
        pf_TopInfoPVPStore_TweenP.enabled = true;
    }

    /// <summary>
    /// Opens the tier explanation popup on the top panel; a new instance is made on every click and
    /// the field keeps only the latest one.
    /// </summary>
    void Click_TierInfo(GameObject go)
    {
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        pF_PVPExplaineLeageTier_PopUp = Instantiate(PrefabManager.Ins.PF_PVPExplaineLeageTier_Popup) as GameObject;
        pF_PVPExplaineLeageTier_PopUp.AddComponent<PVPExplainLeageTier_PopupCtr>();
        // Reparenting keeps the world transform, so the local position and scale are reset
        // afterwards to center the popup at unit scale.
        pF_PVPExplaineLeageTier_PopUp.transform.parent = SceneManager.Ins.topPanel.transform;
        pF_PVPExplaineLeageTier_PopUp.transform.localPosition = Vector3.zero;
        pF_PVPExplaineLeageTier_PopUp.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Opens the card inventory to edit PVP decks: sets isPVPDeck to TRUE and gives
    /// CardDeckDataManager PVPDataManager's PVP deck list before the scene loads.
    /// </summary>
    void Click_PVPDeckSetting_Button(GameObject go)
    {
        ((BoxCollider)go.GetComponent<BoxCollider>()).enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        CardDeckDataManager.Ins.isPVPDeck = (int)State.isPVP.TRUE;
        CardDeckDataManager.Ins.mainSceneType = State.MAIN_SCENE_TYPE.PVP_SCENE;
        CardDeckDataManager.Ins.cardDeckInfoList = PVPDataManager.Ins.pvpCardDeck_List;

        Debug.Log("pvp덱 주입.");

        SceneManager.Ins.LoadScene("CardInvenScene");

        ((BoxCollider)go.GetComponent<BoxCollider>()).enabled = true;
    }

    /// <summary>
    /// Shows the wait sprite at once; the coroutine loads data, builds the popup and hides the wait
    /// sprite.
    /// </summary>
    void Click_EnemyAttack_Button(GameObject go)
    {
        SceneManager.Ins.WaitSpr_On_Off(true);

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        StartCoroutine(Co_Click_EnemyAttack_Button(go));
    }
    /// <summary>
    /// Waits one frame, loads the enemy-attack list, logs how long the load took, then builds the
    /// popup.
    /// </summary>
    IEnumerator Co_Click_EnemyAttack_Button(GameObject go)
    {
        yield return null;
        DateTime startTime = DateTime.Now;

        yield return StartCoroutine(PVPDataManager.Ins.Load_EnenmyAttack_List());

        Debug.Log(DateTime.Now - startTime);
        startTime = DateTime.Now;


        pF_PVPEnemyAttack_Popup = Instantiate(PrefabManager.Ins.PF_PVPEnemyAttack_Popup) as GameObject;
        pF_PVPEnemyAttack_Popup.AddComponent<PVPEnemyAttack_PopupCtr>();
        pF_PVPEnemyAttack_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
        pF_PVPEnemyAttack_Popup.transform.localPosition = Vector3.zero;
        pF_PVPEnemyAttack_Popup.transform.localScale = Vector3.one;
        // The popup is named and stored on loadPVPScene.enemyAttack_Popup so other code can reach
        // it.
        pF_PVPEnemyAttack_Popup.transform.name = "PF_PVPEnemyAttack_Popup";
        loadPVPScene.enemyAttack_Popup = pF_PVPEnemyAttack_Popup;


        pF_PVPEnemyAttack_Popup.transform.localPosition = Vector3.zero;
        // Cell positions are reset only after the popup has been parented and placed.
        pF_PVPEnemyAttack_Popup.GetComponent<PVPEnemyAttack_PopupCtr>().Reset_CellPosition();
        SceneManager.Ins.WaitSpr_On_Off(false);
    }

    /// <summary>
    /// Slides the main screen down to −650 and the store up to −30, and swaps the top bars: the PVP
    /// bar goes to 200 and the store bar comes to 0.
    /// </summary>
    void Click_PVPStore_Button(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));

        mainScreen_TweenP.from = new Vector3(0f, -30f, 0f);
        mainScreen_TweenP.to = new Vector3(0, -650f, 0);
        mainScreen_TweenP.ResetToBeginning();
        mainScreen_TweenP.enabled = true;

        pvpStoreScreen_TweenP.from = new Vector3(0f, -650f, 0f);
        pvpStoreScreen_TweenP.to = new Vector3(0, -30f, 0);
        pvpStoreScreen_TweenP.ResetToBeginning();
        pvpStoreScreen_TweenP.enabled = true;

        pf_TopInfoPVP_TweenP.from = new Vector3(0f, 0f, 0f);
        pf_TopInfoPVP_TweenP.to = new Vector3(0, 200f, 0);
        pf_TopInfoPVP_TweenP.ResetToBeginning();
        pf_TopInfoPVP_TweenP.enabled = true;

        pf_TopInfoPVPStore_TweenP.from = new Vector3(0f, 200f, 0f);
        pf_TopInfoPVPStore_TweenP.to = new Vector3(0, 0f, 0);
        pf_TopInfoPVPStore_TweenP.ResetToBeginning();
        pf_TopInfoPVPStore_TweenP.enabled = true;
    }

    /// <summary>
    /// Locks the button and shows the wait sprite; the coroutine checks that PVP is open before it
    /// loads ranking data.
    /// </summary>
    void Click_Ranking_Button(GameObject go)
    {
        go.collider.enabled = false;
        SceneManager.Ins.WaitSpr_On_Off(true);

        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(Co_Click_Ranking_Button(go));
    }
    IEnumerator Co_Click_Ranking_Button(GameObject go)
    {
        // Check_PVPOpen refreshes pvpOpen and the server season number before they are read.
        yield return StartCoroutine(PVPDataManager.Ins.Check_PVPOpen(true));
        // If the season changed or PVP is not open, one message is shown in this order of
        // priority: season change, then pvpOpen 0, then −1, and the player is sent to MainScene.
        // On this path the button collider is not turned back on, since the scene is left.
        if (PVPDataManager.Ins.pvpOpen != 1 || PVPDataManager.Ins.pvpClientSeasonNum != PVPDataManager.Ins.pvpServerSeasonNum)
        {
            if (PVPDataManager.Ins.pvpClientSeasonNum != PVPDataManager.Ins.pvpServerSeasonNum)
            {
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SEASEON_CHANGE, null);
            }
            else if (PVPDataManager.Ins.pvpOpen == 0)
            {
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SCENE_CLOSE, null);
            }
            else if (PVPDataManager.Ins.pvpOpen == -1)
            {
                PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SCENE_CLOSE_FOR_CHECK, null);
            }
            
            SceneManager.Ins.CompleteToLoadScene();
            SceneManager.Ins.LoadScene("MainScene");
            yield break;
        }
            

        // Ranking and reward lists are both loaded before the popup is built, since
        // Init_PVPRanking_Popup runs as soon as the component is added.
        yield return StartCoroutine(PVPDataManager.Ins.Load_Ranking_List(1, 1, 0));
        yield return StartCoroutine(PVPDataManager.Ins.Load_Reward_List());

        pF_PVPRanking_Popup = Instantiate(PrefabManager.Ins.PF_PVPRanking_Popup) as GameObject;
        pF_PVPRanking_Popup.AddComponent<PVPRanking_PopupCtr>().Init_PVPRanking_Popup();
        pF_PVPRanking_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
        pF_PVPRanking_Popup.transform.localPosition = Vector3.zero;
        pF_PVPRanking_Popup.transform.localScale = Vector3.one;

        go.collider.enabled = true;
    }

    /// <summary>
    /// The three deck tabs differ only in deck number; each saves its choice under "PVPDeckSet",
    /// which Init_MainScreen_InfoPanel reads back, and redraws the deck view.
    /// </summary>
    void Click_DeckSelectButton1(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        PlayerPrefs.SetInt("PVPDeckSet", (int)State.DeckList.deck_1);
        Update_PVPDeckInfo((int)State.DeckList.deck_1);
    }
    void Click_DeckSelectButton2(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        PlayerPrefs.SetInt("PVPDeckSet", (int)State.DeckList.deck_2);
        Update_PVPDeckInfo((int)State.DeckList.deck_2);
    }
    void Click_DeckSelectButton3(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_BUTTON));
        PlayerPrefs.SetInt("PVPDeckSet", (int)State.DeckList.deck_3);
        Update_PVPDeckInfo((int)State.DeckList.deck_3);
    }

    void Click_RematchButton(GameObject go)
    {
        StartCoroutine(Co_Click_RematchButton(go));
    }

    /// <summary>
    /// Fetches a new enemy list, destroys the existing cells, and rebuilds the battle panel with
    /// Init_MainScreen_BattleMatchPanel, which also starts another countdown coroutine.
    /// </summary>
    IEnumerator Co_Click_RematchButton(GameObject go)
    {
        ((BoxCollider)go.GetComponent<BoxCollider>()).enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        SceneManager.Ins.WaitSpr_On_Off(true);

        //상대방 불러오기.
        yield return StartCoroutine(PVPDataManager.Ins.Load_EnemyUserInfo_List(1));

        // Only children that carry PVPBattleList_CellCtr are destroyed, so the grid itself stays.
        PVPBattleList_CellCtr[] cellTrans = enemyList_Grid.GetComponentsInChildren<PVPBattleList_CellCtr>();
        for (int i = 0; i < cellTrans.Count(); i++)
        {
            Destroy(cellTrans[i].gameObject);
        }

        Init_MainScreen_BattleMatchPanel();

        SceneManager.Ins.WaitSpr_On_Off(false);

        PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_REMATCHING_COMPLETE, null);

        ((BoxCollider)go.GetComponent<BoxCollider>()).enabled = true;
    }

    /// <summary>
    /// Shows details of the card in the clicked slot, read from its CardMiniInfoCtr; the collider
    /// is turned off and back on around the call.
    /// </summary>
    void Click_ViewDetailMyCard(GameObject go)
    {
        //중복호출 예외처리.
        go.collider.enabled = false;

        StartCoroutine(EffectManager.Ins.ClickButton(go));

        CardDetailViewManager.Ins.ShowCardDetail(go.GetComponent<CardMiniInfoCtr>()._cardInfo);

        go.collider.enabled = true;
    }

    /// <summary>
    /// Opens the shared help popup set to HelpType.PVP.
    /// </summary>
    void Click_HelpButton(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        GameObject helpPopup = Instantiate(PrefabManager.Ins.PF_HelpCommon) as GameObject;
        helpPopup.transform.parent = SceneManager.Ins.topPanel.transform;
        helpPopup.transform.localPosition = Vector3.zero;
        helpPopup.transform.localScale = Vector3.one;
        helpPopup.AddComponent<HelpCommon>().InitHelp(HelpType.PVP);

        go.collider.enabled = true;
    }

    /// <summary>
    /// Opens the ranking record popup; Init_PVPScene also calls this when rankingRecordPopupOn is
    /// 1.
    /// </summary>
    void Click_RecordRoom_Button(GameObject go)
    {
        go.collider.enabled = false;
        StartCoroutine(EffectManager.Ins.ClickButton(go));

        GameObject pF_PVPRankingRecord_Popup = Instantiate(PrefabManager.Ins.PF_PVPRankingRecord_Popup) as GameObject;
        pF_PVPRankingRecord_Popup.transform.parent = SceneManager.Ins.topPanel.transform;
        pF_PVPRankingRecord_Popup.transform.localScale = Vector3.one;
        pF_PVPRankingRecord_Popup.transform.localPosition = Vector3.zero;
        pF_PVPRankingRecord_Popup.AddComponent<PVPRankingRecord_PopupCtr>();

        go.collider.enabled = true;
    }

    /// <summary>
    /// Marks deck_no as the active PVP deck and the others inactive, stores it in
    /// selectedPVPCardDeckNo, fills the card slots from the player's own card list, moves the
    /// leader marker, and shows the active deck's power. If no deck has that number, cardDeckInfo
    /// stays a new pl_carddeck.
    /// </summary>
    public void Update_PVPDeckInfo(int deck_no)
    {
        pl_carddeck cardDeckInfo = new pl_carddeck();
        for (int i = 0; i < PVPDataManager.Ins.pvpCardDeck_List.Count(); i++)
        {
            pl_carddeck thisCardDeck = PVPDataManager.Ins.pvpCardDeck_List[i];

            if (thisCardDeck.deck_no == deck_no)
            {
                thisCardDeck.active_deck = 1;
                cardDeckInfo = thisCardDeck;
                PVPDataManager.Ins.selectedPVPCardDeckNo = thisCardDeck.deck_no;
            }

            else
            {
                thisCardDeck.active_deck = 0;
            }
        }

        for (int i = (int)State.DeckList.slot_1; i < array_CardSlot.Length; i++)
        {
            // Card uids are looked up in CardDataManager.cardInfoList; no match gives the default
            // value, which is passed on to UpdateCardInfo.
            player_card cardInfo = CardDataManager.Ins.cardInfoList
                                                    .Where(r => r.card_uid == cardDeckInfo.ps_cardUid[i])
                                                    .SingleOrDefault();

            array_CardSlot[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfo(cardInfo);

            // The leader marker is reparented to the slot whose uid equals the leader uid, and the
            // last matching slot wins.
            if (cardDeckInfo.ps_cardUid[(int)State.DeckList.leader] == cardDeckInfo.ps_cardUid[i])
            {
                leaderSpr.transform.parent = array_CardSlot[i].transform;
                leaderSpr.transform.localPosition = Vector3.zero;
            }
            // With no leader (uid 0) the marker is pushed off-screen at local y −500 instead of
            // being hidden.
            if (cardDeckInfo.ps_cardUid[(int)State.DeckList.leader] == 0)
            {
                leaderSpr.transform.localPosition = new Vector3(0, -500, 0); //화면 밖에 감춰둠.
            }
        }

        // Single needs exactly one deck with active_deck == 1, which the loop above sets up only
        // when deck_no matched; N0 adds thousands separators.
        totalPower.text = PVPDataManager.Ins.pvpCardDeck_List.Where(r => r.active_deck == 1).Single().deck_rank.ToString("N0");

        UpdateButtonSpr(deck_no);
    }

    /// <summary>
    /// Gives the selected tab the "book_tab_2_on" sprite and the others "book_tab_2_b"; a deck
    /// number outside the three leaves all sprites unchanged.
    /// </summary>
    void UpdateButtonSpr(int deckNo)
    {
        UISprite deck_1 = deckSelect1_Button.GetComponent<UISprite>();
        UISprite deck_2 = deckSelect2_Button.GetComponent<UISprite>();
        UISprite deck_3 = deckSelect3_Button.GetComponent<UISprite>();

        switch (deckNo)
        {
            case (int)State.DeckList.deck_1:
                deck_1.spriteName = "book_tab_2_on";
                deck_2.spriteName = "book_tab_2_b";
                deck_3.spriteName = "book_tab_2_b";
                break;
            case (int)State.DeckList.deck_2:
                deck_1.spriteName = "book_tab_2_b";
                deck_2.spriteName = "book_tab_2_on";
                deck_3.spriteName = "book_tab_2_b";
                break;
            case (int)State.DeckList.deck_3:
                deck_1.spriteName = "book_tab_2_b";
                deck_2.spriteName = "book_tab_2_b";
                deck_3.spriteName = "book_tab_2_on";
                break;
        }
    }

    /// <summary>
    /// Asks PVPDataManager to compute remainTime, then either unlocks the rematch button and stops,
    /// or locks it, shows the countdown and starts itself again a second later.
    /// </summary>
    IEnumerator RematchTime_Calculate()
    {
        PVPDataManager.Ins.RematchTime_Calculate();

        // The unlock test is on the Seconds component of remainTime being negative.
        if (PVPDataManager.Ins.remainTime.Seconds < 0)
        {
            // Full white restores the sprite; the waiting state uses a 0.6 grey tint.
            rematch_Button.collider.enabled = true;
            rematch_Button.GetComponent<UISprite>().color = new Color(1f,1f,1f);
            rematchTime_Label.text = "갱신 가능";
            yield break;
        }
        else
        {
            rematch_Button.collider.enabled = false;
            rematch_Button.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f);

            // Only seconds are zero-padded, e.g. 4 min 7 s shows "4 : 07".
            if (PVPDataManager.Ins.remainTime.Seconds < 10)
            {
                rematchTime_Label.text = PVPDataManager.Ins.remainTime.Minutes + " : 0" + PVPDataManager.Ins.remainTime.Seconds;
            }
            else
            {
                rematchTime_Label.text = PVPDataManager.Ins.remainTime.Minutes + " : " + PVPDataManager.Ins.remainTime.Seconds;
            }
        }


        yield return new WaitForSeconds(1f);

        StartCoroutine(RematchTime_Calculate());
    }

    /// <summary>
    /// Maps a tier key to its display name, with introduction_1 shown as "Beginner"; any other key
    /// returns null.
    /// </summary>
    string Change_TierName(string tier)
    {
        string returnStr = null;

        if (tier == "master_3")
        {
            return returnStr = "Master 3";
        }
        else if (tier == "master_2")
        {
            return returnStr = "Master 2";
        }
        else if (tier == "master_1")
        {
            return returnStr = "Master 1";
        }
        else if (tier == "platinum_3")
        {
            return returnStr = "Platinum 3";
        }
        else if (tier == "platinum_2")
        {
            return returnStr = "Platinum 2";
        }
        else if (tier == "platinum_1")
        {
            return returnStr = "Platinum 1";
        }
        else if (tier == "gold_3")
        {
            return returnStr = "Gold 3";
        }
        else if (tier == "gold_2")
        {
            return returnStr = "Gold 2";
        }
        else if (tier == "gold_1")
        {
            return returnStr = "Gold 1";
        }
        else if (tier == "silver_3")
        {
            return returnStr = "Silver 3";
        }
        else if (tier == "silver_2")
        {
            return returnStr = "Silver 2";
        }
        else if (tier == "silver_1")
        {
            return returnStr = "Silver 1";
        }
        else if (tier == "bronze_3")
        {
            return returnStr = "Bronze 3";
        }
        else if (tier == "bronze_2")
        {
            return returnStr = "Bronze 2";
        }
        else if (tier == "bronze_1")
        {
            return returnStr = "Bronze 1";
        }
        else if (tier == "introduction_1")
        {
            return returnStr = "Beginner";
        }

        return returnStr;
    }

    /// <summary>
    /// Passed to each battle-list cell as a delegate; it turns off every button collider on the
    /// main screen, including the top bar's BackButton found by name and every BoxCollider under
    /// the enemy grid. Nothing in this class turns them back on as a group.
    /// </summary>
    public void AllButtonsCollider_Off()
    {
        deckSelect1_Button.collider.enabled = false;
        deckSelect2_Button.collider.enabled = false;
        deckSelect3_Button.collider.enabled = false;
        rematch_Button.collider.enabled = false;
        PF_topInfoPVP.transform.FindChild("BackButton").collider.enabled = false;
        pvpDeckSetting_Button.collider.enabled = false;
        enemyAttackRecord_Button.collider.enabled = false;
        pvpStore_Button.collider.enabled = false;
        // viewReward_Button is not looked up in Awake, so it is checked for null before use.
        if (viewReward_Button != null)
        {
            viewReward_Button.collider.enabled = false;
        }
        viewRanking_Button.collider.enabled = false;
        BoxCollider[] boxColliders = enemyList_Grid.GetComponentsInChildren<BoxCollider>();
        for (int i = 0; i < boxColliders.Count(); i++)
        {
            boxColliders[i].enabled = false;
        }
    }

    /// <summary>
    /// Assigns the background sprite: the atlas named bgID + "Atlas" is loaded from the "Etc" asset
    /// bundle entry with number 11, and bgID is used as the sprite name.
    /// </summary>
    IEnumerator LoadSpriteBG(string bgID)
    {
        // SingleOrDefault gives the default value if no entry matches and throws if more than one
        // does.
        bl_assetbundle dba = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 11)
                              .Where(r => r.assetbundle_name == "Etc").SingleOrDefault();

        UIAtlas spriteBGAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, bgID + "Atlas");

        spriteBG.atlas = spriteBGAtlas;
        spriteBG.spriteName = bgID;

        // All the work is done before this single yield, so the background is set during the first
        // step of the coroutine.
        yield return null;
    }
}
