/*
 * Drives the story screens of the game through a PlayerSession against the class's shared
 * GameServerStandIn, asserting labels, sprites, sent requests and manager state. Each test enters
 * the lobby or the mission map through EnterLobby or EnterMap, which chain the guest login of
 * StartSceneTests, the closing of the grow-up package popup and, for the map, the story button and
 * first planet. A test that needs other data sets a server answer before entering; those answers
 * stay on the fixture's one server, so such tests call ClearAnswers after their session, and the
 * constructor clears them too.
 */
using System;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The story missions' jobs: from the lobby to the mission map (MissionSelectScene), its star
    /// and area rewards, the battle ready screen's helpers, and the story replay, on the server
    /// stand-in's data.
    /// </summary>
    public class StoryTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Popups of every scene open under the scene manager's top panel, so their paths start
        /// here rather than under the scene's own root.
        /// </summary>
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string MAP = "MissionSelectScene/UIRoot/";
        /// <summary>
        /// The ready screen's second page, reached with the deck page's NextButton; it holds the
        /// helper grid, the chosen helper's panel and the Start button.
        /// </summary>
        private const string READY = MAP + "AnchorCenter/PF_ReadyToBattle2(Clone)/ReadyToBattle/FriendListPanel/";
        private const string STORY = "MainScene/UIRoot/AnchorCenter/PF_Story(Clone)/StoryDetail/StoryReplay/";
        private readonly GameServerStandIn server;

        public StoryTests(ServerFixture fixture)
        {
            // xUnit builds a new instance for each test, but the fixture and its server are shared
            // by the whole class.
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void MapShowsTheQuestsStageAndWhatItOpens()
        {
            // With the default data the last played area is 341104, so its node and the sub-story
            // it opens are shown.
            using (PlayerSession session = EnterMap())
            {
                Assert.Equal(341104, MissionDataManager.Ins.lastPlayerArea.area_id);
                Assert.Equal("북쪽 관문", Text(MAP + "AnchorTop/NORMAL310101/341104/Label_Name"));
                Assert.Equal("[ 잃어버린 신호 ]", Text(MAP + "AnchorCenter/PF_OpenSubStory(Clone)/labelSubStoryTitle"));
            }
            // A quest record in area 341201 makes that the player's place, so the second entry
            // shows the open-stage popup and a node under the next group, NORMAL310102.
            server.SetAnswer("page/Quest/getPlayerQuestData.aspx",
                "{ \"data1\": [ { \"player_uid\": 1, \"quest_id\": 3, \"area_id\": 341201, \"clear_count\": 0, \"planet_id\": 130101, \"fortress_id\": 0 } ] }");
            using (PlayerSession session = EnterMap())
            {
                Assert.NotNull(session.WaitFor(MAP + "AnchorCenter/PF_OpenStage(Clone)/buttonConfirm", 100, 0));
                Assert.NotNull(PlayerSession.Find(MAP + "AnchorTop/NORMAL310102/341201"));
            }
            // Resets the quest answer so it does not reach the next test's map.
            server.ClearAnswers();
        }

        [Fact]
        public void StarAndAreaRewardsAreClaimedOnceWhenEarned()
        {
            using (PlayerSession session = EnterMap())
            {
                // Six of nine stars, with NGUI colour codes around the count; the first box is
                // earned, the third needs all nine.
                Assert.Equal("[ffff00]6/[ffffff]9", Text(MAP + "AnchorBottom/StageInfo/StarReward/starCount/Label"));
                // Nine stars are needed for the third box: its Get stays off.
                Click(session, MAP + "AnchorBottom/StageInfo/StarReward/rewardBox2");
                session.Step(10);
                Assert.Null(PlayerSession.Find(TOP + "PF_Star_Reward(Clone)/buttonGet"));
                Click(session, TOP + "PF_Star_Reward(Clone)/buttonClose");
                Click(session, MAP + "AnchorBottom/StageInfo/StarReward/rewardBox1");
                Click(session, TOP + "PF_Star_Reward(Clone)/buttonGet");
                Assert.NotNull(session.WaitFor(TOP + "pfCommonPopup(Clone)", 200, 5));
                Assert.Equal(Message.Ins.STAGE_REWARD_ADD_DONE, Text(TOP + "pfCommonPopup(Clone)/Popup/Label_Message"));
                // After the claim the first box's sprite switches to its opened form.
                Assert.Equal("stage_reward_box2_o", PlayerSession.Find(MAP + "AnchorBottom/StageInfo/StarReward/rewardBox1").GetComponent<UISprite>().spriteName);

                // The area reward already taken keeps Get off; the one earned is taken.
                Click(session, MAP + "AnchorTop/NORMAL310101/RewardAdd341102");
                session.Step(10);
                Assert.Null(PlayerSession.Find(TOP + "PF_Stage_Reward_Add_Info(Clone)/buttonGet"));
                Click(session, TOP + "PF_Stage_Reward_Add_Info(Clone)/buttonClose");
                Click(session, MAP + "AnchorTop/NORMAL310101/RewardAdd341101");
                Click(session, TOP + "PF_Stage_Reward_Add_Info(Clone)/buttonGet");
                Assert.NotNull(session.WaitFor(MAP + "AnchorTop/NORMAL310101/RewardAdd341101/SpriteBoxGot", 200, 0));
                // Two area rewards are recorded: the one taken before the test and the one for
                // 341101 just taken.
                Assert.Equal(2, MissionDataManager.Ins.playerStageRewardAddList.Count);
            }
        }

        // With the first area alone played (3 stars, no star row, the next area not cleared), the
        // second star box and the first area's box are not earned: their Get sends nothing.
        [Fact]
        public void UnearnedStarAndAreaRewardsCannotBeClaimed()
        {
            // Replaces the stage data with a file where only the first area is played, so neither
            // the first star box nor the area box is earned.
            server.SetAnswer("page/Mission/MissionStage.aspx", Screen.Answer("mission-first-area.json"));
            using (PlayerSession session = EnterMap())
            {
                Click(session, MAP + "AnchorBottom/StageInfo/StarReward/rewardBox1");
                Click(session, TOP + "PF_Star_Reward(Clone)/buttonGet");
                Click(session, TOP + "PF_Star_Reward(Clone)/buttonClose");
                Click(session, MAP + "AnchorTop/NORMAL310101/RewardAdd341101");
                Click(session, TOP + "PF_Stage_Reward_Add_Info(Clone)/buttonGet");
                // Leaves frames for any request or popup to appear before checking that none did.
                session.Step(30);
                Assert.DoesNotContain(server.Requests, r => r.Contains("setStarReward") || r.Contains("setStageRewardAdd"));
                Assert.Null(PlayerSession.Find(TOP + "pfCommonPopup(Clone)"));
            }
            server.ClearAnswers();
        }

        [Fact]
        public void ReadyScreenTakesAHelperOffCooldownAndLoadsTheBattle()
        {
            // Local time in the format of combined_force_date: Friend2, called now, is on
            // cooldown, while Friend3, called in 2024, is free.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            server.SetAnswer("page/Friend/getFriendList.aspx", "{ \"FriendList\": ["
                + Friend(2, "7ZWc67OE", 1110011, 45, now) + ", " + Friend(3, "7Jyg66as", 1110021, 5, "2024-01-01 00:00:00") + "] }");
            using (PlayerSession session = EnterMap())
            {
                Click(session, MAP + "AnchorTop/NORMAL310101/341104");
                Click(session, MAP + "AnchorCenter/PF_ReadyToBattle2(Clone)/ReadyToBattle/DeckInfo/NextButton");
                // The helper called a moment ago is on cooldown: its count shows and it is not taken.
                Click(session, READY + "ScrollView/Grid/Friend2");
                session.Step(10);
                Assert.EndsWith("분 남음", Text(READY + "ScrollView/Grid/Friend2/TimeOverPanel/TimeOverCnt/Label/TimeCountLabel"));
                // An empty nickname in the leader panel means no helper was taken by the click on
                // Friend2.
                Assert.Equal(string.Empty, Text(READY + "FriendLeaderPanel/NickNameLabel"));
                Click(session, READY + "ScrollView/Grid/Friend3");
                Assert.Equal("유리", Text(READY + "FriendLeaderPanel/NickNameLabel"));
                Click(session, READY + "Button/StartButton");
                Assert.True(session.RunUntil(() => session.SceneName == "BattleScene", 600), "BattleScene loaded");
                // The battle carries the card of the helper chosen, 1110021 from Friend3's record.
                Assert.Equal(1110021, BattleDataManager.Ins.friendCard.card_id);
            }
            server.ClearAnswers();
        }

        // Too few power capsules for the area: Start offers the shop's capsules instead of the battle.
        [Fact]
        public void ReadyScreenRefusesTheBattleWithTooFewCapsules()
        {
            // Zero power capsules in the player's data makes Start refuse the battle.
            server.SetAnswer("page/User/getUserData.aspx", Screen.Page("User", "getUserData.json").Replace("\"curPowerCapsule\": 33", "\"curPowerCapsule\": 0"));
            using (PlayerSession session = EnterMap())
            {
                Click(session, MAP + "AnchorTop/NORMAL310101/341104");
                Click(session, MAP + "AnchorCenter/PF_ReadyToBattle2(Clone)/ReadyToBattle/DeckInfo/NextButton");
                Click(session, READY + "Button/StartButton");
                Assert.NotNull(session.WaitFor(TOP + "pfCommonPopup(Clone)/Popup/ButtonYes", 200, 5));
                Assert.Equal(Message.Ins.CAPSULE_ALERT, Text(TOP + "pfCommonPopup(Clone)/Popup/Label_Message"));
                // The refusal leaves the game on the map instead of loading BattleScene.
                Assert.Equal("MissionSelectScene", session.SceneName);
            }
            server.ClearAnswers();
        }

        [Fact]
        public void StoryReplayPlaysOnlyAReadChapter()
        {
            using (PlayerSession session = EnterLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonStory");
                Click(session, STORY + "buttonSubStory");
                // Waits for entry 151 of the sub-story list, so the list has been loaded before
                // switching tabs.
                Assert.NotNull(session.WaitFor(STORY + "spriteBG/storyList/storyTable/151", 100, 5));
                Click(session, STORY + "buttonMainStory");
                Click(session, STORY + "spriteBG/storyList/storyTable/103");
                // Gives chapter 103's click 30 frames; no dialogue opens in that time.
                session.Step(30);
                Assert.Null(PlayerSession.Find(TOP + "PF_Dialogue(Clone)"));
                Click(session, STORY + "spriteBG/storyList/storyTable/101");
                // Chapter 101 opens the dialogue, whose first line is then read.
                Assert.NotNull(session.WaitFor(TOP + "PF_Dialogue(Clone)/Content/ContentData/Label/ContentLabel", 600, 0));
                Assert.Equal("관측소에 적 신호가 잡혔습니다.", Text(TOP + "PF_Dialogue(Clone)/Content/ContentData/Label/ContentLabel"));
            }
        }

        [Fact]
        public void StoryReplayReloadsTheSameChapters()
        {
            using (PlayerSession session = EnterLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonStory");
                Click(session, STORY + "buttonSubStory");
                Assert.NotNull(session.WaitFor(STORY + "spriteBG/storyList/storyTable/151", 100, 5));
                // Clicking the same tab again must keep the list: entry 151 is still there after 5
                // frames.
                Click(session, STORY + "buttonSubStory");
                session.Step(5);
                Assert.NotNull(PlayerSession.Find(STORY + "spriteBG/storyList/storyTable/151"));
            }
        }

        /// <summary>
        /// Builds one friend record of the friend list answer, with player level 8 and card level 5
        /// fixed; for example Friend(3, nick, 1110021, 5, "2024-01-01 00:00:00") gives uid 3, card
        /// 1110021, closeness 5 and that call time.
        /// </summary>
        private static string Friend(int aUid, string aNickName, int aCard, int aCloseness, string aCalled)
        {
            return "{ \"player_uid\": " + aUid + ", \"nick_name\": \"" + aNickName + "\", \"player_level\": 8, \"delegatecard\": " + aCard
                + ", \"card_level\": 5, \"closeness\": " + aCloseness + ", \"combined_force_date\": \"" + aCalled + "\" }";
        }

        // The lobby, once its Start is done (its last popup, the grow-up package, is closed).
        private PlayerSession EnterLobby()
        {
            // Starts the session with no first argument, against the class's server.
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            // The lobby's start opens the grow-up package popup last; closing it frees the lobby's
            // buttons.
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            return session;
        }

        // The lobby's story button and the first planet lead to the mission map.
        private PlayerSession EnterMap()
        {
            PlayerSession session = EnterLobby();
            Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMainStory");
            Click(session, TOP + "PF_Planet(Clone)/ButtonAres");
            // Waits for both the scene name and the scene manager's DONE state, so clicks come
            // only after the manager reports its work finished.
            Assert.True(session.RunUntil(() => session.SceneName == "MissionSelectScene"
                && SceneManager.Ins.smstate == State.SCENEMANAGER_TYPE.DONE, 600), "map shown");
            // Ten more frames let the map's nodes and popups be built.
            session.Step(10);
            return session;
        }

        /// <summary>
        /// Waits up to 600 for the object, a shorter limit than Screen.Click's 3000.
        /// </summary>
        private static void Click(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 600, 10) != null, "shown: " + path);
            session.Click(path);
        }

        /// <summary>
        /// Unlike the shop tests' Label, which returns null for a missing object, this fails the
        /// test when the path is not found.
        /// </summary>
        private static string Text(string path)
        {
            GameObject go = PlayerSession.Find(path);
            Assert.True(go != null, "shown: " + path);
            return go.GetComponent<UILabel>().text;
        }
    }
}
