/*
 * A PVP pre-battle screen that shows both players' leaders, card slots, rank, score and win/loss
 * record, then starts the match. Awake finds child widgets by fixed names and wires up the two
 * buttons. Init_Data must be called next with both players' info and decks. The enemy cards are
 * looked up in one of two PVPDataManager lists, depending on whether the opponent is a normal
 * enemy or a revenge target, and that choice is kept in enemyState for the start button. Pressing
 * start checks battery and the selected deck, stores the opponent and a fixed area in shared
 * managers, then a coroutine confirms PVP is open, registers the battle, and loads BattleScene or
 * MainScene before destroying this screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Holoville.HOTween;

public class PVPBattleReady_ScreenCtr : MonoBehaviour
{
    #region Variable
    private GameObject close_Button;
    private UISprite back_Spr;
    
    private UISprite myLeader_C_Card;
    private UISprite enemyLeader_C_Card;

    private GameObject myLeader_Spr;
    private GameObject enemyLeader_Spr;

    private UILabel myRanking_Label;
    private UILabel myScore_Label;
    private UILabel myRecord_Label;
    private UILabel enemyRanking_Label;
    private UILabel enemyScore_Label;
    private UILabel enemyRecord_Label;

    /// <summary>
    /// Seven entries, but Awake fills only indices 1 to 6 and Init_CardDeck also starts at 1, so
    /// index 0 stays null and is never read.
    /// </summary>
    private CardMiniInfoCtr[] myCardSlot_Array = new CardMiniInfoCtr[7];
    private CardMiniInfoCtr[] enemyCardSlot_Array = new CardMiniInfoCtr[7];
    
    private GameObject battleStart_Button;

    private Model.pvpUserInfo myPVPInfo;
    private Model.pvpUserInfo enemyPVPInfo;
    private Model.pl_carddeck myPVPDeck;
    private Model.pl_carddeck enymyPVPDeck;
    /// <summary>
    /// Set in Init_Data and read again when the battle starts, to pick the revenge uid and the
    /// nowBattleisRevenge flag.
    /// </summary>
    private State.PVP_USER_STATE enemyState;

    private UISprite spriteBG;
    
    #endregion
    #region MonoBehaviour
    private void Awake()
    {
        // Every child is found by exact name, so renaming a child in the prefab makes the chained
        // GetComponent throw a NullReferenceException here.
        Transform tfMain = transform.FindChild("Main");
        back_Spr = tfMain.FindChild("Back_Spr").GetComponent<UISprite>();
        myLeader_C_Card = tfMain.FindChild("MyLeader_C_Card").GetComponent<UISprite>();
        enemyLeader_C_Card = tfMain.FindChild("EnemyLeader_C_Card").GetComponent<UISprite>();
        close_Button = tfMain.FindChild("Close_Button").gameObject;
        battleStart_Button = tfMain.FindChild("BattleStart_Button").gameObject;

        UIEventListener.Get(close_Button).onClick = Click_CloseButton;
        UIEventListener.Get(battleStart_Button).onClick = Click_BattleStartButton;

        tfMain = transform.FindChild("Main").FindChild("MyPartyMember");
        myLeader_Spr = tfMain.FindChild("Leader_Spr").gameObject;
        // Children CardSlot_1 to CardSlot_6 map directly to array indices 1 to 6.
        for (int i = 1; i < 7; i++)
        {
            myCardSlot_Array[i] = tfMain.FindChild("CardSlot_" + i).FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        }

        tfMain = transform.FindChild("Main").FindChild("EnemyPartyMember");
        enemyLeader_Spr = tfMain.FindChild("Leader_Spr").gameObject;
        for (int i = 1; i < 7; i++)
        {
            enemyCardSlot_Array[i] = tfMain.FindChild("CardSlot_" + i).FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        }

        tfMain = transform.FindChild("Main").FindChild("NowRanking");
        myRanking_Label = tfMain.FindChild("MyRanking_Label").GetComponent<UILabel>();
        enemyRanking_Label = tfMain.FindChild("EnemyRanking_Label").GetComponent<UILabel>();

        tfMain = transform.FindChild("Main").FindChild("NowScore");
        myScore_Label = tfMain.FindChild("MyScore_Label").GetComponent<UILabel>();
        enemyScore_Label = tfMain.FindChild("EnemyScore_Label").GetComponent<UILabel>();

        tfMain = transform.FindChild("Main").FindChild("NowRecord");
        myRecord_Label = tfMain.FindChild("MyRecord_Label").GetComponent<UILabel>();
        enemyRecord_Label = tfMain.FindChild("EnemyRecord_Label").GetComponent<UILabel>();

        // This is the same Back_Spr sprite as back_Spr; LoadSpriteBG later replaces its atlas and
        // sprite.
        spriteBG = transform.FindChild("Main").FindChild("Back_Spr").GetComponent<UISprite>();
    }
    #endregion
    #region Custom
    /// <summary>
    /// Must run after Awake. Entry 0 of each deck's ps_cardUid is the leader uid. If deckOwner is
    /// neither Enemy nor Revenge, the enemy leader image and slots are left untouched.
    /// </summary>
    public void Init_Data(Model.pvpUserInfo _myPVPInfo, Model.pvpUserInfo _enemyPVPInfo, Model.pl_carddeck _myPVPDeck, Model.pl_carddeck _enymyPVPDeck, State.PVP_USER_STATE deckOwner)
    {
        myPVPInfo = _myPVPInfo;
        enemyPVPInfo = _enemyPVPInfo;
        myPVPDeck = _myPVPDeck;
        enymyPVPDeck = _enymyPVPDeck;

        //복수 배틀 대응 작업
        enemyState = deckOwner;

        //리더 썸네일 정보 넣어주기
        var myLeaderCard = (from r in CardDataManager.Ins.cardInfoList where r.card_uid == myPVPDeck.ps_cardUid[0] select r).SingleOrDefault();
        // The player's leader lookup allows no match, for example leader uid 0. The enemy lookups
        // below use Single, which throws if zero cards or more than one card match.
        if (myLeaderCard != null)
        {
            Init_C_Image(myLeaderCard.card_id, myLeader_C_Card);
        }

        if (deckOwner == State.PVP_USER_STATE.Enemy)
        {
            Init_C_Image((from r in PVPDataManager.Ins.pvpEnemyCard_List where r.card_uid == enymyPVPDeck.ps_cardUid[0] select r).Single().card_id, enemyLeader_C_Card);
        }
        else if (deckOwner == State.PVP_USER_STATE.Revenge)
        {
            Init_C_Image((from r in PVPDataManager.Ins.pvpEnemyAttack_CardList where r.card_uid == enymyPVPDeck.ps_cardUid[0] select r).Single().card_id, enemyLeader_C_Card);
        }

        //카드 슬롯 정보 넣어주기
        Init_CardDeck(myPVPDeck, myLeader_Spr, myCardSlot_Array, State.PVP_USER_STATE.Mine);

        //복수 배틀 대응 작업
        if (deckOwner == State.PVP_USER_STATE.Enemy)
        {
            Init_CardDeck(enymyPVPDeck, enemyLeader_Spr, enemyCardSlot_Array, State.PVP_USER_STATE.Enemy);
        }
        else if (deckOwner == State.PVP_USER_STATE.Revenge)
        {
            Init_CardDeck(enymyPVPDeck, enemyLeader_Spr, enemyCardSlot_Array, State.PVP_USER_STATE.Revenge);
        }

        // The record reads wins then losses; for example, 12 wins and 3 losses gives "12승 3패".
        myRanking_Label.text = myPVPInfo.ranking.ToString();
        myScore_Label.text = myPVPInfo.pvp_score.ToString();
        myRecord_Label.text = myPVPInfo.winCount.ToString() + "승 " + myPVPInfo.loseCount.ToString() + "패";
        enemyRanking_Label.text = enemyPVPInfo.ranking.ToString();
        enemyScore_Label.text = enemyPVPInfo.pvp_score.ToString();
        enemyRecord_Label.text = enemyPVPInfo.winCount.ToString() + "승 " + enemyPVPInfo.loseCount.ToString() + "패";

        StartCoroutine(LoadSpriteBG());
    }

    /// <summary>
    /// The load runs as a coroutine on this component, so the image appears later and the load
    /// stops if this screen is destroyed first. The card id is passed as a string key.
    /// </summary>
    private void Init_C_Image(int card_id, UISprite c_Card_Spr)
    {
        StartCoroutine(SceneManager.Ins.LoadSpriteCard_C(2, "Card_C", card_id.ToString(), c_Card_Spr));
    }
    /// <summary>
    /// 카드덱에 인벤토리에서 가져온 카드 슬롯 정보 넣어주기
    /// </summary>
    private void Init_CardDeck(Model.pl_carddeck cardDeck, GameObject leaderSpr, CardMiniInfoCtr[] cardCrt_Array, State.PVP_USER_STATE deckOwner)
    {
        // Index 0 is skipped because it holds the leader uid. The leader still gets a slot because
        // the same uid appears again in a later entry, which the check below finds. Count minus
        // one must not exceed six, the highest slot index.
        for (int i = 1; i < cardDeck.ps_cardUid.Count(); i++)
        {
            //복수 배틀 대응 작업
            Model.player_card tempCard = null;
            // tempCard stays null if deckOwner matches no case, and SingleOrDefault also yields
            // null when no card has that uid, for example an empty slot. It is passed on as is.
            if (deckOwner == State.PVP_USER_STATE.Enemy)
            {
                tempCard = (from r in PVPDataManager.Ins.pvpEnemyCard_List where r.card_uid == cardDeck.ps_cardUid[i] select r).SingleOrDefault();
            }
            else if (deckOwner == State.PVP_USER_STATE.Revenge)
            {
                tempCard = (from r in PVPDataManager.Ins.pvpEnemyAttack_CardList where r.card_uid == cardDeck.ps_cardUid[i] select r).SingleOrDefault();
            }
            else if (deckOwner == State.PVP_USER_STATE.Mine)
            {
                tempCard = (from r in CardDataManager.Ins.cardInfoList where r.card_uid == cardDeck.ps_cardUid[i] select r).SingleOrDefault();
            }
            
            cardCrt_Array[i].GetComponent<CardMiniInfoCtr>().UpdateCardInfo(tempCard);

            // The leader marker is reparented to the slot holding the leader uid and centred on
            // it. For example, uids [15, 7, 15, 9] put it on slot 2.
            if (cardDeck.ps_cardUid[0] == cardDeck.ps_cardUid[i])
            {
                leaderSpr.transform.parent = cardCrt_Array[i].transform;
                leaderSpr.transform.localPosition = new Vector3(0, 0, 0);
            }
            //리더를 못켰을 때 카드덱의 카드가 첫번 째 카드의 uid가 0이라면 파티원 삭제하는 곳으로 보내버림
            if(cardDeck.ps_cardUid[0] == 0)
            {
                // With leader uid 0, any empty slot with uid 0 first takes the marker in the check
                // above; this then moves it to y = -700. For example, [0, 5, 0] parents it to slot
                // 2 and then moves it down.
                leaderSpr.transform.localPosition = new Vector3(0, -700, 0);
            }
        }
    }

    #region Click
    /// <summary>
    /// The collider is disabled so a second tap does nothing while the cancel sound starts and the
    /// screen is destroyed.
    /// </summary>
    private void Click_CloseButton(GameObject go)
    {
        go.collider.enabled = false;

        StartCoroutine(SoundManager.Instance.PlaySFX(SoundManager.SFX_STATE.SFX_EFFECT_CANCEL));
        Destroy(this.gameObject);
    }

    private void Click_BattleStartButton(GameObject go)
    {
        // The collider is disabled first so a double tap cannot start two battles. Each early
        // return below turns it back on.
        go.collider.enabled = false;

        //벨몬트 게이지 쿠폰 1개 이상 필요
        if (UserDataManager.Ins.userData.curBattery < 1)
        {
            // Each failure path shows a popup, re-enables the button and hides the waiting sprite
            // before returning.
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.NO_MASTER_KEY, null);
            go.collider.enabled = true;

            SceneManager.Ins.WaitSpr_On_Off(false);
            return;
        }

        //선택된 덱이 리더카드가 없을 때
        if (PVPDataManager.Ins.pvpCardDeck_List[PVPDataManager.Ins.selectedPVPCardDeckNo - 1].ps_cardUid[0] == 0)
        {
            // Reached when the selected PVP deck has leader uid 0. selectedPVPCardDeckNo is
            // 1-based, so deck 1 reads index 0. This is the selected deck in PVPDataManager, not
            // myPVPDeck.
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_SELECTED_DECK_NO_CARD, null);
            SceneManager.Ins.WaitSpr_On_Off(false);
            go.collider.enabled = true;
            return;
        }

        //백키 막기
        InitGameManager.Ins.backKeyWork = false;
        // From here the back key stays disabled while the battle is prepared.
        SceneManager.Ins.WaitSpr_On_Off(false);

        StartCoroutine(EffectManager.Ins.ClickButton(go));

        // A normal battle stores -1 as the revenge uid and a revenge battle stores the opponent's
        // revengeBattleUid. Any other state leaves the stored value unchanged.
        if (enemyState == State.PVP_USER_STATE.Enemy)
        {
            //복수 배틀 대응 작업
            PVPDataManager.Ins.nowFightEnemy_revengeBattle_uid = -1;
        }

        if (enemyState == State.PVP_USER_STATE.Revenge)
        {
            //복수 배틀 대응 작업
            PVPDataManager.Ins.nowFightEnemy_revengeBattle_uid = enemyPVPInfo.revengeBattleUid;
        }

        //대전 중인 상대방 Uid 넣어주기
        PVPDataManager.Ins.nowFightEnemy_uid = enemyPVPInfo.player_uid;
        // The opponent's uid and deck go into PVPDataManager so they are still available after the
        // scene change.
        PVPDataManager.Ins.nowFightEnemy_CardDeck = enymyPVPDeck;
        BattleDataManager.Ins.battleType = State.BATTLE_TYPE.PVP;
        // 스테이지 정보 임시저장
        MissionDataManager.Ins.selectMissonInfo = new Model.SelectMissionInfo();
        // PVP always uses the reference area with id 891001. Single throws if that row is missing
        // or duplicated.
        Model.ref_area selectArea = (from r in InitGameManager.Ins.data_ref_area_list where r.area_id == 891001 select r).Single();
        MissionDataManager.Ins.selectMissonInfo.planet_id = selectArea.planet_id;
        MissionDataManager.Ins.selectMissonInfo.stage_id = selectArea.stage_id;
        MissionDataManager.Ins.selectMissonInfo.area_id = selectArea.area_id;
        MissionDataManager.Ins.selectMissonInfo.area_type = selectArea.area_type;
        MissionDataManager.Ins.selectMissonInfo.area_name = selectArea.area_name;

        // The remaining steps wait on server calls, so they run in a coroutine.
        StartCoroutine(Co_Click_BattleStartButton(go));
    }

    /// <summary>
    /// Waits for Check_PVPOpen to finish before reading pvpOpen and the season numbers.
    /// </summary>
    IEnumerator Co_Click_BattleStartButton(GameObject go)
    {
        //서버column값 체크 후 씬 이동
        yield return StartCoroutine(PVPDataManager.Ins.Check_PVPOpen(true));

        // The battle goes ahead only when pvpOpen is 1 and the client and server season numbers
        // match. A season mismatch takes priority for the popup. Any other pvpOpen value shows no
        // popup but still returns to MainScene.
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
            SceneManager.Ins.LoadScene("MainScene");

            // The screen is destroyed and the coroutine stops without re-enabling the button.
            Destroy(this.gameObject);
            yield break;
        }

        //nowFightBattle_uid 업데이트
        yield return StartCoroutine(PVPDataManager.Ins.Set_StartPVPBattle(enemyPVPInfo.player_uid));

        //신 전환 대기 프리팹을 끈다.
        SceneManager.Ins.WaitSpr_On_Off(false);

        //배틀DB업데이트 실패했을 경우의 처리
        if (PVPDataManager.Ins.nowFightBattle_uid == -1)
        {
            // Set_StartPVPBattle is expected to leave nowFightBattle_uid at -1 on failure. In that
            // case no scene loads, but the screen is still destroyed below.
            PopUpManager.Instance.displayerPopup_ReadyToTouch(Message.Ins.PVP_CONNECTION_ERROR, null);
        }
        else
        {
            //scene change
            if (enemyState == State.PVP_USER_STATE.Enemy)
            {
                //복수 배틀 대응 작업
                PVPDataManager.Ins.nowBattleisRevenge = false;
            }

            // BattleScene reads nowBattleisRevenge to tell the two battle kinds apart; other
            // states leave it unchanged.
            if (enemyState == State.PVP_USER_STATE.Revenge)
            {
                //복수 배틀 대응 작업
                PVPDataManager.Ins.nowBattleisRevenge = true;
            }
            SceneManager.Ins.LoadScene("BattleScene");
        }

        // Runs in both branches. Destroy takes effect at the end of the frame, so the lines below
        // still run.
        Destroy(this.gameObject);

        // A popup named PF_PVPEnemyAttack_Popup is also removed if present. It is found by exact
        // name, and Find is called twice.
        if (null != GameObject.Find("PF_PVPEnemyAttack_Popup"))
        {
            Destroy(GameObject.Find("PF_PVPEnemyAttack_Popup").gameObject);
        }

        go.collider.enabled = true;
    }
    #endregion

    /// <summary>
    /// All the work is synchronous before the single yield. The asset record must match number 11
    /// and name "Etc"; SingleOrDefault returns null for no match and throws for several.
    /// MakePixelPerfect resizes the widget to the sprite's own size.
    /// </summary>
    IEnumerator LoadSpriteBG()
    {
        Model.bl_assetbundle dba = (from r in LoadAssetManager.Ins.assetInfoList where r.assetbundle_no == 11 select r).Where(r => r.assetbundle_name == "Etc").SingleOrDefault();
        UIAtlas spriteBGAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(dba, "pvp_ready_bgAtlas");
        spriteBG.atlas = spriteBGAtlas;
        spriteBG.spriteName = "pvp_ready_bg";
        spriteBG.MakePixelPerfect();

        yield return null;
    }
    #endregion

}
