using System;
using System.IO;
using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Screen;

namespace Game.Tests
{
    /// <summary>
    /// The PVP zone from the lobby's gate (a rank 16 player): the lobby with the player's tier and
    /// decks and the opponents, the empty-deck check, the ranking, the revenge list and the P-point
    /// store.
    /// </summary>
    public class PvpTests : IClassFixture<ServerFixture>
    {
        private const string CENTER = "UIRoot/AnchorCenter/";
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string PVP = "PVPScene/UIRoot/PVPUIManager/";
        private const string ENEMY = PVP + "Main_Screen/BattleMatch_Panel/Enemy_List/Grid/PF_PVPBattleList_Cell(Clone)";
        private const string STORE = PVP + "PVPStore_Screen/StoreTab/SellItem_List/Grid/PF_PVPStoreItem_Cell(Clone)";
        private readonly GameServerStandIn server;

        public PvpTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
            server.SetAnswer("page/User/getUserData.aspx", Answer("user-rank16.json"));
        }

        /// <summary>
        /// The zone's lobby: tier and record from the player's score, two opponents, a deck chosen;
        /// the empty third deck is refused a fight with the code's own message.
        /// </summary>
        [Fact]
        public void LobbyDecksAndEmptyDeckCheck()
        {
            using (PlayerSession session = OpenPvp())
            {
                string record = PVP + "Main_Screen/Info_Panel/Record_Tab/";
                Assert.Equal("Bronze 3", Label(record + "Tier_Icon/Tier_Label"));
                Assert.Equal("3승 1패 [48FF00](75.0%)", Label(record + "Record_dynLabel"));
                Assert.Equal("50점 남음", Label(record + "RemainScore_dynLabel"));
                Assert.Equal("Vega", Label(ENEMY + "#2/Nick_Label"));

                Click(session, PVP + "Main_Screen/Info_Panel/DeckSelect_Tab/DeckSelect2_Button");
                Assert.Equal("440", Label(PVP + "Main_Screen/TotalPower/LabelTotalPower"));
                Assert.Equal(2, PVPDataManager.Ins.selectedPVPCardDeckNo);

                Click(session, PVP + "Main_Screen/Info_Panel/DeckSelect_Tab/DeckSelect3_Button");
                Click(session, ENEMY + "/BattleStart_Button");
                Assert.Equal(Message.Ins.PVP_SELECTED_DECK_NO_CARD, Popup(session));
            }
        }

        /// <summary>
        /// The ranking window and the attacks suffered, each a list of the server's rows.
        /// </summary>
        [Fact]
        public void RankingAndRevengeList()
        {
            using (PlayerSession session = OpenPvp())
            {
                Click(session, PVP + "Main_Screen/Button_Set/ViewRanking_Button");
                string rank = TOP + "PF_PVPRanking_Popup(Clone)/Ranking_List/Grid/PF_PVPRanking_Cell(Clone)";
                Assert.True(session.WaitFor(rank + "#3", 600, 10) != null, "three ranks");
                Assert.Equal("Rigel", Label(rank + "#2/NoInfoMode/labelNickName"));
                Click(session, TOP + "PF_PVPRanking_Popup(Clone)/Close_Button");

                Click(session, PVP + "Main_Screen/Button_Set/EnemyAttackRecord_Button");
                string attack = TOP + "PF_PVPEnemyAttack_Popup/EnemyAttack_List/Grid/PF_PVPEnemyAttack_Cell(Clone)";
                Assert.True(session.WaitFor(attack + "#2", 600, 10) != null, "two attacks");
                // The newest attack first.
                Assert.Equal("Vega", Label(attack + "/labelNickName"));
                Click(session, attack + "/Revenge_Button");
                Assert.True(session.WaitFor(TOP + "PF_PVPBattleReady_Screen(Clone)/Main/BattleStart_Button", 300, 10) != null, "ready screen");
            }
        }

        /// <summary>
        /// A store purchase: the confirmation, the server's answer, and its refusal for too few
        /// P-points shown with the code's own message.
        /// </summary>
        [Fact]
        public void StorePurchaseAndTooFewPoints()
        {
            using (PlayerSession session = OpenPvp())
            {
                Click(session, PVP + "Main_Screen/Button_Set/PVPStore_Button");
                Click(session, STORE + "/Buy_Button");
                Assert.Equal("파워캡슐 10개", Label(TOP + "PF_PVPShopConfirm(Clone)/Title_Label"));
                Click(session, TOP + "PF_PVPShopConfirm(Clone)/OK_Button");
                Assert.Equal(Message.Ins.PVP_PURCHASE_COMPLTE, Popup(session));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                session.Step(30);

                server.SetAnswer("page/PVP/Buy_PVPStoreItem.aspx", Answer("pvp-buy-short-points.json"));
                Click(session, STORE + "/Buy_Button");
                Click(session, TOP + "PF_PVPShopConfirm(Clone)/OK_Button");
                Assert.Equal(Message.Ins.PVP_PPOINT_SHORTAGE, Popup(session));
            }
        }

        /// <summary>
        /// A fight: the ready screen's start loads BattleScene with deck 1 against Orion's deck, the
        /// battle runs to its end, the PVP result reads Send_PVPBattleResult and leads back.
        /// </summary>
        [Fact]
        public void FightToResultAndBack()
        {
            using (PlayerSession session = OpenPvp())
            {
                Click(session, ENEMY + "/BattleStart_Button");
                Click(session, TOP + "PF_PVPBattleReady_Screen(Clone)/Main/BattleStart_Button");
                Assert.True(session.RunUntil(() => session.SceneName == "BattleScene", 600), "moved to BattleScene");
                string result = TOP + "PF_PVPBattleResult(Clone)/";
                Assert.NotNull(session.WaitFor(result + "ButtonSet/Confirm_Button", 6000, 10));
                Assert.Equal(State.BATTLE_TYPE.PVP, BattleDataManager.Ins.battleType);
                Assert.Equal(new[] { "1110021_S", "1110031_S" }, new[] { 0, 1 }.Select(i => PlayerSession.Find("BattleScene/UIRoot/AnchorRight/CardRight/Unit_p2_" + i + "/CardMini/Spr_Card").GetComponent<UISprite>().spriteName));
                Assert.True(session.RunUntil(() => Label(result + "ResultInfo/Score_dynLabel") == "1,270점 (+20점 상승)", 600), "score counted up");
                Click(session, result + "ButtonSet/Confirm_Button");
                Assert.True(session.RunUntil(() => session.SceneName == "PVPScene", 600), "back to PVPScene");
            }
        }

        /// <summary>
        /// A lost fight (the opponents' attack raised): the defeat marks the player's own units dead,
        /// walking Unit_p1_1.. up to the first one the battle did not make, and ends on the result
        /// with nothing thrown.
        /// </summary>
        [Fact]
        public void LostFightEndsOnTheResult()
        {
            server.SetAnswer("page/PVP/Load_EnemyUserInfo_List.aspx", Page("PVP", "Load_EnemyUserInfo_List.json").Replace("\"atk\": 300", "\"atk\": 30000"));
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                using (PlayerSession session = OpenPvp())
                {
                    Click(session, ENEMY + "/BattleStart_Button");
                    Click(session, TOP + "PF_PVPBattleReady_Screen(Clone)/Main/BattleStart_Button");
                    Assert.NotNull(session.WaitFor(TOP + "PF_PVPBattleResult(Clone)/ButtonSet/Confirm_Button", 6000, 10));
                    Assert.Equal("lose_text", PlayerSession.Find(TOP + "PF_PVPBattleResult(Clone)/ResultTitle/TitleMent_Spr").GetComponent<UISprite>().spriteName);
                    Assert.Equal(3, PlayerSession.Find("BattleScene/UIRoot/AnchorLeft/CardLeft").transform.childCount);
                }
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.DoesNotContain("Exception", log.ToString());
        }

        // The guest login, then the lobby's mission button and the gate's PVP button.
        private PlayerSession OpenPvp()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            session.LoadScene("StartScene");
            foreach (string path in new[] { "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy", "pfPrivacyAndTerm(Clone)/CheckBoxTerm",
                "pfPrivacyAndTerm(Clone)/buttonConfirm", "buttonGuest", "pfLoginWarning(Clone)/buttonOK", "pfServerSelect(Clone)/StartButton" })
            {
                Click(session, CENTER + path);
            }
            Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 3000), "moved to MainScene");
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            session.Step(60);
            Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMission");
            Click(session, TOP + "PF_Gate(Clone)/buttonPvP");
            Assert.True(session.RunUntil(() => session.SceneName == "PVPScene", 600), "moved to PVPScene");
            Assert.True(session.WaitFor(ENEMY + "#2", 600, 30) != null, "opponents listed");
            return session;
        }

        private static string Popup(PlayerSession session)
        {
            string path = TOP + "pfCommonPopup(Clone)/Popup/Label_Message";
            Assert.True(session.RunUntil(() => !string.IsNullOrEmpty(Label(path)), 600), "popup shown");
            return Label(path);
        }

        private static string Label(string path)
        {
            GameObject go = PlayerSession.Find(path);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }
    }
}
