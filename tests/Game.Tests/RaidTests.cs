using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The raid's jobs: a rank 16 player with an open season goes from the lobby's raid button to
    /// RaidLobbyScene, on the server stand-in's data.
    /// </summary>
    public class RaidTests : IClassFixture<ServerFixture>
    {
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string MAIN = "UIRoot/RaidLobbyMain/AnchorCentor/";
        private const string REWARD = MAIN + "PersonalReward/";
        private readonly GameServerStandIn server;

        public RaidTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
            server.SetAnswer("page/User/getUserData.aspx", Answer("user-rank16.json"));
            server.SetAnswer("page/Main/getRaidSeasonCheckForMainScene.aspx", Answer("raid-season-open.json"));
        }

        [Fact]
        public void RaidLobbyShowsTheSeasonRankingAndNextReward()
        {
            using (PlayerSession session = EnterRaidLobby())
            {
                Assert.True(session.RunUntil(() => Text(REWARD + "RaidRewardInfo/CurrentRanking/Rank_Info/Label") == "12", 300));
                Assert.Equal("루나 X 5,000", Text(REWARD + "RaidRewardItem/RewardItemNameLabel/ItemName"));
                Assert.Equal("0/100", Text(REWARD + "RaidRewardInfo/NextRewardRPInfo/RP_Info/Label"));
                // The season's answer opens the map button.
                Assert.True(session.RunUntil(() => PlayerSession.Find(MAIN + "RaidLobbyMainButton/EnterRaidMapButton").GetComponent<BoxCollider>().enabled, 300));
                Assert.True(BattleDataManager.Ins.isRaidOpen);
            }
        }

        [Fact]
        public void RaidLobbyStaysLockedOutsideTheSeason()
        {
            server.SetAnswer("page/Raid/setPlayerRaidSeason.aspx", Answer("raid-lobby-season-closed.json"));
            using (PlayerSession session = EnterRaidLobby())
            {
                Assert.NotNull(session.WaitFor(TOP + "pfCommonPopup(Clone)/Popup/Label_Message", 300, 1));
                Assert.Equal("이미 종료된 레이드입니다.", Text(TOP + "pfCommonPopup(Clone)/Popup/Label_Message"));
                Assert.False(BattleDataManager.Ins.isRaidOpen);
                Assert.False(PlayerSession.Find(MAIN + "RaidLobbyMainButton/EnterRaidMapButton").GetComponent<BoxCollider>().enabled);
                Assert.False(PlayerSession.Find(MAIN + "RaidLobbyMainButton/RaidBossListButton").GetComponent<BoxCollider>().enabled);
            }
        }

        // Logs in, closes the lobby's last popup and takes the raid button.
        private PlayerSession EnterRaidLobby()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            Click(session, "MainScene/UIRoot/AnchorBottomRight/buttonRaid");
            Assert.True(session.RunUntil(() => session.SceneName == "RaidLobbyScene", 600));
            return session;
        }

        // Another answer of the server stand-in, from stubs/GameServer/answers/.
        private static string Answer(string file)
        {
            return System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "answers", file));
        }

        private static void Click(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 3000, 10) != null, "shown: " + path);
            session.Click(path);
        }

        private static string Text(string path)
        {
            GameObject go = PlayerSession.Find(path);
            Assert.True(go != null, "shown: " + path);
            return go.GetComponent<UILabel>().text;
        }
    }
}
