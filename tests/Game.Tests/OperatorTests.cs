/*
 * Tests the operator flows from the lobby against the server shared through ServerFixture.
 * OpenLobby clicks through the start scene itself, then closes the grow-up package popup. Each
 * test opens the operator scene or the skill popup and checks labels, OperatorDataManager fields
 * and the server's recorded Requests. Answers that shape the operator data load are set before
 * OpenLobby. Counting matching Requests shows how often a request went out, including zero when
 * the client refuses on its own.
 */
using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Screen;

namespace Game.Tests
{
    /// <summary>
    /// The operators on the server stand-in's data: the first choice of an operator (the list, an
    /// operator's info, the choice sent, the lobby and the operator scene with it), the main
    /// operator changed, a locked one bought (and refused over the player's lon) or opened by rank and
    /// made the main operator from its details, the active skill
    /// used from the lobby (and refused during its cool time), the mission notices.
    /// </summary>
    public class OperatorTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Start-scene paths begin at UIRoot with no scene name in front, unlike the operator and
        /// lobby paths.
        /// </summary>
        private const string CENTER = "UIRoot/AnchorCenter/";
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string OPERATOR = "OperatorScene/UI Root/";
        /// <summary>
        /// The server is shared by all tests in the class through the fixture.
        /// </summary>
        private readonly GameServerStandIn server;

        public OperatorTests(ServerFixture fixture)
        {
            server = fixture.Server;
            // This runs before every test because xUnit builds a new instance each time. Answers
            // set by one test, such as the replaced first data load, therefore do not reach the
            // next.
            server.ClearAnswers();
        }

        [Fact]
        public void FirstOperatorIsChosen()
        {
            // This first-load answer puts the player in the first-choice state. The second answer
            // is what the server returns once the choice is sent.
            server.SetAnswer("page/Operator/operatorFirstDataLoad.aspx", Answer("operator-first-select.json"));
            server.SetAnswer("page/Operator/operatorSelectUpdate.aspx", Answer("operator-first-selected.json"));
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonOperator");
                Assert.Equal("세라", Label(session, OPERATOR + "OperatorFirstSelect/OperatorList/Operator1/NameLabel"));
                Assert.Equal("리나", Label(session, OPERATOR + "OperatorFirstSelect/OperatorList/Operator2/NameLabel"));
                Click(session, OPERATOR + "OperatorFirstSelect/OperatorList/Operator2");
                Assert.Equal("화성 / 19 / 160cm", Label(session, OPERATOR + "OperatorFirstInfo/InfoPanel/ProfileLabel"));
                Assert.Equal("루나 보급", Label(session, OPERATOR + "OperatorFirstInfo/InfoPanel/ActiveSkill/NameLabel"));
                Click(session, OPERATOR + "OperatorFirstInfo/Buttons/SelectButton");
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 600), "MainScene loaded");
                // Exactly one select request is expected, so a repeated send on the confirm would
                // fail here.
                Assert.Equal(1, server.Requests.Count(r => r.Contains("operatorSelectUpdate")));
                // Single also checks that exactly one operator is marked selected after the
                // choice.
                Assert.Equal(2, OperatorDataManager.Ins.playerOperator.Single(x => x.is_select == 1).operator_uid);
                string picture = "MainScene/UIRoot/AnchorBottomLeft/PF_MainOperatorInfo/Body/Spr_Operator";
                // The lobby picture's sprite is named after the chosen operator's uid, 2. The
                // null-conditional keeps the wait going while the picture does not exist yet.
                Assert.True(session.RunUntil(() => PlayerSession.Find(picture)?.GetComponent<UISprite>().spriteName == "2", 600), "the chosen operator in the lobby");
                // Once an operator is chosen, the same menu button opens the costume selection
                // instead of the first-choice list, which the next label check relies on.
                session.Step(60);
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonOperator");
                Assert.Equal("리나", Label(session, OPERATOR + "OperatorCostumeSelect/OperatorShow/NameLabel"));
            }
        }

        [Fact]
        public void MainOperatorChangesAndALockedOneIsBought()
        {
            using (PlayerSession session = OpenLobby())
            {
                // Items of this grid are addressed by this path with a "#n" suffix, as with #2 and
                // #3 below.
                string grid = OPERATOR + "OperatorCostumeSelect/CostumeList/ScrollView/Grid/PF_OperatorCostumeItem(Clone)";
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonOperator");
                Assert.Equal("세라", Label(session, OPERATOR + "OperatorCostumeSelect/OperatorShow/NameLabel"));
                Click(session, grid + "#2");
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                // The change is confirmed through OperatorDataManager's mainOperator, not only
                // through the label that follows.
                Assert.True(session.RunUntil(() => OperatorDataManager.Ins.mainOperator.operator_uid == 2, 300), "main operator changed");
                Assert.Equal("리나", Label(session, OPERATOR + "OperatorCostumeSelect/OperatorShow/NameLabel"));

                Click(session, grid + "#3");
                Assert.Equal("유나", Label(session, OPERATOR + "OperatorDetailInfo/InfoPanel/NameLabel"));
                Click(session, OPERATOR + "OperatorDetailInfo/Buttons/UnlockButton");
                Assert.Equal("30", Label(session, TOP + "PF_OperatorBuyPopup(Clone)/Notice/Price/Label"));
                Click(session, TOP + "PF_OperatorBuyPopup(Clone)/Buttons/ConfirmButton");
                Assert.Equal(Message.Ins.OPERATOR_BUY_SUCCESS, Label(session, TOP + "pfCommonPopup(Clone)/Popup/Label_Message"));
                // Single throws if uid 3 is missing or repeated; is_lock 0 marks the bought
                // operator as unlocked.
                Assert.Equal(0, OperatorDataManager.Ins.playerOperator.Single(x => x.operator_uid == 3).is_lock);
            }
        }

        [Fact]
        public void RankUnlockThenMainSelectFromTheDetail()
        {
            server.SetAnswer("page/Operator/operatorFirstDataLoad.aspx", Answer("operator-rank-unlock.json"));
            server.SetAnswer("page/Operator/operatorSelectUpdate.aspx", Answer("operator-select-third.json"));
            using (PlayerSession session = OpenLobby())
            {
                string detail = OPERATOR + "OperatorDetailInfo/Buttons/";
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonOperator");
                Click(session, OPERATOR + "OperatorCostumeSelect/CostumeList/ScrollView/Grid/PF_OperatorCostumeItem(Clone)#3");
                // With the rank-unlock data, the unlock button shows a rank requirement instead of
                // a price.
                Assert.Equal("Rank.4", Label(session, detail + "UnlockButton/Label"));
                Click(session, detail + "UnlockButton");
                Assert.Equal(Message.Ins.OPERATOR_SELECT_NOTICE_LV30, Label(session, TOP + "pfCommonPopup(Clone)/Popup/Label_Message"));
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                // Dump is searched for the success text, so the check passes wherever in the scene
                // that message appears.
                Assert.True(session.RunUntil(() => PlayerSession.Dump().Contains(Message.Ins.OPERATOR_OPEN_SUCCESS), 300), "opened by rank");
                // The popup is closed before MainSelectButton is clicked, since it sits over the
                // detail panel.
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                Click(session, detail + "MainSelectButton");
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.True(session.RunUntil(() => OperatorDataManager.Ins.mainOperator.operator_uid == 3, 300), "main operator chosen");
                Assert.Equal("유나", Label(session, OPERATOR + "OperatorCostumeSelect/OperatorShow/NameLabel"));
            }
        }

        [Fact]
        public void PriceOverLonAsksToCharge()
        {
            server.SetAnswer("page/Operator/operatorFirstDataLoad.aspx", Answer("operator-price-over-lon.json"));
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonOperator");
                Click(session, OPERATOR + "OperatorCostumeSelect/CostumeList/ScrollView/Grid/PF_OperatorCostumeItem(Clone)#3");
                Click(session, OPERATOR + "OperatorDetailInfo/Buttons/UnlockButton");
                Assert.Equal(Message.Ins.OPERATOR_BUY_NOT_ENOUGH_LON, Label(session, TOP + "pfCommonPopup(Clone)/Popup/Label_Message"));
                // The refusal happens on the client: no operatorUnlock request may reach the
                // server.
                Assert.Equal(0, server.Requests.Count(r => r.Contains("operatorUnlock")));
            }
        }

        [Fact]
        public void ActiveSkillIsUsedOnceThenWaits()
        {
            using (PlayerSession session = OpenLobby())
            {
                string skill = "MainScene/UIRoot/AnchorBottomRight/buttonOperatorSkill";
                Click(session, skill);
                Assert.Equal("긴급 보급", Label(session, TOP + "PF_OperatorActiveSkillUsePopup(Clone)/Title/Label"));
                Click(session, TOP + "PF_OperatorActiveSkillUsePopup(Clone)/Buttons/ConfirmButton");
                // Success is detected by the item message appearing anywhere in the dumped scene.
                Assert.True(session.RunUntil(() => PlayerSession.Dump().Contains(Message.Ins.OPERATOR_ITEM_GET_MENT), 300), "skill used");
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                // Step(10) lets the popup close before the skill button is clicked again.
                session.Step(10);
                Click(session, skill);
                Assert.True(session.RunUntil(() => PlayerSession.Dump().Contains(Message.Ins.OPERATOR_SKILL_USE_IMPASSBLE), 300), "cool time refused");
                // A single use request proves the second click was refused by the client during
                // the cool time, without asking the server.
                Assert.Equal(1, server.Requests.Count(r => r.Contains("operatorActiveSkillUse")));
            }
        }

        [Fact]
        public void MissionNoticesAreAnnouncedInTurn()
        {
            server.SetAnswer("page/Operator/getOperatorRecordMission.aspx", Answer("operator-notices.json"));
            using (PlayerSession session = OpenLobby())
            {
                string panel = TOP + "PF_OperatorNoticePopup(Clone)/OperatorPanel/";
                // The lobby greeting comes from the same notices answer as the popup.
                Assert.Equal("어서 오세요, 함장님.", Label(session, "MainScene/UIRoot/AnchorBottomLeft/PF_MainOperatorInfo/Task/Label_Text"));
                // The expected text keeps NGUI colour tags and a newline, since Label returns the
                // raw label text.
                Assert.Equal("[FFFF00]첫 출격 달성![-]\n축하드려요, 함장님!", Label(session, panel + "Text"));
                Click(session, panel + "Buttons/ConfirmButton");
                // Confirming the first notice replaces the panel's text with the second instead of
                // closing the popup.
                Assert.True(session.RunUntil(() => Label(session, panel + "Text").Contains("카드 10장 수집"), 120), "second notice");
                Click(session, panel + "Buttons/ConfirmButton");
                // After the last notice, confirming closes the popup, so its path stops resolving.
                Assert.True(session.RunUntil(() => PlayerSession.Find(TOP + "PF_OperatorNoticePopup(Clone)") == null, 120), "popup closed");
            }
        }

        /// <summary>
        /// Unlike LobbyTests, which reuses StartSceneTests.LogIn, this walks the start scene's
        /// clicks itself and does not wait for MainScene before closing the package popup.
        /// </summary>
        private PlayerSession OpenLobby()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            session.LoadScene("StartScene");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
            // The guest button starts the login; the warning and server-select clicks that follow
            // must come in this order.
            Click(session, CENTER + "buttonGuest");
            Click(session, CENTER + "pfLoginWarning(Clone)/buttonOK");
            Click(session, CENTER + "pfServerSelect(Clone)/StartButton");
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            return session;
        }
    }
}
