/*
 * Drives the lobby scene through xUnit tests. Each test builds a PlayerSession against the server
 * shared through ServerFixture and may first replace a server answer. EnterLobby then logs in and
 * closes the package popup. The test clicks scene objects by their hierarchy paths and checks
 * labels, sprites, child counts, data-manager fields and common-popup messages. Answers the lobby
 * reads during its Start must be set before EnterLobby. Answers set mid-test (the messenger case)
 * only change the requests that follow.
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
    /// The lobby's jobs (MainScene): log in through the start, close the package popup that opens
    /// once the lobby's Start is done, then click as a player does, on the server stand-in's data.
    /// </summary>
    public class LobbyTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Windows and popups opened over any scene appear as clones under this top panel, so paths
        /// built from TOP reach them whichever scene is loaded.
        /// </summary>
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string MENU = "MainScene/UIRoot/AnchorBottomRight/";
        /// <summary>
        /// The common popup's message label; tests wait for it to appear, then compare it with the
        /// game's own Message.Ins texts rather than literal strings.
        /// </summary>
        private const string POPUP = TOP + "pfCommonPopup(Clone)/Popup/Label_Message";
        /// <summary>
        /// One server object serves every test in the class, because xUnit shares a class fixture
        /// across them.
        /// </summary>
        private readonly GameServerStandIn server;

        /// <summary>
        /// xUnit creates a new instance for each test, so this constructor runs before every test.
        /// </summary>
        public LobbyTests(ServerFixture fixture)
        {
            server = fixture.Server;
            // Without this, an answer set by one test would reach later tests through the shared
            // server. For example, the rank-16 user answer from the raid test would make the raid
            // button appear where MainPageShowsTopInfoAndServerBadges asserts it is absent.
            server.ClearAnswers();
        }

        [Fact]
        public void MainPageShowsTopInfoAndServerBadges()
        {
            // The using block disposes the session even when an assertion throws mid-test.
            using (PlayerSession session = EnterLobby())
            {
                string info = "MainScene/UIRoot/AnchorTopLeft/PF_TopInfoMainScene(Clone)/";
                Assert.Equal("Pilot", Text(info + "UserInfo/Label_Name"));
                // The expected text holds a newline inside the label, so rank and number must
                // match exactly, line break included.
                Assert.Equal("Rank\n4", Text(info + "UserInfo/Label_Level"));
                Assert.Equal("12,000", Text(info + "Luna/Label"));
                // Text returns the raw label text, so the NGUI colour code inside it is part of
                // the expected string.
                Assert.Equal("33/[FFF800]33", Text(info + "PowerCapsule/Label"));
                Assert.Equal("1,320", Text(MENU + "TotalPower/LabelTotalPower"));
                // CountNotice: 2 unread, 1 request; a gacha ticket; a finished quest; station rewards.
                foreach (string badge in new[] { "sideMenu/buttonFriend", "mainMenu/buttonGacha", "buttonTask", "buttonStation" })
                {
                    // A badge counts as shown when its NoticeIcon child exists, not by any label.
                    Assert.NotNull(PlayerSession.Find(MENU + badge + "/NoticeIcon"));
                }
                // With the default user data the raid button is not created at all; the next test
                // supplies the data that makes it appear.
                Assert.Null(PlayerSession.Find(MENU + "buttonRaid"));
                Click(session, MENU + "buttonBannerEvent");
                // WaitFor returns the object once the path resolves; a null result fails the
                // assertion.
                Assert.NotNull(session.WaitFor(TOP + "PF_EventPopup(Clone)", 300, 1));
                Click(session, MENU + "sideMenu/buttonFriend");
                // RunUntil reports whether the condition became true within its bound, so a false
                // result means the scene never switched.
                Assert.True(session.RunUntil(() => session.SceneName == "FriendScene", 600));
            }
        }

        [Fact]
        public void MainPageShowsTheRaidButtonWhenTheSeasonIsOpen()
        {
            // The raid season is checked from rank 15.
            server.SetAnswer("page/User/getUserData.aspx", Answer("user-rank16.json"));
            // Both answers are set before EnterLobby, because the lobby reads the user data and
            // the season check while it starts.
            server.SetAnswer("page/Main/getRaidSeasonCheckForMainScene.aspx", Answer("raid-season-open.json"));
            using (PlayerSession session = EnterLobby())
            {
                // The open season is checked in BattleDataManager's flag as well as on screen.
                Assert.True(BattleDataManager.Ins.isRaidOpen);
                Assert.Equal("3", Text(MENU + "buttonRaid/LonfuelInfo/Label"));
                Click(session, MENU + "buttonRaid");
                Assert.True(session.RunUntil(() => session.SceneName == "RaidLobbyScene", 600));
            }
        }

        [Fact]
        public void NoticePopupPagesThroughItsNotices()
        {
            using (PlayerSession session = EnterLobby())
            {
                string notice = "MainScene/UIRoot/AnchorCenter/NoticePopupFullScreen/";
                string banner = notice + "NoticePopup/PopupListScrollView/Grid/MainSprite";
                Click(session, banner);
                // Step(10) gives the popup time to react to the click before the sprite name is
                // read.
                session.Step(10);
                Assert.Equal("notice_event_01", GameObject.Find(banner).GetComponent<UISprite>().spriteName);
                Click(session, notice + "BottomBar/Button/NextButton");
                session.Step(10);
                Assert.Equal("notice_update_02", GameObject.Find(banner).GetComponent<UISprite>().spriteName);
                Click(session, notice + "BottomBar/Button/NextButton");
                session.Step(10);
                // After the second notice, NextButton closes the whole full-screen popup instead
                // of showing a third page, so its root path no longer resolves.
                Assert.Null(PlayerSession.Find(notice));
            }
        }

        [Fact]
        public void DayTaskClaimsAFinishedQuestAndChecksTheFriendPointCap()
        {
            using (PlayerSession session = EnterLobby())
            {
                string list = TOP + "PF_DayTask(Clone)/spriteListBG/";
                Click(session, MENU + "buttonTask");
                Assert.NotNull(session.WaitFor(list + "QuestList/Grid/PF_TaskList(Clone)", 300, 10));
                // The quest grid is expected to hold three rows from the default day-task data.
                Assert.Equal(3, GameObject.Find(list + "QuestList/Grid").transform.childCount);
                Click(session, list + "QuestList/Grid/PF_TaskList(Clone)/spriteRewardBG/buttonReward");
                Assert.NotNull(session.WaitFor(TOP + "PF_RewardGet(Clone)/buttonOK", 600, 60));
                Assert.Equal("x 1,000", Text(TOP + "PF_RewardGet(Clone)/spriteLabel/labelReward"));
                // Single throws if task 821001 is missing or repeated, so this also checks the
                // list holds it exactly once.
                Assert.Equal(1, DayTaskDataManager.Ins.playerDayTaskQuestList.Single(r => r.task_id == 821001).task_complete);

                // The finished mission gives 800 FP; 300 + 800 passes the cap of 1,000.
                Click(session, TOP + "PF_DayTask(Clone)/Buttons/buttonMission");
                Click(session, list + "MissionList/Grid/PF_TaskList(Clone)/spriteRewardBG/buttonReward");
                // The refused claim shows the common popup instead of PF_RewardGet, so the wait is
                // on the popup's message.
                Assert.True(session.RunUntil(() => PlayerSession.Find(POPUP) != null, 300));
                Assert.Equal(Message.Ins.DAY_TASK_FP_OVER, Text(POPUP));
            }
        }

        [Fact]
        public void AttendanceBoardShowsTheMonthFromTheEventData()
        {
            using (PlayerSession session = EnterLobby())
            {
                // Attendance counted at login (rt_type 1): the board opens by itself.
                string board = TOP + "PF_Attendance(Clone)/";
                // The label is compared with the exact localized text the game builds from the
                // attendance data.
                Assert.Equal("3일째 획득 가능", Text(board + "BestReward/spriteLabelBG/labelGetDate"));
                Transform table = GameObject.Find(board + "DailyCheck/scrollViewList/Table").transform;
                Assert.Equal(3, table.childCount);
                Assert.Equal("x1,000", table.GetChild(0).Find("LabelRewardAmount").GetComponent<UILabel>().text);
                // Only the second of the three rows is checked for the today sprite.
                Assert.Equal("attendance_icon_today", table.GetChild(1).Find("spriteAttendance").GetComponent<UISprite>().spriteName);
            }
        }

        [Fact]
        public void AttendanceAlreadyCountedOpensOnlyFromItsButton()
        {
            // The answer is set before login, so the board does not open automatically when the
            // lobby starts.
            server.SetAnswer("page/Event/getEventAttendance.aspx", Answer("attendance-already-counted.json"));
            using (PlayerSession session = EnterLobby())
            {
                Assert.Null(PlayerSession.Find(TOP + "PF_Attendance(Clone)"));
                Click(session, MENU + "buttonAttendance");
                Assert.NotNull(session.WaitFor(TOP + "PF_Attendance(Clone)/BestReward/spriteLabelBG/labelGetDate", 300, 10));
            }
        }

        [Fact]
        public void MessengerListsNotesAndClaimsAFinishedMission()
        {
            using (PlayerSession session = EnterLobby())
            {
                string grid = TOP + "PF_Messenger(Clone)/spriteListBG/TaskList/Grid";
                Click(session, MENU + "buttonMessenger");
                Assert.NotNull(session.WaitFor(grid + "/PF_MessengerList(Clone)/FinalRewardButton", 300, 10));
                Assert.Equal(3, GameObject.Find(grid).transform.childCount);

                // This minimal answer makes the final-reward request fail, and the client reports
                // it with MESSENGER_RECEIVE_FINAL_REWARD_FAIL.
                server.SetAnswer("page/MessengerNeo/giveMessengerMissionFinalRewardNeo.aspx", "{ \"rt\": 0 }");
                Click(session, grid + "/PF_MessengerList(Clone)/FinalRewardButton");
                Assert.True(session.RunUntil(() => PlayerSession.Find(POPUP) != null, 300));
                Assert.Equal(Message.Ins.MESSENGER_RECEIVE_FINAL_REWARD_FAIL, Text(POPUP));

                // Clearing restores the default answer, so the retry on the same row succeeds.
                server.ClearAnswers();
                // The popup's touch panel must be clicked away before the row's button can be
                // pressed again.
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                Click(session, grid + "/PF_MessengerList(Clone)/FinalRewardButton");
                Assert.NotNull(session.WaitFor(TOP + "PF_RewardGet(Clone)/buttonOK", 600, 60));
                Assert.Equal("x 30", Text(TOP + "PF_RewardGet(Clone)/spriteLabel/labelReward"));
                // The claimed row leaves the grid: three rows become two.
                Assert.Equal(2, GameObject.Find(grid).transform.childCount);
            }
        }

        [Fact]
        public void StationClaimsOneThenAllThenHasNothingToClaim()
        {
            using (PlayerSession session = EnterLobby())
            {
                string station = TOP + "PF_RewardStation(Clone)/";
                Click(session, MENU + "buttonStation");
                // Waiting for Row3 confirms the station lists three rows before anything is
                // claimed.
                Assert.NotNull(session.WaitFor(station + "ItemTable/Row3/buttonReward", 300, 10));
                Assert.Equal("루나 x 5,000", Text(station + "ItemTable/Row1/labelRewardName"));
                Click(session, station + "ItemTable/Row1/buttonReward");
                // Claiming Row1 removes a row, so Row3 stops resolving once the table shrinks to
                // two.
                Assert.True(session.RunUntil(() => PlayerSession.Find(station + "ItemTable/Row3") == null, 600));
                Assert.Equal("4(보급품:2-포인트:2)", Text(station + "CountBG/labelReceivedCount"));

                Click(session, station + "AllItemGetButton");
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.True(session.RunUntil(() => PlayerSession.Find(POPUP) != null, 300));
                Assert.Equal(Message.Ins.STATION_ALL_REWARD, Text(POPUP));
                // The count label follows the claims: before, 4 = 2 + 2; after the all-claim, 2 =
                // 0 + 2, leaving only the second kind.
                Assert.Equal("2(보급품:0-포인트:2)", Text(station + "CountBG/labelReceivedCount"));

                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                Click(session, station + "AllItemGetButton");
                Assert.True(session.RunUntil(() => PlayerSession.Find(POPUP) != null, 300));
                // A second all-claim finds nothing claimable and gets STATION_ALL_NO instead of
                // the success message.
                Assert.Equal(Message.Ins.STATION_ALL_NO, Text(POPUP));
            }
        }

        [Fact]
        public void StationRowClaimAfterAFailedAllClaimGivesItsButtonBack()
        {
            // The failing all-claim answer is set before EnterLobby; it applies only to
            // setAllStationForResult, so the later row claim uses the default answer.
            server.SetAnswer("page/Station/setAllStationForResult.aspx", "{ \"data1\": [ { \"rt_type\": -1, \"rt_desc\": \"fail\" } ] }");
            using (PlayerSession session = EnterLobby())
            {
                string station = TOP + "PF_RewardStation(Clone)/";
                Click(session, MENU + "buttonStation");
                Click(session, station + "AllItemGetButton");
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.True(session.RunUntil(() => PlayerSession.Find(POPUP) != null, 300));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                Click(session, station + "ItemTable/Row1/buttonReward");
                session.Step(30);
                // The row's button must still be present after the row claim that follows the
                // failed all-claim.
                Assert.NotNull(PlayerSession.Find(station + "ItemTable/Row1/buttonReward"));
                // This compares connectionWait's local position with Vector3.zero, so the test
                // depends on where the game places that object after the row claim.
                Assert.NotEqual(Vector3.zero, SceneManager.Ins.connectionWait.transform.localPosition);
            }
        }

        [Fact]
        public void StationRefusesTheClaimWithAFullCardInventory()
        {
            // The full-inventory user data is loaded at login, so the refusal comes on the first
            // all-claim.
            server.SetAnswer("page/User/getUserData.aspx", Answer("user-card-inventory-full.json"));
            using (PlayerSession session = EnterLobby())
            {
                string station = TOP + "PF_RewardStation(Clone)/";
                Click(session, MENU + "buttonStation");
                Click(session, station + "AllItemGetButton");
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.True(session.RunUntil(() => PlayerSession.Find(POPUP) != null, 300));
                Assert.Equal(Message.Ins.STATION_CARD_COUNT_OVER, Text(POPUP));
            }
        }

        // Logs in through the start and waits for the lobby's Start to end (its last popup, the
        // grow-up package, is up), then closes that popup.
        private PlayerSession EnterLobby()
        {
            // Each call starts a fresh session on the shared server; callers dispose it through
            // their using block.
            PlayerSession session = PlayerSession.Start(null, server);
            // The login steps come from StartSceneTests, so a change to the start scene's flow
            // affects these tests too.
            StartSceneTests.LogIn(session);
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            return session;
        }

        private static string Text(string path)
        {
            GameObject go = PlayerSession.Find(path);
            // Unlike a plain lookup, a missing object fails here with the path in the message,
            // instead of a null dereference on the next line.
            Assert.True(go != null, "shown: " + path);
            return go.GetComponent<UILabel>().text;
        }
    }
}
