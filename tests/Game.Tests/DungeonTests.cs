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
    /// The mines and the lab from the lobby's gate, and the shape dungeon shop from the lobby, for a
    /// rank 16 player: each job up to the battle ready screen or the purchase, and each one's check.
    /// </summary>
    public class DungeonTests : IClassFixture<ServerFixture>
    {
        private const string CENTER = "UIRoot/AnchorCenter/";
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string GATE = TOP + "PF_Gate(Clone)/";
        private const string MINES = "UIRoot/AnchorCenter/MineList/ScrollView/Grid/";
        private const string AREAS = "UIRoot/AnchorCenter/MineAreaList/ScrollView/Grid/";
        private const string LAB = "LabScene/UIRoot/AnchorCenter/";
        private const string SHAPE = TOP + "PF_ShapeDungenPopup(Clone)/";
        private const string SHAPE_ITEM = SHAPE + "ItemList/ScrollView/Grid/PF_ShapeDungenItem(Clone)";
        private readonly GameServerStandIn server;

        public DungeonTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        /// <summary>
        /// Two mines listed with their used shovels; the first mine's areas, the one above the
        /// player's rank locked with the code's message; an open area leads to the battle ready screen.
        /// </summary>
        [Fact]
        public void MineAreaOpensBattleReady()
        {
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMission");
                Click(session, GATE + "buttonMine");
                Assert.True(session.RunUntil(() => session.SceneName == "DungeonScene", 600), "moved to DungeonScene");
                Assert.True(session.WaitFor(AREAS + "551103", 600, 10) != null, "areas listed");

                Assert.Equal("해저 광산 채굴장", Label(MINES + "352211/LabelMineTitle"));
                Assert.Equal("변경의 원시림", Label(MINES + "352212/LabelMineTitle"));
                Assert.Equal("게시판", Label(AREAS + "551102/spriteTitleBG/labelTitle"));
                Assert.Equal("랭크.30달성 시 오픈", Label(AREAS + "551103/Lock/labelLock"));

                Click(session, AREAS + "551102");
                Assert.True(session.WaitFor(CENTER + "PF_ReadyToBattle2(Clone)/ReadyToBattle", 600, 10) != null, "battle ready shown");
            }
        }

        /// <summary>
        /// A mine area fought from its ready screen: the shovel is spent (setMinePlayData, whose
        /// answer the mine data keeps), the area's enemies fought to the result, and OK goes back to
        /// the mine screen with the mine played open. A mine area (planet 130198) records no story quest.
        /// </summary>
        [Fact]
        public void MineBattleSpendsShovelAndReturns()
        {
            using (PlayerSession session = OpenLobby())
            {
                string ready = CENTER + "PF_ReadyToBattle2(Clone)/ReadyToBattle/";
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMission");
                Click(session, GATE + "buttonMine");
                Click(session, AREAS + "551102");
                Click(session, ready + "DeckInfo/NextButton");
                int quests = server.Requests.Count(r => r.Contains("setPlayerQuestData"));
                Click(session, ready + "FriendListPanel/Button/StartButton");
                Assert.True(session.RunUntil(() => session.SceneName == "BattleScene", 600), "moved to BattleScene");
                Assert.NotNull(session.WaitFor("BattleScene/UIRoot/AnchorRight/CardRight/Unit_p2_2", 600, 10));
                Assert.Contains(server.Requests, r => r.StartsWith("GET page/Dungeon/setMinePlayData.aspx 200"));
                Assert.Contains(DungeonDataManager.Ins.playerMineInfo, m => m.quest_id == 352211 && m.play_count == 2);

                Assert.NotNull(session.WaitFor(TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Confirm", 3000, 10));
                Assert.Equal("게시판", Label(TOP + "PF_BattleResult(Clone)/spriteBG/labelAreaName"));
                Click(session, TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Confirm");
                Assert.True(session.RunUntil(() => session.SceneName == "DungeonScene", 600), "back to the mines");
                Assert.True(session.WaitFor(AREAS + "551102", 600, 10) != null, "the mine played open");
                Assert.Equal(quests, server.Requests.Count(r => r.Contains("setPlayerQuestData")));
            }
        }

        /// <summary>
        /// The second mine's shovels are all used today: its area shows the code's message and no
        /// battle ready screen.
        /// </summary>
        [Fact]
        public void NoShovelLeftShowsMessage()
        {
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMission");
                Click(session, GATE + "buttonMine");
                Click(session, MINES + "352212");
                Click(session, AREAS + "551201");

                Assert.Equal(Message.Ins.NO_SHOVEL, Popup(session));
                Assert.Null(PlayerSession.Find(CENTER + "PF_ReadyToBattle2(Clone)"));
            }
        }

        /// <summary>
        /// The shape dungeon shop: a reward dearer than the pieces held gives the code's message and
        /// no request; a cheaper one, confirmed, is bought and the pieces shown are the server's.
        /// </summary>
        [Fact]
        public void ShapeDungeonBuysWithPieces()
        {
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/buttonShapeDungeon");
                Assert.True(session.WaitFor(SHAPE_ITEM + "#2", 600, 10) != null, "rewards listed");
                Assert.Equal("X12", Label(SHAPE + "ItemList/PieceCount/CountLabel"));

                Click(session, SHAPE_ITEM + "#2/BuyButton/BuyEnableState");
                Assert.Equal(Message.Ins.SHAPE_DUNGEON_ITEM_BUY_FAIL4, Popup(session));
                Assert.DoesNotContain(server.Requests, r => r.Contains("getShapeDungeonItemBuy"));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");

                Click(session, SHAPE_ITEM + "/BuyButton/BuyEnableState");
                Assert.True(session.RunUntil(() => Label(TOP + "PF_ShapeDungeonItemBuyPopup(Clone)/Confirm/Title/Label") == "루나 10,000", 300));
                Click(session, TOP + "PF_ShapeDungeonItemBuyPopup(Clone)/Confirm/ButtonOk");
                Assert.Equal(Message.Ins.SHAPE_DUNGEON_ITEM_BUY_SUCCESS, Popup(session));
                Assert.Equal("X7", Label(SHAPE + "ItemList/PieceCount/CountLabel"));
            }
        }

        /// <summary>
        /// The lab: the second lab is locked (every sector locked, start greyed); the first lab's
        /// third sector is open after two cleared, and start leads to the battle ready screen.
        /// </summary>
        [Fact]
        public void LabSectorStartsAndLockedLabStays()
        {
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMission");
                Click(session, GATE + "buttonLab");
                Click(session, LAB + "GameObjectForLabList/List/Grid/353002");
                Assert.True(session.RunUntil(() => Label(LAB + "GameObjectForLabSector/labelLabTitle") == "제2 연구실", 300));
                Assert.True(Shown(LAB + "GameObjectForLabSector/sector1/spriteLockKey"));
                Assert.True(Shown(LAB + "GameObjectForReward/buttonStart/SpriteBlackBG"));

                Click(session, LAB + "GameObjectForLabList/List/Grid/353001");
                Assert.True(session.RunUntil(() => Label(LAB + "GameObjectForLabSector/labelLabTitle") == "제1 연구실", 300));
                Assert.True(Shown(LAB + "GameObjectForLabSector/sector2/spriteClear"));
                Assert.True(Shown(LAB + "GameObjectForLabSector/sector3/spriteOpen"));
                Assert.False(Shown(LAB + "GameObjectForReward/buttonStart/SpriteBlackBG"));

                Click(session, LAB + "GameObjectForReward/buttonStart");
                Assert.True(session.WaitFor(LAB + "PF_ReadyToBattle2(Clone)/ReadyToBattle", 600, 10) != null, "battle ready shown");
            }
        }

        /// <summary>
        /// A player whose highest lab is the last one listed still gets the lab scene set up, its top bar shown.
        /// </summary>
        [Fact]
        public void TheLabSceneSetsUpForAPlayerAtTheLastLab()
        {
            server.SetAnswer("page/Lab/getPlayerLabData.aspx", Screen.Page("Lab", "getPlayerLabData.json").Replace("\"player_lab\": []",
                "\"player_lab\": [{ \"player_uid\": 1001, \"lab_id\": 353002, \"lab_type\": 1, \"final_reward_type\": 0, \"get_date\": \"2026-05-01 00:00:00\" }]"));
            using (PlayerSession session = OpenLobby())
            {
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMission");
                Click(session, GATE + "buttonLab");
                Assert.True(session.WaitFor("LabScene/UIRoot/AnchorTopLeft/PF_TopInfoDungeon(Clone)", 600, 10) != null, "top bar shown");
                Assert.Equal(353002, LabDataManager.Ins.playerLabInfo.Single().lab_id);
            }
        }

        /// <summary>
        /// The lab's open sector fought from its ready screen and won: the result names the area,
        /// no story quest is recorded (planet 130199), and OK goes back to the lab played.
        /// </summary>
        [Fact]
        public void LabBattleWinsAndReturnsToLab()
        {
            using (PlayerSession session = OpenLobby())
            {
                string ready = LAB + "PF_ReadyToBattle2(Clone)/ReadyToBattle/";
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMission");
                Click(session, GATE + "buttonLab");
                Click(session, LAB + "GameObjectForLabList/List/Grid/353001");
                Click(session, LAB + "GameObjectForReward/buttonStart");
                Click(session, ready + "DeckInfo/NextButton");
                int quests = server.Requests.Count(r => r.Contains("setPlayerQuestData"));
                Click(session, ready + "FriendListPanel/Button/StartButton");
                Assert.True(session.RunUntil(() => session.SceneName == "BattleScene", 600), "moved to BattleScene");
                Assert.Equal(State.BATTLE_TYPE.LAB, BattleDataManager.Ins.battleType);

                Assert.NotNull(session.WaitFor(TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Confirm", 3000, 10));
                Assert.Equal(State.BATTLE_STATE.WIN, BattleDataManager.Ins.battleState);
                Assert.Equal("구역 1-3", Label(TOP + "PF_BattleResult(Clone)/spriteBG/labelAreaName"));
                Click(session, TOP + "PF_BattleResult(Clone)/spriteBG/Btn_Confirm");
                Assert.True(session.RunUntil(() => session.SceneName == "LabScene", 600), "back to the lab");
                Assert.True(session.RunUntil(() => Label(LAB + "GameObjectForLabSector/labelLabTitle") == "제1 연구실", 300));
                Assert.Equal(561013, LabDataManager.Ins.lastLabArea.area_id);
                Assert.Equal(quests, server.Requests.Count(r => r.Contains("setPlayerQuestData")));
            }
        }

        private PlayerSession OpenLobby()
        {
            server.SetAnswer("page/User/getUserData.aspx", Screen.Page("User", "getUserData.json").Replace("\"player_level\": 4", "\"player_level\": 16"));
            PlayerSession session = PlayerSession.Start(null, server);
            session.LoadScene("StartScene");
            foreach (string path in new[] { "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy", "pfPrivacyAndTerm(Clone)/CheckBoxTerm",
                "pfPrivacyAndTerm(Clone)/buttonConfirm", "buttonGuest", "pfLoginWarning(Clone)/buttonOK", "pfServerSelect(Clone)/StartButton" })
            {
                Click(session, CENTER + path);
            }
            Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 3000), "moved to MainScene");
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            return session;
        }

        private static string Popup(PlayerSession session)
        {
            Assert.True(session.RunUntil(() => PlayerSession.Find(TOP + "pfCommonPopup(Clone)/Popup/Label_Message") != null, 600), "popup shown");
            return Label(TOP + "pfCommonPopup(Clone)/Popup/Label_Message");
        }

        private static bool Shown(string path)
        {
            GameObject go = PlayerSession.Find(path);
            return go != null && go.activeInHierarchy;
        }

        private static string Label(string path)
        {
            GameObject go = PlayerSession.Find(path);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }
    }
}
