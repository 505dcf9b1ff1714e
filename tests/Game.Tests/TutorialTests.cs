using System.IO;
using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The prologue at the first start, the tutorial of a new player (its gacha chapter, the skip and
    /// the pointer's guard against a second tap) and the help pages, on the server stand-in's data.
    /// </summary>
    public class TutorialTests : IClassFixture<ServerFixture>
    {
        private const string CENTER = "UIRoot/AnchorCenter/";
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string GACHA = "GachaScene/UIRoot/";
        private const string LIST = "UIRoot/AnchorCenter/PF_CardList/CardListPanel/CardListTable/";
        private const string BACK_POINTER = "UIRoot/AnchorTopLeft/PF_TopInfoMain(Clone)/ButtonCardDeckBack/spriteClick";
        private const string DIALOGUE = TOP + "tutorial_dialogue/Content";
        private const string POINTER = "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonGacha/spriteClick";
        private readonly GameServerStandIn server;

        public TutorialTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        /// <summary>
        /// The prologue plays while the asset bundles load, then keeps its version so that it is
        /// not played again.
        /// </summary>
        [Fact]
        public void ProloguePlaysAtTheFirstStart()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                session.LoadScene("StartScene");
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
                Assert.NotNull(session.WaitFor(CENTER + "pfPrologueNew(Clone)", 600, 1));
                Assert.False(SceneManager.Ins.isPrologueDone);
                Assert.True(session.RunUntil(() => SceneManager.Ins.isPrologueDone, 3000), "prologue done");
                Assert.Equal(1, PlayerPrefs.GetInt("prologue_version"));
            }
        }

        /// <summary>
        /// Chapter 2: the dialogue, then the pointer leads to the gacha, the tutorial's three card
        /// draw and saves chapter 3; a second tap on the pointer during a step is refused.
        /// </summary>
        [Fact]
        public void TutorialLeadsThroughTheGachaChapter()
        {
            using (PlayerSession session = OpenTutorial())
            {
                Assert.Equal("카드를 뽑아 전력을 보강하세요.", Label(session, TOP + "tutorial_dialogue/Content/ContentData/Label/ContentLabel"));
                Click(session, TOP + "tutorial_dialogue/Content");
                Click(session, TOP + "tutorial_dialogue/Content");
                GameObject pointer = session.WaitFor(POINTER, 600, 60);
                Assert.NotNull(pointer);
                UICamera.Click(pointer);
                UICamera.Click(pointer);
                Assert.Equal(1, TutorialDataManager.Ins.subIndex);
                Assert.True(session.RunUntil(() => session.SceneName == "GachaScene", 600), "moved to GachaScene");
                Click(session, GACHA + "AnchorCenter/GameObjectForSideMenu/SideMenu/Grid/PF_SideMenu(Clone)#3/spriteClick");
                Assert.Equal("튜토리얼 3회", Label(session, TOP + "PF_GachaConfirm(Clone)/Confirm/labelTitle"));
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk/spriteClick");
                Assert.Equal("1 / 3", Label(session, TOP + "PF_GaChaResult(Clone)/Gacha/labelCardCount"));
                Assert.NotNull(session.WaitFor(TOP + "PF_GaChaResult(Clone)/Gacha/Button_Ok/spriteClick", 600, 10));
                Assert.Equal(3, TutorialDataManager.Ins._tutorialID);
                Assert.Contains(server.Requests, r => r.StartsWith("POST page/Tutorial/setTutorial.aspx 200"));
            }
        }

        /// <summary>
        /// Chapters 0, 0_1 and 1: the first dialogue starts the demo battle; after its win chapter 1
        /// is saved, the lobby's dialogue saves chapter 2 and the gacha chapter begins.
        /// </summary>
        [Fact]
        public void TutorialPlaysTheDemoBattleAndComesBack()
        {
            using (PlayerSession session = OpenTutorial("user-tutorial-demo.json"))
            {
                Click(session, TOP + "tutorial_dialogue/Content");
                Assert.True(session.RunUntil(() => session.SceneName == "BattleScene", 600), "demo battle");
                Assert.Equal(State.BATTLE_TYPE.TUTORIAL_DEMO, BattleDataManager.Ins.battleType);
                Assert.True(session.RunUntil(() => DialogueText() == "모의 전투 완료. 함선으로 귀환합니다.", 8000), "demo battle won");
                Assert.Equal(1, TutorialDataManager.Ins._tutorialID);
                Click(session, TOP + "tutorial_dialogue/Content");
                Assert.True(session.RunUntil(() => session.SceneName == "MainScene" && DialogueText() == "함장님, 전력을 보강할 시간입니다.", 1200), "chapter 1");
                Click(session, TOP + "tutorial_dialogue/Content");
                Assert.True(session.RunUntil(() => DialogueText() == "카드를 뽑아 전력을 보강하세요.", 600), "chapter 2");
                Assert.Equal(2, TutorialDataManager.Ins._tutorialID);
            }
        }

        /// <summary>
        /// Chapter 4, the first mission: the pointer leads from the lobby through the planet, the
        /// map's first area and the ready screen into the battle, then through its rewards and
        /// result (saving chapter 5) and the map's home button back to the lobby.
        /// </summary>
        [Fact]
        public void TutorialLeadsThroughTheFirstMission()
        {
            const string ready = "MissionSelectScene/UIRoot/AnchorCenter/PF_ReadyToBattle2(Clone)/ReadyToBattle/";
            const string pointer = TOP + "PF_TutorialButton(Clone)/spriteClick";
            using (PlayerSession session = OpenTutorial("user-tutorial-mission.json"))
            {
                foreach (string path in new[] { DIALOGUE, pointer, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMainStory/spriteClick",
                    TOP + "PF_Planet(Clone)/ButtonAres/spriteClick", "MissionSelectScene/UIRoot/AnchorTop/NORMAL310101/341101/spriteClick",
                    ready + "EnemyInfoPanel/Button/NextButton/spriteClick", ready + "FriendListPanel/Button/StartButton/spriteClick", DIALOGUE,
                    pointer, pointer, TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Confirm/spriteClick" })
                {
                    Click(session, path);
                }
                Assert.True(session.RunUntil(() => DialogueText() == "승리했습니다. 로비로 돌아갑니다.", 600), "mission won");
                Assert.Equal(5, TutorialDataManager.Ins._tutorialID);
                Click(session, DIALOGUE);
                Click(session, "MissionSelectScene/UIRoot/AnchorBottomRight/MissionMenu/buttonHome/spriteClick");
                Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 600), "back in the lobby");
            }
        }

        /// <summary>
        /// Chapter 3: the pointer leads to the card deck; the new card 002 dragged into slot 6 goes
        /// on, and the pointer on the back button saves the deck and chapter 4, which the lobby,
        /// reading the player's data again, then plays.
        /// </summary>
        [Fact]
        public void TutorialLeadsThroughTheCardDeckChapter()
        {
            using (PlayerSession session = OpenTutorial("user-tutorial-deck.json", true))
            {
                Click(session, TOP + "tutorial_dialogue/Content");
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonCardDeck/spriteClick");
                DragToSlot(session, "002", "CardSlot_6");
                Assert.True(session.RunUntil(() => DialogueText() == "편성 완료. 로비로 돌아갑니다.", 600), "dialogue: " + DialogueText());
                // The server keeps the chapter saved: the player's data now has chapter 4.
                server.SetAnswer("page/User/getUserData.aspx", Screen.Answer("user-tutorial-mission.json"));
                Click(session, BACK_POINTER);
                Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 600), "back in the lobby");
                Assert.Equal(4, TutorialDataManager.Ins._tutorialID);
                Assert.Equal(2, CardDeckDataManager.Ins.cardDeckInfoList[0].ps_cardUid[6]);
                Assert.True(session.RunUntil(() => DialogueText() == "아레스 행성으로 출격합니다.", 600), "chapter 4: " + DialogueText());
            }
        }

        /// <summary>
        /// Chapters 6 and 6_1: cards 003 and 004 dragged into slots 1 and 2, then the back pointer
        /// saves the tutorial as done (7) and the last dialogue shows.
        /// </summary>
        [Fact]
        public void TutorialEndsWithTheSecondCardDeckChapter()
        {
            using (PlayerSession session = OpenTutorial("user-tutorial-deck6.json", true))
            {
                Click(session, TOP + "tutorial_dialogue/Content");
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonCardDeck/spriteClick");
                DragToSlot(session, "003", "CardSlot_1");
                Assert.Equal(State.TUTORIAL_CHAPTER.TUTORIAL_6_1, TutorialDataManager.Ins.currentChapter);
                DragToSlot(session, "004", "CardSlot_2");
                Click(session, BACK_POINTER);
                Assert.True(session.RunUntil(() => DialogueText() == "튜토리얼을 마쳤습니다. 건투를 빕니다, 함장님.", 600), "dialogue: " + DialogueText());
                Assert.Equal(7, TutorialDataManager.Ins._tutorialID);
                Assert.Equal(new[] { 3, 3, 4 }, CardDeckDataManager.Ins.cardDeckInfoList[0].ps_cardUid.Take(3));
            }
        }

        /// <summary>
        /// The tutorial's close button saves the tutorial as done (7) and removes it.
        /// </summary>
        [Fact]
        public void TutorialSkipSavesItDone()
        {
            using (PlayerSession session = OpenTutorial())
            {
                Click(session, TOP + "PF_TutorialButton(Clone)/buttonClose");
                Assert.True(session.RunUntil(() => PlayerSession.Find(TOP + "PF_TutorialButton(Clone)") == null, 600), "tutorial removed");
                Assert.Equal(7, TutorialDataManager.Ins._tutorialID);
            }
        }

        /// <summary>
        /// The gacha's help button opens the help pages; its one page closes on the tap.
        /// </summary>
        [Fact]
        public void HelpPagesOpenAndClose()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                LogIn(session);
                Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonGacha");
                Click(session, GACHA + "AnchorCenter/GameObjectForSummonGachaSideMenu/buttonCommonHelp");
                GameObject page = session.WaitFor(TOP + "PF_HelpCommon(Clone)/HelpPage1", 600, 10);
                Assert.Equal("piece1", page.GetComponent<UISprite>().spriteName);
                Click(session, TOP + "PF_HelpCommon(Clone)/InfoButton");
                Assert.True(session.RunUntil(() => PlayerSession.Find(TOP + "PF_HelpCommon(Clone)") == null, 60), "help closed");
            }
        }

        // A new player in the tutorial's chapter of the user answer (the gacha chapter by default), in the lobby;
        // aNewCards: the new player's cards 1..4 and deck, for the card deck chapters.
        private PlayerSession OpenTutorial(string aUser = "user-tutorial-gacha.json", bool aNewCards = false)
        {
            server.SetAnswer("page/User/getUserData.aspx", Screen.Answer(aUser));
            if (aNewCards)
            {
                server.SetAnswer("page/CardDeck/getPlayerCardList.aspx", Screen.Answer("cards-tutorial.json"));
                server.SetAnswer("page/CardDeck/getNormalCardDeck.aspx", Screen.Answer("deck-tutorial.json"));
            }
            PlayerSession session = PlayerSession.Start(null, server);
            LogIn(session);
            Assert.NotNull(session.WaitFor(TOP + "PF_TutorialButton(Clone)/buttonClose", 600, 60));
            return session;
        }

        private static void LogIn(PlayerSession session)
        {
            session.LoadScene("StartScene");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
            Click(session, CENTER + "buttonGuest");
            Click(session, CENTER + "pfLoginWarning(Clone)/buttonOK");
            Click(session, CENTER + "pfServerSelect(Clone)/StartButton");
        }

        // Drags the highlighted list card aCard into the deck slot aSlot, as the chapter asks.
        private static void DragToSlot(PlayerSession session, string aCard, string aSlot)
        {
            Assert.NotNull(session.WaitFor(LIST + aCard + "/PF_TutorialCardSelect(Clone)", 600, 10));
            UICamera.Drag(PlayerSession.Find(LIST + aCard), PlayerSession.Find("UIRoot/AnchorCenter/CardDeckInfo/" + aSlot + "/pf_CardMini"));
        }

        private static string DialogueText()
        {
            GameObject go = PlayerSession.Find(TOP + "tutorial_dialogue/Content/ContentData/Label/ContentLabel");
            return go == null ? null : go.GetComponent<UILabel>().text;
        }

        private static string Label(PlayerSession session, string aPath)
        {
            GameObject go = session.WaitFor(aPath, 600, 10);
            Assert.True(go != null, "shown: " + aPath);
            return go.GetComponent<UILabel>().text;
        }

        private static void Click(PlayerSession session, string aPath)
        {
            // An object that leaves while the screen settles (one being replaced) is waited for again.
            Assert.True(session.RunUntil(() => session.WaitFor(aPath, 8000, 60) != null, 5), "shown: " + aPath);
            session.Click(aPath);
        }
    }
}
