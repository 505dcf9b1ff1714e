/*
 * Drives the lobby as a player would, clicking object paths and reading labels, with the server
 * answering from the shared fixture. Each test opens its own session through OpenLobby, which
 * walks the start scene's consent, guest login and server choice and then closes the lobby popup,
 * so every test begins on the main scene. A test that needs a different quest or mission answer
 * sets it on the server before the session opens and clears it at the end. The constructor clears
 * the answers as well, so an override from an earlier test does not reach the next one.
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
    /// The lobby's card book, card collection and card stories on the server stand-in's data: the
    /// book's class filter and an owned card's details (an unopened story shows the tooltip), a
    /// completed card box and story box claimed (a box short of a card keeps its button off), and
    /// a card story read with next, log and skip.
    /// </summary>
    public class BookTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Start scene root: only the login steps in OpenLobby use it.
        /// </summary>
        private const string CENTER = "UIRoot/AnchorCenter/";
        /// <summary>
        /// Popups opened through the scene manager hang under this root, not under the scene's own,
        /// so the paths of the detail, reward, dialogue and result popups start here.
        /// </summary>
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string COLLECTION = TOP + "PF_CardCollection_Popup(Clone)/Main/";
        private readonly GameServerStandIn server;

        /// <summary>
        /// xUnit builds a new instance for each test while the fixture's server is shared across
        /// the class, so clearing here also drops an answer left behind by a test whose assertions
        /// threw before its own ClearAnswers.
        /// </summary>
        public BookTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void CollectionClaimsTheCompletedBoxes()
        {
            // Disposing the session at the end of the block keeps each test's session separate.
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonCardCollection");
                Assert.Equal("철벽", Label(session, COLLECTION + "CardSection/CardBox1/CardName_Label"));
                Assert.Equal("달성 [06FF00]1[FFFFFF]/2", Label(session, COLLECTION + "CardSection/CardBox1/Collect_Label"));
                // Box 1 has only one of its two cards, so its reward button's collider is off and
                // a click cannot reach it.
                Assert.False(PlayerSession.Find(COLLECTION + "CardSection/CardBox1/Reward_Button").GetComponent<BoxCollider>().enabled);

                // Box 2 is complete: claiming it shows the reward popup, adds id 2 to
                // CardClear_List and raises the completed count to 1 of 3.
                Click(session, COLLECTION + "CardSection/CardBox2/Reward_Button");
                Assert.Equal("x 10", Label(session, TOP + "PF_RewardGet(Clone)/spriteLabel/labelReward"));
                Assert.Contains(2, CardCollectionDataManager.Ins.CardClear_List);
                Assert.Equal("완성한 컬렉션    [FFFE00]1[FFFFFF]/3", Label(session, COLLECTION + "CompleteCollection_Button/CompleteCollection_Label"));
                Click(session, TOP + "PF_RewardGet(Clone)/buttonOK");

                Click(session, COLLECTION + "Story_Button");
                Assert.False(PlayerSession.Find(COLLECTION + "StorySection/StoryBox1/RewardCard_Button").GetComponent<BoxCollider>().enabled);
                // Story box 1's button is off, as card box 1's was; box 2's claim leaves 3 as the
                // only entry in StoryClear_List.
                Click(session, COLLECTION + "StorySection/StoryBox2/RewardCard_Button");
                Assert.Equal("바론", Label(session, TOP + "PF_RewardGet(Clone)/spriteLabel/labelReward"));
                Assert.Equal(new[] { 3 }, CardCollectionDataManager.Ins.StoryClear_List.ToArray());
                // Exactly one card-clear request is counted, so the story claim must not send
                // another.
                Assert.Equal(1, server.Requests.Count(r => r.Contains("Set_CardCollection_CardClear")));
            }
        }

        [Fact]
        public void BookFiltersAndOpensAnOwnedCard()
        {
            using (PlayerSession session = OpenLobby())
            {
                string book = "MainScene/UIRoot/AnchorCenter/PF_Book(Clone)/";
                string list = book + "spriteCardListBG/CardList/CardListTable/";
                Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonBook");
                Assert.NotNull(session.WaitFor(list + "1100011", 300, 5));
                // Card 1100021's frame is drawn grey (85, 85, 85), and the click on it below opens
                // no detail.
                Assert.Equal(new Color32(85, 85, 85, 255), (Color32)PlayerSession.Find(list + "1100021/CardMini/Spr_Frame").GetComponent<UISprite>().color);
                Click(session, book + "buttonMedic");
                // The medic filter is checked both ways: a medic card appears and the tanker card
                // 1100011 drops out of the list.
                Assert.True(session.RunUntil(() => PlayerSession.Find(list + "1100031") != null && PlayerSession.Find(list + "1100011") == null, 60));

                Click(session, book + "buttonTanker");
                Click(session, list + "1100021");
                // Gives the click frames to open a detail if it were going to, so the Null check
                // does not pass only because nothing has run yet.
                session.Step(10);
                Assert.Null(PlayerSession.Find(TOP + "PF_BookDetail(Clone)"));
                Click(session, list + "1100011");
                string detail = TOP + "PF_BookDetail(Clone)/";
                Assert.Equal("세라", Label(session, detail + "Left/PF_Card(Clone)/Label/Label_Name"));
                Assert.Equal("1500", Label(session, detail + "Right/cardStat/Hp/Label_Hp"));
                // With the default quest answer this story is not open, so the tooltip text is
                // searched for in the dump of the scene.
                Click(session, detail + "Right/Story/spriteCardStory1/ButtonStoryGo");
                Assert.True(session.RunUntil(() => PlayerSession.Dump().Contains(Message.Ins.CARD_STORY_NOT_OPEN), 60), "tooltip shown");
            }
        }

        [Fact]
        public void CardStoryReadsWithNextLogAndSkip()
        {
            // With this quest answer the same story button opens the dialogue rather than the
            // tooltip.
            server.SetAnswer("page/Quest/getPlayerQuestData.aspx", Screen.Answer("quest-card-story-clear.json"));
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonBook");
                Click(session, "MainScene/UIRoot/AnchorCenter/PF_Book(Clone)/spriteCardListBG/CardList/CardListTable/1100011");
                Click(session, TOP + "PF_BookDetail(Clone)/Right/Story/spriteCardStory1/ButtonStoryGo");
                string dialogue = TOP + "PF_Dialogue(Clone)/";
                Assert.Equal("세라의 맹세", Label(session, dialogue + "Title/TitleData/ChapterTitleLabel"));

                string content = dialogue + "Content/";
                Assert.Equal("세라", Label(session, content + "ContentData/Label/ChNameLabel"));
                // Two taps on the content advance the lines until the second speaker is shown.
                Click(session, dialogue + "Content");
                Click(session, dialogue + "Content");
                Assert.Equal("함장", Label(session, content + "ContentData/Label/ChNameLabel"));
                Click(session, content + "ContentData/ShowLogButton");
                Assert.Contains("그 맹세, 나도 함께 지키지.", Label(session, TOP + "PF_Dialogue_Log(Clone)/ScrollView/Label"));
                Click(session, TOP + "PF_Dialogue_Log(Clone)/ButtonClose");
                Click(session, content + "ContentData/SkipButton");
                // A few frames let the skip close the dialogue before its absence is checked.
                session.Step(5);
                Assert.Null(PlayerSession.Find(TOP + "PF_Dialogue(Clone)"));
            }
            // Reached only if every assertion above passes; otherwise the next constructor clears
            // the answers.
            server.ClearAnswers();
        }

        // From the card's details to its card story's next area (the first is cleared): the battle
        // runs as CARDSTORY, so the quest's last area plays its dialogue before the result.
        [Fact]
        public void CardStoryBattleFromTheBookPlaysTheLastAreasDialogue()
        {
            server.SetAnswer("page/Quest/getPlayerQuestData.aspx", Screen.Answer("quest-card-story-first.json"));
            server.SetAnswer("page/Mission/MissionStage.aspx", Screen.Answer("mission-card-story-first.json"));
            using (PlayerSession session = OpenLobby())
            {
                string center = "MissionSelectScene/UIRoot/AnchorCenter/";
                string ready = center + "PF_ReadyToBattle2(Clone)/ReadyToBattle/";
                Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonBook");
                Click(session, "MainScene/UIRoot/AnchorCenter/PF_Book(Clone)/spriteCardListBG/CardList/CardListTable/1100011");
                Click(session, TOP + "PF_BookDetail(Clone)/Right/Story/spriteCardStory1/ButtonStoryGo");
                // Here the story button leads to the mission select scene's area select, not to a
                // dialogue.
                Assert.Equal("기사의 무덤", Label(session, center + "PF_AreaSelect(Clone)/AreaInfo/labelAreaName"));
                Click(session, center + "PF_AreaSelect(Clone)/buttonReady");
                Click(session, ready + "DeckInfo/NextButton");
                // A friend is picked on the ready screen before the battle starts.
                Click(session, ready + "FriendListPanel/ScrollView/Grid/Friend2");
                Click(session, ready + "FriendListPanel/Button/StartButton");
                // The battle plays to its end inside this wait, and the dialogue must appear
                // before the result popup does.
                Assert.NotNull(session.WaitFor(TOP + "PF_Dialogue(Clone)/Content/ContentData/Label/ChNameLabel", 3000, 10));
                Assert.Equal(State.BATTLE_TYPE.CARDSTORY, BattleDataManager.Ins.battleType);
                Assert.Equal("스승님, 이제 편히 쉬세요.", Label(session, TOP + "PF_Dialogue(Clone)/Content/ContentData/Label/ContentLabel"));
                // One tap ends the last area's dialogue, which lets the result popup's confirm
                // button be clicked.
                Click(session, TOP + "PF_Dialogue(Clone)/Content");
                Click(session, TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Confirm");
                Assert.True(session.RunUntil(() => session.SceneName == "MissionSelectScene", 600), "back to the map");
            }
            server.ClearAnswers();
        }

        // The start's clicks, then the lobby's last popup closed.
        private PlayerSession OpenLobby()
        {
            // The session talks to the class's shared server, so the answers set just before it
            // opens apply.
            PlayerSession session = PlayerSession.Start(null, server);
            session.LoadScene("StartScene");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
            Click(session, CENTER + "buttonGuest");
            Click(session, CENTER + "pfLoginWarning(Clone)/buttonOK");
            Click(session, CENTER + "pfServerSelect(Clone)/StartButton");
            // The lobby opens with this popup over it, and it is closed so that the clicks of each
            // test reach the lobby.
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            return session;
        }
    }
}
