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
    /// The shop from the lobby: goods bought with game currency, the top-up offer when it is short,
    /// and real-money goods that reach the billing stand-in and stop unpaid.
    /// </summary>
    public class ShopTests : IClassFixture<ServerFixture>
    {
        private const string CENTER = "UIRoot/AnchorCenter/";
        private const string SHOP = "ShopScene/UIRoot/";
        private const string ITEM = SHOP + "AnchorCenter/GameObjectForShop/Shop/Grid/PF_ShopItem(Clone)/buttonBuy";
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private readonly GameServerStandIn server;

        public ShopTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
            Services.Billing.ClearAnswers();
        }

        /// <summary>
        /// The tabs list their goods (Lon first, then Luna); the VIP tab of a VIP 0 player shows the
        /// code's message and the Luna goods stay.
        /// </summary>
        [Fact]
        public void TabsListTheirGoodsAndVipZeroHasNone()
        {
            using (PlayerSession session = OpenShop())
            {
                string goods = SHOP + "AnchorCenter/GameObjectForShop/";
                Assert.Equal("론", Label(goods + "labelShopTitle"));
                Click(session, SHOP + "AnchorBottom/ShopMenu/buttonLuna");
                Assert.True(session.RunUntil(() => Label(goods + "Shop/Grid/PF_ShopItem(Clone)/labelTitle") == "루나 25,000", 300), "luna goods");
                Click(session, SHOP + "AnchorBottom/ShopMenu/buttonVIP");
                Assert.Equal(Message.Ins.SHOP_VIP_ZERO, Popup(session));
                Assert.Equal("루나", Label(goods + "labelShopTitle"));
            }
        }

        /// <summary>
        /// A VIP 1 player's benefits: its own level first, then the next level's page.
        /// </summary>
        [Fact]
        public void VipBenefitsShowEachLevel()
        {
            server.SetAnswer("page/User/getUserData.aspx", UserData("\"vip_level\": 0", "\"vip_level\": 1"));
            using (PlayerSession session = OpenShop())
            {
                string benefit = TOP + "PF_VIPBenefit(Clone)/";
                Click(session, SHOP + "AnchorBottom/ShopMenu/buttonVIP");
                Click(session, SHOP + "AnchorTopLeft/PF_TopInfoShop(Clone)/spriteRemainVIP");
                Assert.True(session.RunUntil(() => Label(benefit + "spriteComment/labelMoney") == "론60개", 300), "VIP 1 benefits");
                Click(session, benefit + "Buttons/buttonVIP2");
                Assert.True(session.RunUntil(() => Label(benefit + "spriteComment/labelVIP") == "VIP 2", 300), "VIP 2 page");
                Assert.Equal("론600개", Label(benefit + "spriteComment/labelMoney"));
            }
        }

        /// <summary>
        /// A VIP 1 player who bought the week's one premium ticket: the ticket shows none left and is
        /// refused with the code's message, with nothing sent; the ★2 set shows what is left.
        /// </summary>
        [Fact]
        public void VipGoodWithNoneLeftIsRefused()
        {
            server.SetAnswer("page/User/getUserData.aspx", UserData("\"vip_level\": 0", "\"vip_level\": 1"));
            server.SetAnswer("page/Shop/getVIPBuy.aspx", Screen.Page("Shop", "getVIPBuy.json").Replace("\"premium_ticket\": 0", "\"premium_ticket\": 1"));
            using (PlayerSession session = OpenShop())
            {
                string goods = SHOP + "AnchorCenter/GameObjectForShop/Shop/Grid/PF_ShopItem(Clone)";
                Click(session, SHOP + "AnchorBottom/ShopMenu/buttonVIP");
                Assert.True(session.RunUntil(() => Label(goods + "/labelTitle") == "VIP 프리미엄 티켓", 300), "VIP goods");
                Assert.Equal("0개 구입 가능", Label(goods + "/labelBonus"));
                Assert.Equal("2개 구입 가능", Label(goods + "#2/labelBonus"));
                Click(session, ITEM);

                Assert.Equal(Message.Ins.NO_MORE_VIP_ITEM, Popup(session));
                Assert.Null(PlayerSession.Find(TOP + "PF_Confirm(Clone)"));
                Assert.DoesNotContain(server.Requests, r => r.Contains("BuyVIP"));
            }
        }

        /// <summary>
        /// The double-double package: its bonus needs no payment and is given from the server's
        /// answer; the package itself reaches the billing stand-in and stops unpaid.
        /// </summary>
        [Fact]
        public void PackageBonusIsGivenAndThePackageStopsUnpaid()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            using (session)
            {
                StartSceneTests.LogIn(session);
                string package = TOP + "PF_DoubleDoublePackage_Popup(Clone)/Main/";
                Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
                Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonDoubleDoublePack");
                Click(session, package + "Bonus_Reward/Reward2_Button/Receive_Button");
                Assert.Equal(Message.Ins.RECEIVE_REWARD_ON_STATION, Popup(session));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                session.Step(30);
                int requests = server.Requests.Count;
                Click(session, package + "784404Buy_Button");
                Assert.Equal(Message.Ins.LON_BUY_CANCEL, Popup(session));
                Assert.DoesNotContain(server.Requests.Skip(requests), r => r.Contains("SetInAppDataAndVerify"));
            }
        }

        /// <summary>
        /// The item tab's first goods (10 Lon) bought: the server's answer shows the success popup,
        /// and the top bar reads the currency from the player's data the server then answers.
        /// </summary>
        [Fact]
        public void BuyItemWithLon()
        {
            using (PlayerSession session = OpenShop())
            {
                Click(session, SHOP + "AnchorBottom/ShopMenu/buttonItem");
                Click(session, ITEM);
                Assert.Equal("10", Label(TOP + "PF_Confirm(Clone)/Confirm/labelAmount"));
                server.SetAnswer("page/User/getUserData.aspx", UserData("\"lon\": 50", "\"lon\": 40"));
                Click(session, TOP + "PF_Confirm(Clone)/Confirm/ButtonOk");

                Assert.Equal(Message.Ins.ITEM_BUY_SUCCESS, Popup(session));
                Assert.True(session.RunUntil(() => Label(SHOP + "AnchorTopLeft/PF_TopInfoShop(Clone)/Lon/Label") == "40", 300));
                Assert.Contains(server.Requests, r => r.StartsWith("POST page/Shop/BuyItem.aspx 200"));
            }
        }

        /// <summary>
        /// Too little Lon for the goods: the code's own message offers a top-up, and nothing is bought.
        /// </summary>
        [Fact]
        public void TooLittleLonOffersTopUp()
        {
            server.SetAnswer("page/User/getUserData.aspx", UserData("\"lon\": 50", "\"lon\": 3"));
            using (PlayerSession session = OpenShop())
            {
                Click(session, SHOP + "AnchorBottom/ShopMenu/buttonItem");
                Click(session, ITEM);
                int requests = server.Requests.Count;
                Click(session, TOP + "PF_Confirm(Clone)/Confirm/ButtonOk");

                Assert.Equal(Message.Ins.AWAKE_NORON, Popup(session));
                Assert.Equal(requests, server.Requests.Count);
            }
        }

        /// <summary>
        /// A Lon pack reaches the billing stand-in, which answers unpaid: the cancel message, no
        /// receipt to the server, no Lon given. Paid by the test's own call, the receipt goes to the
        /// server, whose data file does not verify it.
        /// </summary>
        [Fact]
        public void LonPackStopsUnpaid()
        {
            using (PlayerSession session = OpenShop())
            {
                Assert.Equal("론 33", Label(SHOP + "AnchorCenter/GameObjectForShop/Shop/Grid/PF_ShopItem(Clone)/labelTitle"));
                int requests = server.Requests.Count;
                Click(session, ITEM);
                Assert.Equal(Message.Ins.LON_BUY_CANCEL, Popup(session));
                Assert.Equal(requests, server.Requests.Count);
                Assert.Equal(50, UserDataManager.Ins.userData.lon);

                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                session.Step(30);
                Services.Billing.AnswerNextPurchasePaid("order1", "{}", "sign");
                Click(session, ITEM);
                Assert.Equal(Message.Ins.NOT_REAL_PURCHASE, Popup(session));
                Assert.Contains(server.Requests, r => r.StartsWith("POST page/Shop/SetInAppDataAndVerify.aspx 200"));
                Assert.Equal(50, UserDataManager.Ins.userData.lon);
            }
        }

        /// <summary>
        /// A Lon pack paid by the test's own call and verified by the server's answer (the test's
        /// too): the player data read after it has VIP 1, so the VIP level-up popup opens.
        /// </summary>
        [Fact]
        public void VerifiedLonPackRaisingVipShowsTheLevelUp()
        {
            using (PlayerSession session = OpenShop())
            {
                const string OK = "{ \"data1\": [ { \"rt_type\": 1, \"rt_desc\": \"\" } ] }";
                server.SetAnswer("page/Shop/SetInAppDataAndVerify.aspx", OK);
                server.SetAnswer("page/Shop/BuyLon.aspx", OK);
                server.SetAnswer("page/User/getUserData.aspx", UserData("\"vip_level\": 0", "\"vip_level\": 1"));
                Services.Billing.AnswerNextPurchasePaid("order2", "{}", "sign");
                Click(session, ITEM);

                string panel = TOP + "PF_VIPLevelUPPopup(Clone)/Main/";
                Assert.True(session.WaitFor(panel + "LevelUpPanel/NextLevel_Label", 600, 10) != null, "VIP level-up shown");
                Assert.Equal("VIP0", Label(panel + "LevelUpPanel/PreviousLevel_Label"));
                Assert.Equal("VIP1", Label(panel + "LevelUpPanel/NextLevel_Label"));
                Assert.Equal("VIP1혜택", Label(panel + "Benefit_Panel/Title_Label"));
            }
        }

        /// <summary>
        /// A lost stage battle given up: back on the map, the popup shop offers package 501; its
        /// goods reach the billing stand-in and stop unpaid.
        /// </summary>
        [Fact]
        public void DefeatOffersThePopupShop()
        {
            using (PlayerSession session = LoseABattle())
            {
                Click(session, TOP + "PF_BattleLoseDialogue(Clone)/BtnGiveUp");
                Click(session, TOP + "PF_BattleDefeatTip(Clone)/Button/ConfirmButton");
                string goods = TOP + "PF_PopupShop501(Clone)/MainPanel/Goods/";
                Assert.True(session.WaitFor(goods + "Goods2/Buy_Button", 600, 10) != null, "offer shown");
                Assert.Equal("버닝 패키지 2시간", Label(goods + "Goods2/Name_Label"));
                int requests = server.Requests.Count;
                Click(session, goods + "Goods2/Buy_Button");
                Assert.Equal(Message.Ins.LON_BUY_CANCEL, Popup(session));
                Assert.DoesNotContain(server.Requests.Skip(requests), r => r.Contains("SetInAppDataAndVerify"));
            }
        }

        /// <summary>
        /// A lost battle's reinforcement: a friend of closeness 5 costs 15 Lon, which the player
        /// with 3 Lon lacks; the code's own message, nothing paid.
        /// </summary>
        [Fact]
        public void ReinforcementLoanNeedsLon()
        {
            server.SetAnswer("page/User/getUserData.aspx", UserData("\"lon\": 50", "\"lon\": 3"));
            using (PlayerSession session = LoseABattle())
            {
                string select = TOP + "PF_SelectReinforce(Clone)/";
                Click(session, TOP + "PF_BattleLoseDialogue(Clone)/BtnReinforce");
                Click(session, select + "ScrollView/Grid/0001");
                Assert.Equal("5", Label(select + "ScrollView/Grid/0001/ClosenessLabel"));
                Click(session, select + "Buttons/ConfirmButton");
                Assert.True(session.WaitFor(TOP + "PF_AskUseLoanDialogue(Clone)/Button/ConfirmButton", 600, 10) != null, "cost asked");
                Assert.StartsWith("론 [FFF600]15[FFFFFF]", Label(TOP + "PF_AskUseLoanDialogue(Clone)/Label"));
                int requests = server.Requests.Count;
                Click(session, TOP + "PF_AskUseLoanDialogue(Clone)/Button/ConfirmButton");

                Assert.Equal(Message.Ins.REINFORCE_FAIL_BY_LON, Popup(session));
                Assert.DoesNotContain(server.Requests.Skip(requests), r => r.Contains("useLonForReinforcement"));
            }
        }

        // The guest login, then area 341103 of the story map, whose field beats the deck.
        private PlayerSession LoseABattle()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            string map = "MissionSelectScene/UIRoot/";
            string ready = map + "AnchorCenter/PF_ReadyToBattle2(Clone)/ReadyToBattle/";
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMainStory");
            Click(session, TOP + "PF_Planet(Clone)/ButtonAres");
            Click(session, map + "AnchorTop/NORMAL310101/341103");
            Click(session, ready + "DeckInfo/NextButton");
            Click(session, ready + "FriendListPanel/Button/StartButton");
            return session;
        }

        // The guest login of StartSceneTests, then the lobby's shop button.
        private PlayerSession OpenShop()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            session.LoadScene("StartScene");
            foreach (string path in new[] { "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy", "pfPrivacyAndTerm(Clone)/CheckBoxTerm",
                "pfPrivacyAndTerm(Clone)/buttonConfirm", "buttonGuest", "pfLoginWarning(Clone)/buttonOK", "pfServerSelect(Clone)/StartButton" })
            {
                Click(session, CENTER + path);
            }
            Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 3000), "moved to MainScene");
            session.Step(60);
            Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonShop");
            Assert.True(session.RunUntil(() => session.SceneName == "ShopScene", 600), "moved to ShopScene");
            Assert.True(session.WaitFor(ITEM, 600, 30) != null, "goods listed");
            return session;
        }

        private static string UserData(string from, string to)
        {
            return Screen.Page("User", "getUserData.json").Replace(from, to);
        }

        private static string Popup(PlayerSession session)
        {
            Assert.True(session.RunUntil(() => PlayerSession.Find(TOP + "pfCommonPopup(Clone)/Popup/Label_Message") != null, 600), "popup shown");
            return Label(TOP + "pfCommonPopup(Clone)/Popup/Label_Message");
        }

        private static string Label(string path)
        {
            GameObject go = PlayerSession.Find(path);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }
    }
}
