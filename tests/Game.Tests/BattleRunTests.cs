using System.Linq;
using GameServer;
using Model;
using Player;
using State;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A stage battle from the ready screen: the deck, the helper and the stage's enemies fight on
    /// the frame loop until one side is dead; the result screen, then back to the map.
    /// </summary>
    public class BattleRunTests : IClassFixture<ServerFixture>
    {
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string MAP = "MissionSelectScene/UIRoot/";
        private const string READY = MAP + "AnchorCenter/PF_ReadyToBattle2(Clone)/ReadyToBattle/";
        private readonly GameServerStandIn server;

        public BattleRunTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void AStageBattleIsFoughtToTheEndAndWonBackToTheMap()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                StartBattle(session, "Friend2");

                // The area's two rewards drop as boxes; a touch on them opens the result.
                Assert.NotNull(session.WaitFor("BattleScene/UIRoot/PF_ShowRewardBox(Clone)", 3000, 10));
                Assert.Equal(2, RewardDataManager.Ins.boxCount);
                Assert.Equal(new[] { 100, 5 }, RewardDataManager.Ins.battleResultRewardCount.Take(2));
                session.Step(60); // the boxes finish opening
                Click(session, "BattleScene/UIRoot/PF_ShowRewardBox(Clone)");
                Assert.NotNull(session.WaitFor(TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Confirm", 600, 10));
                BattleUnitCtr[] units = BattleDataManager.Ins.all_Unit_List.Select(go => go.GetComponent<BattleUnitCtr>()).ToArray();
                BattleUnitCtr[] enemies = units.Where(u => u.unitTeam == UNIT_TEAM.P2).ToArray();
                BattleUnitCtr[] players = units.Where(u => u.unitTeam == UNIT_TEAM.P1).ToArray();
                Assert.Equal(new[] { 1110011, 1110021 }, enemies.Select(u => u._cardInfo.card_id));
                Assert.All(enemies, u => Assert.Equal(UNIT_LIFE.DEAD, u.unitLife));
                Assert.Equal(3, players.Length); // two deck cards and the helper in slot 3
                Assert.Contains(players, u => u._cardInfo.curhp < u._cardInfo.hp); // the enemies hit back
                Assert.Equal("북쪽 관문", PlayerSession.Find(TOP + "PF_BattleResult(Clone)/spriteBG/labelAreaName").GetComponent<UILabel>().text);

                Click(session, TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Confirm");
                Assert.True(session.RunUntil(() => session.SceneName == "MissionSelectScene", 600), "back to the map");
            }
        }

        // Replay on the result goes back to the map with the same area's ready screen open.
        [Fact]
        public void ReplayOnTheResultOpensTheAreasReadyScreen()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                StartBattle(session, null);

                Assert.NotNull(session.WaitFor("BattleScene/UIRoot/PF_ShowRewardBox(Clone)", 3000, 60));
                Click(session, "BattleScene/UIRoot/PF_ShowRewardBox(Clone)");
                Click(session, TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Replay");
                Assert.True(session.RunUntil(() => session.SceneName == "MissionSelectScene", 600), "back to the map");
                Assert.NotNull(session.WaitFor(READY + "DeckInfo/NextButton", 600, 10));
                Assert.Equal(341104, MissionDataManager.Ins.refAreaForReadyToBattle.area_id);
            }
        }

        // Each enemy felled gives its level in coins (BattleCoinAndBoxManager in the scene); the result shows and sends them.
        // The deck fights alone here (no helper).
        [Fact]
        public void AWonBattleCountsTheCoinsOfTheFallenEnemies()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                StartBattle(session, null);

                Assert.NotNull(session.WaitFor("BattleScene/UIRoot/PF_ShowRewardBox(Clone)", 3000, 60));
                int coins = BattleDataManager.Ins.all_Unit_List.Select(go => go.GetComponent<BattleUnitCtr>())
                    .Where(u => u.unitTeam == UNIT_TEAM.P2).Sum(u => u._cardInfo.card_level);
                Assert.True(coins > 0);
                Assert.Equal(coins.ToString("N0"), PlayerSession.Find("BattleScene/UIRoot/AnchorTop/CoinAndBox/labelCoin").GetComponent<UILabel>().text);
                Click(session, "BattleScene/UIRoot/PF_ShowRewardBox(Clone)");
                Assert.NotNull(session.WaitFor(TOP + "PF_BattleResult(Clone)/spriteBG/labelCoin", 600, 10));
                Assert.Equal(coins, BattleDataManager.Ins.battleGetCoin); // the result's "co"
                Assert.Equal(coins.ToString("N0"), PlayerSession.Find(TOP + "PF_BattleResult(Clone)/spriteBG/labelCoin").GetComponent<UILabel>().text);
            }
        }

        // A helper who is not a friend yet is offered as a friend after the battle; Confirm sends the request.
        [Fact]
        public void ARecommendedHelperIsOfferedAsAFriendAfterTheBattle()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                StartBattle(session, "Recommend7");

                Assert.NotNull(session.WaitFor("BattleScene/UIRoot/PF_ShowRewardBox(Clone)", 3000, 60));
                Click(session, "BattleScene/UIRoot/PF_ShowRewardBox(Clone)");
                string offer = TOP + "PF_BattleResultFriend(Clone)/RightPanel/";
                Assert.NotNull(session.WaitFor(offer + "Buttons/ConfirmButton", 600, 10));
                Assert.Equal("Rank.14", PlayerSession.Find(offer + "PlayerInfo/RankLabel").GetComponent<UILabel>().text);
                Click(session, offer + "Buttons/ConfirmButton");
                Assert.True(session.RunUntil(() => server.Requests.Any(r => r.StartsWith("POST page/Friend/requestFriend.aspx 200")), 100), "request sent");
            }
        }

        // Leaving a paused stage battle (pause, exit, yes) gives the map normal time again.
        [Fact]
        public void LeavingAPausedBattleGivesTheMapNormalTime()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                StartBattle(session, "Friend2");
                Click(session, "BattleScene/UIRoot/AnchorTopRight/Btn_Pause");
                Click(session, TOP + "PF_Confirm(Clone)/Confirm/ButtonOk");
                Click(session, TOP + "PF_Confirm(Clone)#2/Confirm/ButtonOk");
                Assert.True(session.RunUntil(() => session.SceneName == "MissionSelectScene", 600), "back to the map");
                Assert.Equal(1f, Time.timeScale);
            }
        }

        // A win whose result raises the rank (user_level_up) shows the rank-up with the two ranks' reference rows;
        // from the table's highest rank (41) the next rows are the current ones.
        [Theory]
        [InlineData(16, "16 17 45 46 27 28")]
        [InlineData(41, "41 42 70 70 40 40")]
        public void AWinThatRaisesThePlayersRankShowsTheRankUp(int rank, string labels)
        {
            server.SetAnswer("page/User/getUserData.aspx", Screen.Answer("user-rank16.json").Replace("\"player_level\": 16", "\"player_level\": " + rank));
            server.SetAnswer("page/BattleResult/BattleResultNpc.aspx", Screen.Page("BattleResult", "BattleResultNpc.json").Replace("\"user_level_up\": 0", "\"user_level_up\": 1"));
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                StartBattle(session, "Friend2");
                Assert.NotNull(session.WaitFor("BattleScene/UIRoot/PF_ShowRewardBox(Clone)", 3000, 60));
                Click(session, "BattleScene/UIRoot/PF_ShowRewardBox(Clone)");
                string info = TOP + "PF_UserLevelUp(Clone)/spriteBG/spriteInfo/";
                Assert.NotNull(session.WaitFor(info + "labelNextFriend", 600, 10));
                Assert.Equal(labels.Split(' '), new[] { "CurrentRank", "NextRank", "CurrentPowerCapsule", "NextPowerCapsule", "CurrentFriend", "NextFriend" }
                    .Select(l => PlayerSession.Find(info + "label" + l).GetComponent<UILabel>().text));
            }
        }

        // A won card-story area records the quest's progress (GameOverWIN -> setPlayerQuestData); a map area has no quest.
        [Fact]
        public void AWonCardStoryAreaRecordsTheQuestProgress()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                StartSceneTests.LogIn(session);
                Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMainStory");
                Click(session, TOP + "PF_Planet(Clone)/ButtonAres");
                Assert.NotNull(session.WaitFor(MAP + "AnchorTop/NORMAL310101/341104", 600, 10));
                // The card story's area select, as CardStoryCtr (not joined) opens it: quest 3's first area.
                ref_area area = InitGameManager.Ins.data_ref_area_list.Single(r => r.area_id == 341301);
                MissionDataManager.Ins.StartCoroutine(MissionDataManager.Ins.CreateAreaSelect(area));
                Click(session, MAP + "AnchorCenter/PF_AreaSelect(Clone)/buttonReady");
                Click(session, READY + "DeckInfo/NextButton");
                Click(session, READY + "FriendListPanel/ScrollView/Grid/Friend2");
                Click(session, READY + "FriendListPanel/Button/StartButton");

                Assert.NotNull(session.WaitFor("BattleScene/UIRoot/PF_ShowRewardBox(Clone)", 3000, 60));
                int sent = server.Requests.Count(r => r.StartsWith("POST page/Quest/setPlayerQuestData.aspx 200"));
                Click(session, "BattleScene/UIRoot/PF_ShowRewardBox(Clone)");
                Assert.True(session.RunUntil(() => QuestDataManager.Ins.myQuestList.Any(q => q.quest_id == 3 && q.area_id == 341301 && q.clear_count == 1), 300), "quest progress");
                Assert.Equal(sent + 1, server.Requests.Count(r => r.StartsWith("POST page/Quest/setPlayerQuestData.aspx 200")));
            }
        }

        // From the login to the Start of area 341104's ready screen, with the helper list's row aHelper (none when null).
        private static void StartBattle(PlayerSession session, string aHelper)
        {
            StartSceneTests.LogIn(session);
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMainStory");
            Click(session, TOP + "PF_Planet(Clone)/ButtonAres");
            Click(session, MAP + "AnchorTop/NORMAL310101/341104");
            Click(session, READY + "DeckInfo/NextButton");
            if (aHelper != null)
            {
                Click(session, READY + "FriendListPanel/ScrollView/Grid/" + aHelper);
            }
            Click(session, READY + "FriendListPanel/Button/StartButton");
        }

        private static void Click(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 600, 10) != null, "shown: " + path);
            session.Click(path);
        }
    }
}
