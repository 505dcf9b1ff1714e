/*
 * Drives the gacha scene by clicking through a PlayerSession against the GameServerStandIn that
 * the xunit class fixture shares, then checks labels, the requests the server logged, and the
 * player's card and piece data. Each test gets the scene from OpenGacha, which logs in as a guest
 * from StartScene and presses the lobby's gacha button. A test that needs other data first
 * replaces a page's answer with SetAnswer, built by text replacement on the stored JSON answers.
 * Request checks read server.Requests as lines of method, path and status; a test that expects
 * nothing to be sent counts the log before acting and skips that many entries.
 */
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
    /// The gacha scene's jobs, from the lobby's gacha button, on the server stand-in's data: a card
    /// draw, the MC shop and the piece summons, and the checks of each.
    /// </summary>
    public class GachaTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Path prefixes for PlayerSession.Find: CENTER is StartScene's centre anchor, TOP the
        /// scene manager's top panel where the popups appear, and GACHA the gacha scene's UI root.
        /// </summary>
        private const string CENTER = "UIRoot/AnchorCenter/";
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string GACHA = "GachaScene/UIRoot/";
        /// <summary>
        /// The user-data page, whose answer some tests rewrite to give a poorer or fuller player.
        /// </summary>
        private const string USER_PAGE = "page/User/getUserData.aspx";
        private readonly GameServerStandIn server;

        /// <summary>
        /// xunit builds a new instance for each test, so the constructor runs before every test.
        /// </summary>
        public GachaTests(ServerFixture fixture)
        {
            server = fixture.Server;
            // The fixture's server is shared by the class's tests, so answers left by an earlier
            // test are dropped here.
            server.ClearAnswers();
        }

        /// <summary>
        /// The friend point draw: 300 points make three draws; the cards of the answer are shown
        /// one by one and join the player's cards.
        /// </summary>
        [Fact]
        public void FriendPointDrawShowsAndKeepsTheCards()
        {
            // Disposing the session at the end of the using block ends the run before the next
            // test starts one.
            using (PlayerSession session = OpenGacha())
            {
                // The demo card notice, shown as getDemocardActiveInfo's plain answer says (rt 1).
                Assert.NotNull(session.WaitFor(GACHA + "AnchorCenter/GameObjectForPropertyBanner/PropertyBanner/attribute_banner/DemocardInfoLabel", 300, 10));
                // The side menu's first entry is the friend point draw; its confirm title names
                // the three-draw kind.
                Click(session, GACHA + "AnchorCenter/GameObjectForSideMenu/SideMenu/Grid/PF_SideMenu(Clone)");
                Assert.Equal("일반 3회", Label(session, TOP + "PF_GachaConfirm(Clone)/Confirm/labelTitle"));
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk");

                // The result popup shows one card at a time: its counter starts at "1 / 3", and
                // each OK steps to the next card.
                string result = TOP + "PF_GaChaResult(Clone)/Gacha/";
                Assert.Equal("1 / 3", Label(session, result + "labelCardCount"));
                Assert.Equal("미오", Label(session, result + "GachaCard/PF_Card(Clone)/Label/Label_Name"));
                Click(session, result + "Button_Ok");
                Assert.Equal("2 / 3", Label(session, result + "labelCardCount"));
                // The status in each logged line is checked too, so a request that failed on the
                // server would not match.
                Assert.Contains(server.Requests, r => r.StartsWith("POST page/Gacha/BuyCard.aspx 200"));
                // After the draw, each of these uids must be in CardDataManager's list, so the
                // cards were added and not only shown.
                int[] drawn = { 5101, 5102, 5103 };
                Assert.All(drawn, uid => Assert.Contains(CardDataManager.Ins.cardInfoList, c => c.card_uid == uid));
            }
        }

        /// <summary>
        /// A drawn four-star card brings the popup shop's offer 201 over the result.
        /// </summary>
        [Fact]
        public void FourStarDrawOffersThePopupShop()
        {
            // Set before OpenGacha so the draw gets this answer; the next test's constructor
            // clears it.
            server.SetAnswer("page/Gacha/BuyCard.aspx", Screen.Answer("gacha-4star.json"));
            using (PlayerSession session = OpenGacha())
            {
                Click(session, GACHA + "AnchorCenter/GameObjectForSideMenu/SideMenu/Grid/PF_SideMenu(Clone)");
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk");
                // "1 / 1" shows the replaced answer holds one card only.
                Assert.Equal("1 / 1", Label(session, TOP + "PF_GaChaResult(Clone)/Gacha/labelCardCount"));
                // The offer comes after the result, so the test waits for it instead of looking
                // once.
                Assert.True(session.WaitFor(TOP + "PF_PopupShop201(Clone)/MainPanel", 600, 10) != null, "offer 201 shown");
            }
        }

        /// <summary>
        /// A draw the server refuses (rt 0) shows its message and takes the wait sprite away.
        /// </summary>
        [Fact]
        public void RefusedDrawShowsItsMessageAndFreesTheScreen()
        {
            // Replace matches the exact text, spacing included; if the stored JSON is written
            // differently, nothing is replaced, the draw goes through, and the message check
            // fails.
            server.SetAnswer("page/Gacha/BuyCard.aspx", Screen.Page("Gacha", "BuyCard.json")
                .Replace("\"rt_type\": 1, \"rt_desc\": \"\"", "\"rt_type\": 0, \"rt_desc\": \"sold out\""));
            using (PlayerSession session = OpenGacha())
            {
                Click(session, GACHA + "AnchorCenter/GameObjectForSideMenu/SideMenu/Grid/PF_SideMenu(Clone)");
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk");
                // ShowsMessage looks through the whole dump, so it finds the server's text in any
                // popup.
                ShowsMessage(session, "sold out");
                // The wait sprite has to be moved to y 1200 after the refusal; if it stayed in
                // place, it would keep covering the screen.
                Assert.Equal(1200f, SceneManager.Ins.connectionWait.transform.localPosition.y);
            }
            // Runs only when every assert passes; a failed test relies on the next constructor to
            // clear the answer.
            server.ClearAnswers();
        }

        /// <summary>
        /// The MC shop sells its first card for 20 of the player's 30 coins.
        /// </summary>
        [Fact]
        public void McShopBuysTheCard()
        {
            using (PlayerSession session = OpenGacha())
            {
                // The MC tab lists the cards bought with master coins; the first card's buy button
                // opens the same confirm popup as a draw.
                Click(session, GACHA + "AnchorTopLeft/GachaType/buttonMC");
                Click(session, GACHA + "AnchorCenter/GameObjectForMCCard/MCCard/Grid/PF_MC_Card(Clone)/Information/buttonBuy");
                // The confirm popup shows the price, 20, before anything is sent.
                Assert.Equal("20", Label(session, TOP + "PF_GachaConfirm(Clone)/Confirm/labelAmount"));
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk");

                // The success popup and the new card uid show the purchase went through.
                Assert.Equal(Message.Ins.GACHA_MC_BUY_SUCCESS, Label(session, TOP + "pfCommonPopup(Clone)/Popup/Label_Message"));
                Assert.Contains(CardDataManager.Ins.cardInfoList, c => c.card_uid == 5201);
            }
        }

        /// <summary>
        /// The legend summon spends 50 of the 60 legend pieces; the memory summon spends the
        /// pieces of its card, and its list shows what is left.
        /// </summary>
        [Fact]
        public void SummonsSpendThePieces()
        {
            using (PlayerSession session = OpenGacha())
            {
                // The summon tab's legend button opens a try popup before the request is sent.
                Click(session, GACHA + "AnchorTopLeft/GachaType/buttonSummon");
                Click(session, GACHA + "AnchorCenter/GameObejctForSummonGacha/Normal_Legend/GachaButton");
                Click(session, TOP + "PF_SummongachaTryPopup(Clone)/Buttons/ConfirmButton");
                Assert.Equal("카이", Label(session, TOP + "PF_RewardCardResult(Clone)/Gacha/GachaCard/PF_Card(Clone)/Label/Label_Name"));
                // 60 legend pieces minus the 50 the summon costs leaves 10.
                Assert.Equal(10, SummongachaDataManager.Ins.summongachaPlayerPiece.legend_piece_count);

                // The first memory piece entry in the list, whose label shows held/needed pieces.
                string piece = GACHA + "AnchorCenter/GameObejctForSummonGacha/Memory/MemoryList/ScrollView/Grid/PF_Memory_Piece(Clone)";
                // 25 pieces held against 20 needed.
                Assert.Equal("25/20", Label(session, piece + "/NeedLabel"));
                Click(session, piece);
                // The try popup also shows the luna cost, with a thousands separator.
                Assert.Equal("5,000", Label(session, TOP + "PF_SummongachaTryPopup(Clone)/Notice/Luna/LabelLuna"));
                Click(session, TOP + "PF_SummongachaTryPopup(Clone)/Buttons/ConfirmButton");
                // 25 minus 20 leaves 5; the list updates after the answer arrives, so RunUntil
                // polls for the new label.
                Assert.True(session.RunUntil(() => Label(session, piece + "/NeedLabel") == "5/20", 300), "pieces left shown");
                Assert.Contains(server.Requests, r => r.StartsWith("POST page/Gacha/summonGachaUseMemoryPiece.aspx 200"));
            }
        }

        /// <summary>
        /// A poor player: too few friend points, too little lon, master coins and luna, and too
        /// few memory pieces each show the code's own message, and nothing is bought.
        /// </summary>
        [Fact]
        public void ShortMoneyAndPiecesShowTheirMessages()
        {
            // friend_point 300 becomes 50, less than the three-draw's 300; master_coin 30 becomes
            // 5, less than the card's 20; lon and luna are lowered for the festival draw and the
            // summon.
            string user = Screen.Page("User", "getUserData.json")
                .Replace("\"friend_point\": 300", "\"friend_point\": 50").Replace("\"lon\": 50", "\"lon\": 10")
                .Replace("\"master_coin\": 30", "\"master_coin\": 5").Replace("\"luna\": 12000", "\"luna\": 1000");
            server.SetAnswer(USER_PAGE, user);
            // piece_amount 25 becomes 5, below the 20 the first memory piece needs.
            server.SetAnswer("page/Gacha/getSummonGachaInitData.aspx",
                Screen.Page("Gacha", "getSummonGachaInitData.json")
                    .Replace("\"piece_amount\": 25", "\"piece_amount\": 5"));
            using (PlayerSession session = OpenGacha())
            {
                // Requests sent while opening the scene are counted here, so the final check looks
                // only at what the refused purchases could have sent.
                int sent = server.Requests.Count;
                Click(session, GACHA + "AnchorCenter/GameObjectForSideMenu/SideMenu/Grid/PF_SideMenu(Clone)");
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk");
                ShowsMessage(session, Message.Ins.GACHA_NO_FP);

                // The festival tab's draw is paid in lon, so the lowered lon brings AWAKE_NORON.
                Click(session, GACHA + "AnchorTopLeft/GachaType/buttonFestival");
                Click(session, GACHA + "AnchorCenter/GameObjectForSidePropertyMenu/SidePropertyMenu/Grid/PF_SideMenu(Clone)");
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk");
                ShowsMessage(session, Message.Ins.AWAKE_NORON);

                Click(session, GACHA + "AnchorTopLeft/GachaType/buttonMC");
                Click(session, GACHA + "AnchorCenter/GameObjectForMCCard/MCCard/Grid/PF_MC_Card(Clone)/Information/buttonBuy");
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk");
                ShowsMessage(session, Message.Ins.GACHA_NO_MC);

                Click(session, GACHA + "AnchorTopLeft/GachaType/buttonSummon");
                // The list's entries are clones with the same name, so children are taken by index
                // instead of by path.
                Transform grid = PlayerSession.Find(GACHA + "AnchorCenter/GameObejctForSummonGacha/Memory/MemoryList/ScrollView/Grid").transform;
                // Child 0 has only 5 pieces and is refused at once, without a try popup.
                UICamera.Click(grid.GetChild(0).gameObject);
                ShowsMessage(session, Message.Ins.SUMMONGACHA_NORMAL_FAIL_NOT_ENOUGH_PIECE);
                // Child 2 gets as far as the try popup, where the lowered luna refuses the summon
                // on confirm.
                UICamera.Click(grid.GetChild(2).gameObject);
                Click(session, TOP + "PF_SummongachaTryPopup(Clone)/Buttons/ConfirmButton");
                ShowsMessage(session, Message.Ins.SHOP_NO_LUNA);

                // One check covers all three purchase pages; any of them in the log would mean a
                // refused purchase was still sent.
                Assert.DoesNotContain(server.Requests.Skip(sent), r => r.Contains("BuyCard") || r.Contains("BuyMCCard") || r.Contains("summonGachaUse"));
            }
            server.ClearAnswers();
        }

        /// <summary>
        /// A full card inventory stops the friend point draw before it is sent.
        /// </summary>
        [Fact]
        public void FullInventoryStopsTheDraw()
        {
            // Raising curCardCnt to 50 makes the inventory count as full, so the client refuses
            // the draw before any request.
            server.SetAnswer(USER_PAGE, Screen.Page("User", "getUserData.json")
                .Replace("\"curCardCnt\": 3", "\"curCardCnt\": 50"));
            using (PlayerSession session = OpenGacha())
            {
                int sent = server.Requests.Count;
                Click(session, GACHA + "AnchorCenter/GameObjectForSideMenu/SideMenu/Grid/PF_SideMenu(Clone)");
                Click(session, TOP + "PF_GachaConfirm(Clone)/Confirm/ButtonOk");
                ShowsMessage(session, Message.Ins.GACHA_NOT_ENOUGH_CARDSLOT);
                // Only requests after the count are checked, as in the poor player test.
                Assert.DoesNotContain(server.Requests.Skip(sent), r => r.Contains("BuyCard"));
            }
            server.ClearAnswers();
        }

        /// <summary>
        /// A swipe of the main banner (GachaBannerCtr) moves the rotation on a page: the next slide
        /// lights the third dot instead of the second.
        /// </summary>
        [Fact]
        public void BannerSwipeMovesTheRotationOn()
        {
            using (PlayerSession session = OpenGacha())
            {
                // The main banner and the row of page dots; each dot has an enable child shown
                // while its page is current.
                string banner = GACHA + "AnchorCenter/GameObjectForMainBanner/MainBanner/Grid/PF_MainBanner(Clone)";
                string dots = GACHA + "AnchorCenter/BannerOrder/BannerOrder";
                Assert.True(session.WaitFor(banner, 300, 10) != null, "shown: " + banner);
                // The first dot's object is kept before the swipe so its activeSelf can be read
                // after the slide.
                GameObject first = PlayerSession.Find(dots + "1/enable");
                // A drag from the banner onto itself counts as a swipe.
                UICamera.Drag(PlayerSession.Find(banner), PlayerSession.Find(banner));
                Assert.True(session.RunUntil(() => !first.activeSelf, 600), "slid");
                // The third dot is current after the swipe, one page past the second dot a plain
                // slide would light.
                Assert.NotNull(PlayerSession.Find(dots + "3/enable"));
            }
        }

        // The start's clicks, then the lobby's gacha button; the gacha scene once it has loaded.
        private PlayerSession OpenGacha()
        {
            // A null data path starts with no saved data, so the privacy and terms consent appears
            // and is clicked below.
            PlayerSession session = PlayerSession.Start(null, server);
            session.LoadScene("StartScene");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
            Click(session, CENTER + "buttonGuest");
            Click(session, CENTER + "pfLoginWarning(Clone)/buttonOK");
            Click(session, CENTER + "pfServerSelect(Clone)/StartButton");
            // The lobby first shows the growth package popup; it is closed so the gacha button can
            // be reached.
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonGacha");
            // The scene change is asynchronous; the top info label is then awaited as a sign the
            // scene has built its UI.
            Assert.True(session.RunUntil(() => session.SceneName == "GachaScene", 600), "moved to GachaScene");
            Assert.NotNull(session.WaitFor(GACHA + "AnchorTopLeft/PF_TopInfoGacha(Clone)/MC/Label", 600, 10));
            return session;
        }

        /// <summary>
        /// Polls for up to 300 of RunUntil's steps until the message appears anywhere in the dump.
        /// </summary>
        private static void ShowsMessage(PlayerSession session, string aMessage)
        {
            // The dump writes line breaks as the two characters backslash and n, so the message's
            // line breaks are escaped the same way before matching.
            Assert.True(session.RunUntil(() => PlayerSession.Dump().Contains(aMessage.Replace("\n", "\\n")), 300), "shown: " + aMessage);
        }
    }
}
