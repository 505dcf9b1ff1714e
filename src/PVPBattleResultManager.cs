/*
 * Shows the end-of-battle PVP result screen and reports the result to the server. The creator
 * calls Init_BattleResult, which stores the win/draw/loss value, picks the background and fills
 * the card row, then checks that PVP is still open before posting the result. When the reply
 * arrives, its score and point totals drive counting label animations and an optional tier-change
 * popup. Meanwhile a polling coroutine started in Awake spins a wait icon and shows the exit
 * buttons once passDataComplete is set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using System.Linq;
using System.Data;
using Holoville.HOTween;
using Model;
using JsonFx.Json;

public class PVPBattleResultManager : MonoBehaviour
{
    /// <summary>
    /// Result code stored by Init_BattleResult; read by the title animation, background choice,
    /// tier popup choice and score display.
    /// </summary>
    private int battleResult;
    /// <summary>
    /// Parallel to killCount_Label: both are indexed by slot, filled in Awake, and only the first
    /// cardCount entries stay visible after Init_BattleCard.
    /// </summary>
    private CardMiniInfoCtr[] battleCard = new CardMiniInfoCtr[6];
    private UILabel[] killCount_Label = new UILabel[6];
    private UISprite back_Spr;
    private UISprite titleMent_Spr;
    private UISprite titleBack_Spr;
    private GameObject victoryEffectImage;
    private GameObject resultCardSet;
    //ani 플래거ani
    private int ani_circul_score = 0;
    /// <summary>
    /// Step counters that View_Score and View_Point advance by one on each recursive call until
    /// they reach the gained amount.
    /// </summary>
    private int ani_circul_ppoint = 0;
    private UILabel score_dynLabel;
    private UILabel p_point_dynLabel;
    private GameObject pvpStore_Button;
    private GameObject confirm_Button;
    private GameObject wait_Spr;
    private UILabel wait_LabelandButton;
    /// <summary>
    /// Grows by 30 degrees on every 0.1 s tick of While_SendDate to spin the wait sprite.
    /// </summary>
    private float waitSpr_rotateZ;

    //send data check flag
    private bool passDataComplete = false;

    //tier up popup
    private GameObject tierUp_Popup;
    private UISprite upPopup_tier_Spr;
    private UILabel upPopup_tier_Label;
    private UILabel upPopup_explain_Label;
    private GameObject upPopup_confirm_Button;

    //tier down popup
    private GameObject tierDown_Popup;
    private UISprite downPopup_tier_Spr;
    private UILabel downPopup_tier_Label;
    private UILabel downPopup_explain_Label;
    private GameObject downPopup_confirm_Button;

    //result pvp score / pPoint
    private int result_vs1pvpScore;
    /// <summary>
    /// Filled from the server reply in SendPVPBattleResult: totalScore is the score after the
    /// battle and getScore the change, so totalScore minus getScore is the starting value the
    /// animations count from.
    /// </summary>
    private int result_vs1getScore;
    private int result_TotalPpoint;
    private int result_getPpont;
    /// <summary>
    /// Rank after the battle, paired with result_vs1pvpScore to pick the new tier icon.
    /// </summary>
    private int result_afterRanking;

    //victory
    private UISprite victoryLabel;
    /// <summary>
    /// Victory-only title effects; Awake hides them and VictoryAnimation shows or disables them by
    /// result.
    /// </summary>
    private GameObject goVictoryRingAndWing;
    private ParticleSystem ringEffect;
    private ParticleSystem starEffect;
    private ParticleSystem starEffect2;

    /// <summary>
    /// Caches every child widget by hierarchy path, wires button handlers, hides the result title
    /// and exit buttons, and starts the wait-spinner loop before any result is known.
    /// </summary>
    private void Awake()
    {
        this.victoryLabel = this.transform.FindChild("ResultTitle").FindChild("TitleMent_Spr").GetComponent<UISprite>();
        this.goVictoryRingAndWing = this.transform.FindChild("ResultTitle").FindChild("VictoryEffectImage_Spr").gameObject;
        this.ringEffect = this.transform.FindChild("ResultTitle").FindChild("Effect1").particleSystem;
        this.starEffect = this.transform.FindChild("ResultTitle").FindChild("Effect2").particleSystem;
        this.starEffect2 = this.transform.FindChild("ResultTitle").FindChild("Effect3").particleSystem;

        // Title starts invisible so nothing shows until VictoryAnimation has picked the sprite for
        // the result.
        this.victoryLabel.alpha = 0.0f;
        this.goVictoryRingAndWing.SetActive(false);

        this.back_Spr = this.transform.FindChild("Back_Spr").GetComponent<UISprite>();

        Transform resultTitle = this.transform.FindChild("ResultTitle");
        this.titleMent_Spr = resultTitle.transform.FindChild("TitleMent_Spr").GetComponent<UISprite>();
        this.titleBack_Spr = resultTitle.transform.FindChild("TitleBack_Spr").GetComponent<UISprite>();
        this.victoryEffectImage = resultTitle.transform.FindChild("VictoryEffectImage_Spr").gameObject;

        this.resultCardSet = this.transform.FindChild("VS1Result").gameObject;
        this.battleCard[0] = this.resultCardSet.transform.FindChild("BattleCard1").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        this.battleCard[1] = this.resultCardSet.transform.FindChild("BattleCard2").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        this.battleCard[2] = this.resultCardSet.transform.FindChild("BattleCard3").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        this.battleCard[3] = this.resultCardSet.transform.FindChild("BattleCard4").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        this.battleCard[4] = this.resultCardSet.transform.FindChild("BattleCard5").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();
        this.battleCard[5] = this.resultCardSet.transform.FindChild("BattleCard6").FindChild("pf_CardMini").GetComponent<CardMiniInfoCtr>();

        this.killCount_Label[0] = this.resultCardSet.transform.FindChild("BattleCard1").FindChild("KillCount_Label").GetComponent<UILabel>();
        this.killCount_Label[1] = this.resultCardSet.transform.FindChild("BattleCard2").FindChild("KillCount_Label").GetComponent<UILabel>();
        this.killCount_Label[2] = this.resultCardSet.transform.FindChild("BattleCard3").FindChild("KillCount_Label").GetComponent<UILabel>();
        this.killCount_Label[3] = this.resultCardSet.transform.FindChild("BattleCard4").FindChild("KillCount_Label").GetComponent<UILabel>();
        this.killCount_Label[4] = this.resultCardSet.transform.FindChild("BattleCard5").FindChild("KillCount_Label").GetComponent<UILabel>();
        this.killCount_Label[5] = this.resultCardSet.transform.FindChild("BattleCard6").FindChild("KillCount_Label").GetComponent<UILabel>();

        Transform resultInfo = this.transform.FindChild("ResultInfo");
        this.score_dynLabel = resultInfo.FindChild("Score_dynLabel").GetComponent<UILabel>();
        this.p_point_dynLabel = resultInfo.FindChild("P_point_dynLabel").GetComponent<UILabel>();

        Transform buttonSet = this.transform.FindChild("ButtonSet");
        this.pvpStore_Button = buttonSet.transform.FindChild("PVPStore_Button").gameObject;
        this.confirm_Button = buttonSet.transform.FindChild("Confirm_Button").gameObject;
        UIEventListener.Get(this.pvpStore_Button).onClick = this.Click_PVPStoreButton;
        UIEventListener.Get(this.confirm_Button).onClick = this.Click_ConfirmButton;
        // Exit buttons stay hidden until While_SendDate sees passDataComplete.
        this.pvpStore_Button.SetActive(false);
        this.confirm_Button.SetActive(false);

        Transform waitSet = this.transform.FindChild("WaitSet");
        this.wait_Spr = waitSet.transform.FindChild("Wait_Spr").gameObject;
        this.wait_LabelandButton = waitSet.transform.FindChild("Wait_LabelandButton").GetComponent<UILabel>();
        // Tapping the wait label retries the upload, but its collider stays off until
        // SendPVPBattleResult has used up its three attempts.
        UIEventListener.Get(this.wait_LabelandButton.gameObject).onClick = this.ReConnection_BattleResult;
        this.wait_LabelandButton.gameObject.collider.enabled = false;

        this.tierUp_Popup = this.transform.FindChild("TierUp_Popup").gameObject;
        this.upPopup_tier_Spr = this.tierUp_Popup.transform.FindChild("Tier_Spr").GetComponent<UISprite>();
        this.upPopup_tier_Label = this.tierUp_Popup.transform.FindChild("Tier_Label").GetComponent<UILabel>();
        this.upPopup_explain_Label = this.tierUp_Popup.transform.FindChild("Explain_Label").GetComponent<UILabel>();
        this.upPopup_confirm_Button = this.tierUp_Popup.transform.FindChild("Confirm_Button").gameObject;
        UIEventListener.Get(this.upPopup_confirm_Button).onClick = this.Click_UpPopupConfirmButton;

        this.tierDown_Popup = this.transform.FindChild("TierDown_Popup").gameObject;
        this.downPopup_tier_Spr = this.tierDown_Popup.transform.FindChild("Tier_Spr").GetComponent<UISprite>();
        this.downPopup_tier_Label = this.tierDown_Popup.transform.FindChild("Tier_Label").GetComponent<UILabel>();
        this.downPopup_explain_Label = this.tierDown_Popup.transform.FindChild("Explain_Label").GetComponent<UILabel>();
        this.downPopup_confirm_Button = this.tierDown_Popup.transform.FindChild("Confirm_Button").gameObject;
        UIEventListener.Get(this.downPopup_confirm_Button).onClick = this.Click_DownPopupConfirmButton;

        BattleDataManager.Ins.ResetFriendData();
        // Starts the self-restarting spinner loop that also reveals the buttons once the send has
        // succeeded.
        StartCoroutine(this.While_SendDate());
    }

    private void Start()
    {
        StartCoroutine(this.VictoryAnimation());
    }

    /// <summary>
    /// Waits 0.2 s and then reads battleResult, so Init_BattleResult must have run by then; if it
    /// has not, the field is still 0 and the draw title shows. Only a win (1) plays the ring and
    /// star effects; any other value disables them.
    /// </summary>
    private IEnumerator VictoryAnimation()
    {
        yield return new WaitForSeconds(0.2f);

        if (this.battleResult == 1)
        {
            this.victoryLabel.spriteName = "victory_1";
            this.victoryLabel.MakePixelPerfect();
            this.victoryLabel.alpha = 1.0f;

            this.goVictoryRingAndWing.SetActive(true);
            // HOTween.From scales the ring and wing from zero up to their current scale over 0.2
            // s; the effects fire as the tween starts.
            HOTween.From(this.goVictoryRingAndWing.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.zero).OnStart(delegate
            {
                this.ringEffect.Emit(1);
                this.starEffect.Play();
                this.starEffect2.Play();
            }));
        }
        else if (battleResult == 0)
        {
            this.victoryLabel.spriteName = "draw_text";
            this.victoryLabel.MakePixelPerfect();
            this.victoryLabel.alpha = 1.0f;

            this.ringEffect.gameObject.SetActive(false);
            this.starEffect.gameObject.SetActive(false);
            this.starEffect2.gameObject.SetActive(false);
        }
        else
        {
            this.victoryLabel.spriteName = "lose_text";
            this.victoryLabel.MakePixelPerfect();
            this.victoryLabel.alpha = 1.0f;

            this.ringEffect.gameObject.SetActive(false);
            this.starEffect.gameObject.SetActive(false);
            this.starEffect2.gameObject.SetActive(false);
        }
    }

    //battle result
    /// <summary>
    ///  battle result 는 1 이면 승리, 0 이면 무승부, -1이면 패배
    /// </summary>
    /// <param name="_battleResult"></param>
    public void Init_BattleResult(int _battleResult)
    {
        // Every later step reads this field, so it is set before the background, cards and server
        // call.
        battleResult = _battleResult;

        #region LoadSprite
        if (this.battleResult == -1)
        {
            // All three branches load the same asset bundle entry and differ only in the atlas and
            // sprite name; a value other than -1, 0 or 1 leaves the background unchanged.
            var assetbundle_Mo = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 11).Where(r => r.assetbundle_name == "Etc").SingleOrDefault();
            UIAtlas copyAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetbundle_Mo, "pvp_lose_bgAtlas");
            this.back_Spr.atlas = copyAtlas;
            this.back_Spr.spriteName = "pvp_lose_bg";
        }
        else if (this.battleResult == 0)
        {
            var assetbundle_Mo = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 11).Where(r => r.assetbundle_name == "Etc").SingleOrDefault();
            UIAtlas copyAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetbundle_Mo, "pvp_draw_bgAtlas");
            this.back_Spr.atlas = copyAtlas;
            this.back_Spr.spriteName = "pvp_draw_bg";
        }
        else if (this.battleResult == 1)
        {
            var assetbundle_Mo = LoadAssetManager.Ins.assetInfoList.Where(r => r.assetbundle_no == 11).Where(r => r.assetbundle_name == "Etc").SingleOrDefault();
            UIAtlas copyAtlas = LoadAssetManager.Ins.GetUIAtlasFromAssetBundle(assetbundle_Mo, "result_victory_bgAtlas");
            this.back_Spr.atlas = copyAtlas;
            this.back_Spr.spriteName = "result_victory_bg";
        }
        #endregion

        this.Init_BattleCard();
        // The server send happens only after the PVP open check in this coroutine passes.
        StartCoroutine(this.Co_Init_BattleResult());
    }
    private IEnumerator Co_Init_BattleResult()
    {
        #region test
        // Refreshes pvpOpen and the server season number before they are compared. A season
        // mismatch takes priority over the closed states, and either one sends the player to
        // MainScene without reporting the result.
        yield return StartCoroutine(PVPDataManager.Ins.Check_PVPOpen(true));
        if (PVPDataManager.Ins.pvpOpen != 1
            || PVPDataManager.Ins.pvpClientSeasonNum != PVPDataManager.Ins.pvpServerSeasonNum)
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
            Destroy(this.gameObject);
            yield break;
        }
        #endregion

        StartCoroutine(this.SendPVPBattleResult(this.battleResult));
    }

    //Init ui sprite label and event
    private void Init_BattleCard()
    {
        // Single() requires exactly one deck with the selected number.
        var thisBattlePVPDeck = PVPDataManager.Ins.pvpCardDeck_List
            .Where(t => t.deck_no == PVPDataManager.Ins.selectedPVPCardDeckNo)
            .Single();

        int cardCount = 0;
        for (int i = 0; i < 6; i++)
        {
            // Reads ps_cardUid slots 1 to 6 (i + 1), so index 0 is never used. Cards not found in
            // cardInfoList are skipped, and the found ones are packed to the left with no gaps.
            var selectCardInfo = CardDataManager.Ins.cardInfoList
                .Where(r => r.card_uid == thisBattlePVPDeck.ps_cardUid[i + 1])
                .SingleOrDefault();

            if (selectCardInfo != null)
            {
                this.battleCard[cardCount].UpdateCardInfo(selectCardInfo);

                this.killCount_Label[cardCount].text = "-";
                cardCount++;
            }
        }

        // Hides the unused trailing slots so only the packed cards show.
        for (int j = cardCount; j < 6; j++)
        {
            this.battleCard[j].gameObject.SetActive(false);
            this.killCount_Label[j].gameObject.SetActive(false);
        }

        // Centres the row for 160-unit spacing using integer math. With 6 cards, (5*160)/2 gives x
        // = -400; with 3 cards, (2*160)/2 gives x = -160.
        this.resultCardSet.transform.localPosition = new Vector3((0 - ((cardCount - 1) * 160) / 2), 0, 0);
    }

    private void Init_ResultInfo()
    {
    }

    //sendbutton function
    private void Init_AfterSendResault()
    {
        // The two counting animations run in parallel, each rescheduling itself.
        StartCoroutine(this.View_Score());
        StartCoroutine(this.View_Point());

        // downTierSpr is the tier before the battle, from the cached player info; upTierSpr is the
        // tier after it, from the server reply. The popups appear only when the tier changed and
        // the result agrees with the direction: a win gives the promotion popup, a loss the
        // demotion one, and a draw shows neither.
        string downTierSpr = PVPDataManager.Ins.TierIcon_Select(PVPDataManager.Ins.myPVPInfo.pvp_score, PVPDataManager.Ins.myPVPInfo.ranking);
        string upTierSpr = PVPDataManager.Ins.TierIcon_Select(this.result_vs1pvpScore, this.result_afterRanking);

        if (downTierSpr != upTierSpr && battleResult == 1)
        {
            this.upPopup_tier_Spr.spriteName = upTierSpr;
            this.upPopup_tier_Label.text = TierName_Translate(upTierSpr);
            this.upPopup_explain_Label.text = "축하합니다!\n\n[FFFE00]" + TierName_Translate(downTierSpr) + "[FFFFFF]에서 [FFFE00]" + TierName_Translate(upTierSpr) + "[FFFFFF]로\n[FFFE00]승격[FFFFFF]하셨습니다!!";
            // Popups are shown by moving them to the origin and hidden again by the confirm
            // handlers moving them off-screen.
            this.tierUp_Popup.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (downTierSpr != upTierSpr && battleResult == -1)
        {
            this.downPopup_tier_Spr.spriteName = upTierSpr;
            this.downPopup_tier_Label.text = TierName_Translate(upTierSpr);
            this.downPopup_explain_Label.text = "[D25353]" + TierName_Translate(downTierSpr) + "[FFFFFF]에서 [D25353]" + TierName_Translate(upTierSpr) + "[FFFFFF]로\n[FF0000]강등[FFFFFF]되었습니다.";
            this.tierDown_Popup.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    private void Click_PVPStoreButton(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        go.collider.enabled = false;
        // Flag for PVPScene to open its store directly.
        PVPDataManager.Ins.directGoPVPStore = true;
        SceneManager.Ins.LoadScene("PVPScene");
        StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.MAIN_BGM));
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Public and tolerant of a null GameObject, so it can also be called from code without a
    /// button; the click effect and collider lock then apply only when a button is given.
    /// </summary>
    public void Click_ConfirmButton(GameObject go)
    {
        if (go != null)
        {
            StartCoroutine(EffectManager.Ins.ClickButton(go));
            go.collider.enabled = false;
        }
        SceneManager.Ins.LoadScene("PVPScene");
        StartCoroutine(SoundManager.Instance.PlayBGM(SoundManager.BGM_STATE.MAIN_BGM));
        Destroy(this.gameObject);
    }

    //TierUp_Popup confirm button
    private void Click_UpPopupConfirmButton(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        this.tierUp_Popup.transform.localPosition = new Vector3(1500, 1000, 0);
    }
    //TierDown_Popup confirm button
    private void Click_DownPopupConfirmButton(GameObject go)
    {
        StartCoroutine(EffectManager.Ins.ClickButton(go));
        this.tierDown_Popup.transform.localPosition = new Vector3(1500, 1000, 0);
    }

    /// <summary>
    /// Posts the result up to three times. Each failed attempt shows a 10-second countdown on the
    /// wait label before retrying. After the third failure the label becomes a tap target that
    /// calls ReConnection_BattleResult, which restarts this coroutine with a fresh count.
    /// </summary>
    private IEnumerator SendPVPBattleResult(int battleResult)
    {
        yield return null;

        int reconnect_Count = 0;
        string send_url = Define.Ins.serverPath + "page/PVP/Send_PVPBattleResult.aspx";
        WWWForm form = new WWWForm();
        form.AddField("player_uid", UserDataManager.Ins.player_uid);
        form.AddField("enemy_uid", PVPDataManager.Ins.nowFightEnemy_uid);
        form.AddField("battle_uid", PVPDataManager.Ins.nowFightBattle_uid);
        form.AddField("revengeBattle_uid", PVPDataManager.Ins.nowFightEnemy_revengeBattle_uid);
        form.AddField("battle_result", battleResult);
        // now_tier is computed from the score and ranking held before the battle.
        form.AddField("now_tier", PVPDataManager.Ins.TierIcon_Select(PVPDataManager.Ins.myPVPInfo.pvp_score, PVPDataManager.Ins.myPVPInfo.ranking));

        WWW www = null;

        while (reconnect_Count < 3)
        {
            www = new WWW(send_url, form);
            yield return www;

            if (www.error != null)
            {
                for (int i = 10; 0 < i; i--)
                {
                    this.wait_LabelandButton.text = "통신 상태가 원활하지 않습니다. " + i + "초 후 다시 통신을 시도 합니다.";
                    yield return new WaitForSeconds(1.0f);
                }

                this.wait_LabelandButton.text = "정보를 서버로 전송 중입니다.";
                reconnect_Count++;

                print("SendPVPBattleResult reconnect_Count : " + reconnect_Count);
                if (reconnect_Count >= 3)
                {
                    this.wait_LabelandButton.gameObject.collider.enabled = true;
                    PopUpManager.Instance.displayerPopup_ReadyToTouch("통신이 원활하지 않습니다.", null);
                    this.wait_LabelandButton.text = "글자를 터치하면 통신을 다시 시도합니다.";
                    yield break;
                }
            }
            else
            {
                // Success is signalled only through this flag, which While_SendDate polls to swap
                // the spinner for the exit buttons.
                this.passDataComplete = true;
                break;
            }
        }

        // The reply is a Base64-encoded JSON object whose vs1PVPResult list holds the totals; if
        // the list has several entries, the last one's values remain.
        var serializeString = Common.Base64Decode(www.text);
        var reader = JsonReader.Deserialize<Dictionary<string, object>>(serializeString);
        var data1 = (IList)(reader["vs1PVPResult"]);

        for (int i = 0; i < data1.Count; i++)
        {
            var data = data1[i] as IDictionary;
            this.result_vs1pvpScore = Convert.ToInt32(data["totalScore"].ToString());
            this.result_vs1getScore = Convert.ToInt32(data["getScore"].ToString());
            this.result_TotalPpoint = Convert.ToInt32(data["totalPpoint"].ToString());
            this.result_getPpont = Convert.ToInt32(data["getPpoint"].ToString());
            this.result_afterRanking = Convert.ToInt32(data["afterRanking"].ToString());
        }

        // Clears the current battle id once the server has accepted the result.
        PVPDataManager.Ins.nowFightBattle_uid = -1;

        this.Init_AfterSendResault();
    }

    /// <summary>
    /// Runs once per 0.1 s and restarts itself each time, rotating the spinner and enabling the
    /// exit buttons once passDataComplete is true.
    /// </summary>
    private IEnumerator While_SendDate()
    {
        yield return new WaitForSeconds(0.1f);

        if (passDataComplete)
        {
            this.wait_Spr.SetActive(false);
            this.wait_LabelandButton.gameObject.SetActive(false);
            this.pvpStore_Button.SetActive(true);
            this.confirm_Button.SetActive(true);
            yield return null;
        }

        this.waitSpr_rotateZ += 30;
        this.wait_Spr.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, waitSpr_rotateZ));

        StartCoroutine(While_SendDate());
    }

    /// <summary>
    /// Disables the label's collider first so repeated taps cannot start parallel uploads.
    /// </summary>
    private void ReConnection_BattleResult(GameObject go)
    {
        go.collider.enabled = false;
        this.wait_LabelandButton.text = "정보를 서버로 전송 중입니다.";
        StartCoroutine(SendPVPBattleResult(this.battleResult));
    }

    //score count animation
    private IEnumerator View_Score()
    {
        // A gain counts up from 0 and a loss counts down from 0 to getScore, with the label
        // showing start value plus counter. When getScore is 0 neither branch runs, which also
        // avoids dividing by zero below; a draw then shows the unchanged score with +0.
        if (0 < this.result_vs1getScore && ani_circul_score <= this.result_vs1getScore)
        {
            this.score_dynLabel.text = (this.result_vs1pvpScore - this.result_vs1getScore + ani_circul_score).ToString("N0") + "점 (+" + ani_circul_score + "점 상승)";
            ani_circul_score++;
        }
        else if (this.result_vs1getScore < 0 && this.result_vs1getScore <= ani_circul_score)
        {
            this.score_dynLabel.text = (this.result_vs1pvpScore - this.result_vs1getScore + ani_circul_score).ToString("N0") + "점 (" + ani_circul_score + "점 감소)";
            ani_circul_score--;
        }
        else
        {
            if (battleResult == 0)
            {
                this.score_dynLabel.text = this.result_vs1pvpScore.ToString("N0") + "점 (+0)";
            }
            yield break;
        }

        // Per-step delay that spreads the count over about 1.5 s. For getScore 30 each step waits
        // 0.05 s across 31 updates; for -20 the delay is -0.075 s, made positive below.
        float labelChange_tick = 1.5f / this.result_vs1getScore;

        if (labelChange_tick < 0)
        {
            labelChange_tick *= -1;
        }

        yield return new WaitForSeconds(labelChange_tick); ;
        StartCoroutine(this.View_Score());
    }

    //point count animation
    private IEnumerator View_Point()
    {
        // Only positive point gains are animated; zero or negative leaves the label as it was.
        if (0 < this.result_getPpont && ani_circul_ppoint <= this.result_getPpont)
        {
            this.p_point_dynLabel.text = (this.result_TotalPpoint - this.result_getPpont + ani_circul_ppoint).ToString("N0") + "(+" + ani_circul_ppoint + "P상승)";
            ani_circul_ppoint++;
        }
        else
        {
            yield break;
        }

        // Same 1.5 s spread as View_Score; for getPpoint 15 each step waits 0.1 s.
        float labelChange_tick = 1.5f / this.result_getPpont;

        if (labelChange_tick < 0)
        {
            labelChange_tick *= -1;
        }

        yield return new WaitForSeconds(labelChange_tick); ;
        StartCoroutine(this.View_Point());
    }

    //TierName_Translate
    private string TierName_Translate(string tier_name)
    {
        if (tier_name == "master_3")
        {
            return "마스터3";
        }
        else if (tier_name == "master_2")
        {
            return "마스터2";
        }
        else if (tier_name == "master_1")
        {
            return "마스터1";
        }
        else if (tier_name == "platinum_3")
        {
            return "플레티넘3";
        }
        else if (tier_name == "platinum_2")
        {
            return "플레티넘2";
        }
        else if (tier_name == "platinum_1")
        {
            return "플레티넘1";
        }
        else if (tier_name == "gold_3")
        {
            return "골드3";
        }
        else if (tier_name == "gold_2")
        {
            return "골드2";
        }
        else if (tier_name == "gold_1")
        {
            return "골드1";
        }
        else if (tier_name == "silver_3")
        {
            return "실버3";
        }
        else if (tier_name == "silver_2")
        {
            return "실버2";
        }
        else if (tier_name == "silver_1")
        {
            return "실버1";
        }
        else if (tier_name == "bronze_3")
        {
            return "브론즈3";
        }
        else if (tier_name == "bronze_2")
        {
            return "브론즈2";
        }
        else if (tier_name == "bronze_1")
        {
            return "브론즈1";
        }
        else if (tier_name == "introduction_1")
        {
            return "입문자";
        }

        return "-";
    }
}
