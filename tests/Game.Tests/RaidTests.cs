using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Screen;

namespace Game.Tests
{
    /// <summary>
    /// The raid's jobs: a rank 16 player with an open season goes from the lobby's raid button to
    /// RaidLobbyScene, on the server stand-in's data.
    /// </summary>
    public class RaidTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Root of the shared top panel, where this file looks up the ready window, the battle
        /// result and the common popup.
        /// </summary>
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        /// <summary>
        /// Centre anchor of the raid lobby; the lobby's buttons and its personal reward panel hang
        /// under it.
        /// </summary>
        private const string MAIN = "UIRoot/RaidLobbyMain/AnchorCentor/";
        private const string REWARD = MAIN + "PersonalReward/";
        /// <summary>
        /// Message label of the common popup. Tests wait for it to appear and then compare its
        /// text, either with a literal or with a Message.Ins constant.
        /// </summary>
        private const string POPUP = TOP + "pfCommonPopup(Clone)/Popup/Label_Message";
        private readonly GameServerStandIn server;

        public RaidTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
            server.SetAnswer("page/User/getUserData.aspx", Answer("user-rank16.json"));
            // With an open season, the main scene offers the raid button that EnterRaidLobby
            // clicks.
            server.SetAnswer("page/Main/getRaidSeasonCheckForMainScene.aspx", Answer("raid-season-open.json"));
        }

        [Fact]
        public void RaidLobbyShowsTheSeasonRankingAndNextReward()
        {
            using (PlayerSession session = EnterRaidLobby())
            {
                // Text asserts inside the predicate, so the ranking label must already exist on
                // entry; only its text, which arrives with the server's data, is polled until it
                // reads 12.
                Assert.True(session.RunUntil(() => Text(REWARD + "RaidRewardInfo/CurrentRanking/Rank_Info/Label") == "12", 300));
                Assert.Equal("루나 X 5,000", Text(REWARD + "RaidRewardItem/RewardItemNameLabel/ItemName"));
                Assert.Equal("0/100", Text(REWARD + "RaidRewardInfo/NextRewardRPInfo/RP_Info/Label"));
                // The season's answer opens the map button.
                Assert.True(session.RunUntil(() => PlayerSession.Find(MAIN + "RaidLobbyMainButton/EnterRaidMapButton").GetComponent<BoxCollider>().enabled, 300));
                // Checked after the collider poll, so the season answer has been applied by then.
                Assert.True(BattleDataManager.Ins.isRaidOpen);
            }
        }

        [Fact]
        public void RaidLobbyStaysLockedOutsideTheSeason()
        {
            // Set before login, so the lobby's season request gets the closed answer from the
            // start.
            server.SetAnswer("page/Raid/setPlayerRaidSeason.aspx", Answer("raid-lobby-season-closed.json"));
            using (PlayerSession session = EnterRaidLobby())
            {
                Assert.NotNull(session.WaitFor(POPUP, 300, 1));
                Assert.Equal("이미 종료된 레이드입니다.", Text(POPUP));
                Assert.False(BattleDataManager.Ins.isRaidOpen);
                // A disabled BoxCollider leaves a button unclickable. Both the map button and the
                // boss list button stay shut.
                Assert.False(PlayerSession.Find(MAIN + "RaidLobbyMainButton/EnterRaidMapButton").GetComponent<BoxCollider>().enabled);
                Assert.False(PlayerSession.Find(MAIN + "RaidLobbyMainButton/RaidBossListButton").GetComponent<BoxCollider>().enabled);
            }
        }

        [Fact]
        public void RaidMapOpensTheReadyWindowAndChecksTheLiveBoss()
        {
            using (PlayerSession session = EnterRaidLobby())
            {
                Click(session, MAIN + "RaidLobbyMainButton/EnterRaidMapButton");
                Assert.True(session.RunUntil(() => session.SceneName == "RaidMapScene", 600));
                // Twelve area clears: the map opens on level 2, where the live boss is.
                Click(session, "UIRoot/Area/Area2");
                Assert.NotNull(session.WaitFor(TOP + "PF_ReadyToRaid(Clone)/Title/AreaName", 300, 10));
                Assert.Equal("기억의 요새", Text(TOP + "PF_ReadyToRaid(Clone)/Title/AreaName"));
                Assert.Equal("Lv.2", Text(TOP + "PF_ReadyToRaid(Clone)/Title/RaidLevel"));
            }
            // A second, fresh session replays the same answers, this time with the map's level
            // changed by hand before the area is picked.
            using (PlayerSession session = EnterRaidLobby())
            {
                string selecter = "UIRoot/AnchorTopLeft/RaidLevelSelecter3/";
                Click(session, MAIN + "RaidLobbyMainButton/EnterRaidMapButton");
                Assert.True(session.RunUntil(() => session.SceneName == "RaidMapScene", 600));
                Click(session, selecter + "PopupButton");
                // The level list sits under the selector's popup button, which must be opened
                // first.
                Click(session, selecter + "LevelSelectList/Button_Level_1");
                Assert.True(session.RunUntil(() => Text(selecter + "PopupButton/LevelCounterLabel") == "Lv 1", 300));
                Click(session, "UIRoot/Area/Area2");
                Assert.NotNull(session.WaitFor(POPUP, 300, 1));
                Assert.Equal("동일한 레이드 보스가 출현 중입니다.", Text(POPUP));
                // The refusal opens no ready window, so the lookup finds nothing.
                Assert.Null(PlayerSession.Find(TOP + "PF_ReadyToRaid(Clone)"));
            }
        }

        // The map still loads on its level when its stage request fails.
        [Fact]
        public void RaidMapLoadsWhenItsStageRequestFails()
        {
            using (PlayerSession session = EnterRaidLobby())
            {
                // Waiting for the map button first means the lobby's own loading has finished
                // under normal answers. Only requests sent after the null answer is set see it.
                Assert.True(session.RunUntil(() => PlayerSession.Find(MAIN + "RaidLobbyMainButton/EnterRaidMapButton").GetComponent<BoxCollider>().enabled, 300));
                server.SetAnswer("page/Mission/MissionStage.aspx", null);
                Click(session, MAIN + "RaidLobbyMainButton/EnterRaidMapButton");
                Assert.True(session.RunUntil(() => SceneManager.Ins.s_currentScene == "RaidMapScene", 600));
                // Level 2 is still chosen even though the stage data did not arrive.
                Assert.Equal("Lv 2", Text("UIRoot/AnchorTopLeft/RaidLevelSelecter3/PopupButton/LevelCounterLabel"));
            }
        }

        // A found sub boss (the active list's is_main 0) is joined in its level's sub-boss area and fought there.
        [Fact]
        public void FoundSubBossIsJoinedWithItsFightersAndFoughtInItsArea()
        {
            // The bosses were found just now: the list keeps those found less than 90 minutes ago.
            string bosses = Screen.Page("Raid", "getRaidBossData.json");
            // Both fixed timestamps in the data file become the local current time, in the same
            // yyyy-MM-dd HH:mm:ss form the file uses.
            server.SetAnswer("page/Raid/getRaidBossData.aspx", bosses.Replace("2025-01-01 09:00:00", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Replace("2025-01-01 09:30:00", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            using (PlayerSession session = EnterRaidLobby())
            {
                string list = "UIRoot/RaidBossList/AnchorCentor/FindRaidBossPage/FindRaidBossScrollView/ScrollView/Grid/";
                string join = "UIRoot/JoinRaidBoss/AnchorCenter/";
                Assert.True(session.RunUntil(() => PlayerSession.Find(MAIN + "RaidLobbyMainButton/RaidBossListButton").GetComponent<BoxCollider>().enabled, 300));
                // The Notice badge appears only after the boss data is read; its label must count
                // both found bosses.
                Assert.True(session.RunUntil(() => PlayerSession.Find(MAIN + "RaidLobbyMainButton/RaidBossListButton/Notice") != null, 300));
                Assert.Equal("2", Text(MAIN + "RaidLobbyMainButton/RaidBossListButton/Notice/Label"));
                Click(session, MAIN + "RaidLobbyMainButton/RaidBossListButton");
                // The unsuffixed clone path picks the first row of the found-boss grid.
                Click(session, list + "PF_Item_FindRaidBoss(Clone)/JoinButton");
                // The && short-circuit keeps Text from running before the counter exists.
                // Otherwise its assert would fail the test on the first poll.
                Assert.True(session.RunUntil(() => PlayerSession.Find(join + "PF_RaidJoinUserListPanel/JoinUserCounter/JoinCounter/CurrentUser") != null
                    && Text(join + "PF_RaidJoinUserListPanel/JoinUserCounter/JoinCounter/CurrentUser") == "2", 300));
                Assert.Equal("엘리먼트 가디언", Text(join + "RaidBossInfoPanel/RaidBossName/Name"));
                Click(session, join + "RaidBossInfoPanel/JoinButton");
                Assert.NotNull(session.WaitFor(TOP + "PF_ReadyToRaid(Clone)/BossInfo/BossName", 300, 10));
                Assert.Equal("엘리먼트 가디언", Text(TOP + "PF_ReadyToRaid(Clone)/BossInfo/BossName"));
                // Current and full health are taken from the boss data and shown with thousands
                // separators.
                Assert.Equal("5,000 / 8,000", Text(TOP + "PF_ReadyToRaid(Clone)/BossInfo/BossLifeBar/HitPoint"));
                Assert.Equal("기억의 요새", Text(TOP + "PF_ReadyToRaid(Clone)/Title/AreaName"));
                Click(session, TOP + "PF_ReadyToRaid(Clone)/Buttons/StartButton");
                Assert.NotNull(session.WaitFor("BattleScene/UIRoot/AnchorRight/CardRight/Unit_RaidBoss", 600, 10));
                Assert.Equal(State.RAID_AREA_TYPE.SUB_BOSS, BattleDataManager.Ins.raidAreaType);
                // The joined boss sends the battle to area 340205, which is that level's sub-boss
                // area.
                Assert.Equal(340205, MissionDataManager.Ins.selectMissonInfo.area_id);
            }
        }

        // An awakened boss is listed by its wake health, so a live one is offered and a dead one is
        // not; joining it when the server's check before the battle fails starts no battle.
        [Fact]
        public void AwakenedBossIsListedByItsWakeHealthAndNotFoughtWhenTheCheckFails()
        {
            string now = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Every 5000 boss_hp becomes 0, so any boss still offered must be living on its wake
            // health alone.
            string bosses = Screen.Page("Raid", "getRaidBossData.json").Replace("2025-01-01 09:00:00", now).Replace("2025-01-01 09:30:00", now).Replace("\"boss_hp\": 5000", "\"boss_hp\": 0");
            var wake = new System.Text.RegularExpressions.Regex("\"is_wake\": 0, \"wake_card_id\": 0, \"wake_boss_hp\": 0");
            // With a count of 1, only the first non-awakened entry is rewritten, here with wake
            // health 4000. That entry no longer matches the pattern, so the next call reaches the
            // following entry and gives it wake health 0.
            bosses = wake.Replace(bosses, "\"is_wake\": 1, \"wake_card_id\": 174081, \"wake_boss_hp\": 4000", 1);
            bosses = wake.Replace(bosses, "\"is_wake\": 1, \"wake_card_id\": 174081, \"wake_boss_hp\": 0", 1);
            server.SetAnswer("page/Raid/getRaidBossData.aspx", bosses);
            // A null answer for the pre-battle check makes the start fail after the ready window.
            server.SetAnswer("page/Raid/chechRaidBossBeforeBattle.aspx", null);
            using (PlayerSession session = EnterRaidLobby())
            {
                string list = "UIRoot/RaidBossList/AnchorCentor/FindRaidBossPage/FindRaidBossScrollView/ScrollView/Grid";
                Assert.True(session.RunUntil(() => PlayerSession.Find(MAIN + "RaidLobbyMainButton/RaidBossListButton").GetComponent<BoxCollider>().enabled, 300));
                Click(session, MAIN + "RaidLobbyMainButton/RaidBossListButton");
                Assert.NotNull(session.WaitFor(list + "/PF_Item_FindRaidBoss(Clone)/JoinButton", 300, 10));
                // Only one row remains: the awakened boss with 4000 wake health. The one at 0 is
                // dropped.
                Assert.Equal(1, PlayerSession.Find(list).transform.childCount);
                Assert.Equal(31, PlayerSession.Find(list + "/PF_Item_FindRaidBoss(Clone)").GetComponent<FindRaidBossScrollViewItem>().raidBossData.raid_boss_uid);
                Click(session, list + "/PF_Item_FindRaidBoss(Clone)/JoinButton");
                Click(session, "UIRoot/JoinRaidBoss/AnchorCenter/RaidBossInfoPanel/JoinButton");
                Click(session, TOP + "PF_ReadyToRaid(Clone)/Buttons/StartButton");
                Assert.NotNull(session.WaitFor(POPUP, 300, 1));
                Assert.Equal(Message.Ins.RAID_BOSS_BATTLE_START_FAIL, Text(POPUP));
                // No scene change follows the failed check.
                Assert.NotEqual("BattleScene", session.SceneName);
            }
        }

        [Fact]
        public void RankingListsTheRankersAndTellsAnUnrankedPlayer()
        {
            string page = "UIRoot/RaidRewardAndRanking/AnchorCentor/";
            using (PlayerSession session = EnterRaidLobby())
            {
                // Opening the window already asks for the ranking, which is why the unranked popup
                // below appears without a tab click.
                Click(session, MAIN + "RaidLobbyMainButton/RankingAndRewardButton");
                Click(session, page + "RewardPage/TabButton/Tab_RaidRanking");
                string row = page + "RankingPage/PanelScrollView/ScrollView/Grid/PF_Item_RaidRanking(Clone)";
                // GameObject.Find is used directly rather than Text, so the poll returns false
                // instead of failing while the rows are still being built.
                Assert.True(session.RunUntil(() => GameObject.Find(row + "/UserRankAndNickName/NickName") != null, 300));
                Transform grid = GameObject.Find(page + "RankingPage/PanelScrollView/ScrollView/Grid").transform;
                Assert.Equal(3, grid.childCount);
                Assert.Equal("Kai", grid.GetChild(0).Find("UserRankAndNickName/NickName").GetComponent<UILabel>().text);
                // The second row shows rank 12, the same rank the lobby reported for the player.
                Assert.Equal("12", grid.GetChild(1).Find("RankShow/NormalRankerShow/RankLabel").GetComponent<UILabel>().text);
            }
            // Set between sessions, so only the second login sees the unranked answer.
            server.SetAnswer("page/Raid/getRaidRanking.aspx", Answer("raid-ranking-not-ranked.json"));
            using (PlayerSession session = EnterRaidLobby())
            {
                Click(session, MAIN + "RaidLobbyMainButton/RankingAndRewardButton");
                Assert.NotNull(session.WaitFor(POPUP, 300, 1));
                Assert.Equal("현재 플레이어는 랭킹에 들지 못했습니다.", Text(POPUP));
            }
        }

        // The sort list's pick asks the server for the chosen view and rebuilds the rows from it.
        [Fact]
        public void RankingSortPickShowsTheTopRankers()
        {
            string page = "UIRoot/RaidRewardAndRanking/AnchorCentor/RankingPage/";
            using (PlayerSession session = EnterRaidLobby())
            {
                Click(session, MAIN + "RaidLobbyMainButton/RankingAndRewardButton");
                Click(session, "UIRoot/RaidRewardAndRanking/AnchorCentor/RewardPage/TabButton/Tab_RaidRanking");
                Transform grid = GameObject.Find(page + "PanelScrollView/ScrollView/Grid").transform;
                // The grid's transform is captured once and its childCount is polled, because the
                // rows are replaced in place.
                Assert.True(session.RunUntil(() => grid.childCount == 3, 300));
                // The new answer must be set before the pick, since the pick itself sends the
                // ranking request.
                server.SetAnswer("page/Raid/getRaidRanking.aspx", Answer("raid-ranking-top.json"));
                session.Pick(page + "GameObjectForSort/RaidRankOrder", "상위 순위");
                string first = page + "PanelScrollView/ScrollView/Grid/PF_Item_RaidRanking(Clone)/UserRankAndNickName/NickName";
                // The rebuilt grid has two rows with Rex on top; waiting for both conditions
                // avoids reading the old three rows.
                Assert.True(session.RunUntil(() => grid.childCount == 2 && Text(first) == "Rex", 300));
                Assert.Equal("ranking_icon_gold", grid.GetChild(0).Find("RankShow/TopRankerShow/MedalSprite").GetComponent<UISprite>().spriteName);
            }
        }

        // The raid battle from the map's ready window: an area won gives raid points (a reward passed
        // opens its panel); a boss that the server says is already dead gives none.
        [Fact]
        public void RaidBattleGivesRaidPointsAndNoneForADeadBoss()
        {
            string result = TOP + "PF_BattleResult(Clone)/spriteBG/";
            // The player starts this session with 90 raid points.
            server.SetAnswer("page/User/getUserData.aspx", Answer("user-rank16-rp90.json"));
            using (PlayerSession session = EnterRaidLobby())
            {
                StartRaidBattle(session, "UIRoot/Area/Area1");
                Assert.NotNull(session.WaitFor(result + "PF_RaidRewardGetPanel(Clone)/ItemName/Label", 4000, 60));
                Assert.Equal("루나 획득!!", Text(result + "PF_RaidRewardGetPanel(Clone)/ItemName/Label"));
                // The bounds of the existing comment: 1.1 x 10 x 1.2 = 13.2 and 1.3 x 10 x 1.2 =
                // 15.6, each added to 90.
                Assert.InRange(int.Parse(Text(result + "RaidResultPanel/CurrentRP_Panel/RP_Show/RP_Count")), 103, 105); // 90 + 1.1-1.3 x 10 x 1.2
                // Request log entries read as method, page and status, so this matches only a
                // successful update call.
                Assert.Contains(server.Requests, r => r.StartsWith("POST page/Raid/updateRaidPoint.aspx 200"));
                Click(session, result + "PF_RaidRewardGetPanel(Clone)/BlackBg");
                // The pause lets the next reward's panel open before the second background click.
                session.Step(10);
                Click(session, result + "PF_RaidRewardGetPanel(Clone)/BlackBg"); // the next reward's panel
                Click(session, result + "Btn_Confirm");
                Assert.True(session.RunUntil(() => session.SceneName == "RaidMapScene", 600));
            }
            // The player goes back to the plain rank 16 data, which the 0 current raid points
            // below rely on.
            server.SetAnswer("page/User/getUserData.aspx", Answer("user-rank16.json"));
            server.SetAnswer("page/Raid/getRaidBossData.aspx", Answer("raid-boss-low-hp.json"));
            // The damage update reports the boss as already dead, which brings up the refund
            // message instead of points.
            server.SetAnswer("page/Raid/updateRaidBossDamage.aspx", Answer("raid-boss-already-died.json"));
            using (PlayerSession session = EnterRaidLobby())
            {
                StartRaidBattle(session, "UIRoot/Area/Area2");
                Assert.NotNull(session.WaitFor(POPUP, 4000, 60));
                Assert.Equal("이미 종료된 전투입니다. 사용된 론 연료만큼 재지급됩니다.", Text(POPUP));
                Assert.Equal("0", Text(result + "RaidResultPanel/GetRP_Panel/RP_Show/RP_Count"));
                Assert.Equal("0", Text(result + "RaidResultPanel/CurrentRP_Panel/RP_Show/RP_Count"));
            }
        }

        /// <summary>
        /// Expects the session to sit in RaidLobbyScene with the map button usable. It fails unless
        /// the area's ready window opens and the start reaches BattleScene.
        /// </summary>
        private static void StartRaidBattle(PlayerSession session, string area)
        {
            Click(session, MAIN + "RaidLobbyMainButton/EnterRaidMapButton");
            Assert.True(session.RunUntil(() => session.SceneName == "RaidMapScene", 600));
            Click(session, area);
            Click(session, TOP + "PF_ReadyToRaid(Clone)/Buttons/StartButton");
            Assert.True(session.RunUntil(() => session.SceneName == "BattleScene", 600));
        }

        // Logs in, closes the lobby's last popup and takes the raid button.
        private PlayerSession EnterRaidLobby()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            // The click asserts that the grow-up package popup appears. Player data without that
            // popup would stop every test here.
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            Click(session, "MainScene/UIRoot/AnchorBottomRight/buttonRaid");
            Assert.True(session.RunUntil(() => session.SceneName == "RaidLobbyScene", 600));
            return session;
        }

        /// <summary>
        /// Unlike a lookup that returns null, a missing object fails the assert naming its path.
        /// Inside RunUntil it therefore fits only where the object already exists.
        /// </summary>
        private static string Text(string path)
        {
            GameObject go = PlayerSession.Find(path);
            Assert.True(go != null, "shown: " + path);
            return go.GetComponent<UILabel>().text;
        }
    }
}
