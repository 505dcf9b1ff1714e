using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The equipment screen (CardDeck/PF_EquipmentNeo in CardInvenScene), opened from a card's
    /// detail: jobs with the clicks a player makes, and the mistakes their code checks for.
    /// </summary>
    public class EquipmentTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Prefix of the popup layer; the info, reinforce, disarm and common message popups all
        /// appear as clones under it.
        /// </summary>
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string EQ = "CardDeck/PF_EquipmentNeo/";
        /// <summary>
        /// An index appended to this prefix names a grid cell; the tests use cells 0 and 1 of the
        /// current page.
        /// </summary>
        private const string GRID = EQ + "EquipmentNeoInvenPanel/EquCellSet/PF_EquipmentNeoIcon";
        private const string INFO = TOP + "PF_EquNeoInfo_PopUp(Clone)/Buttons/";
        private readonly GameServerStandIn server;

        public EquipmentTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void EquipsAnArmourAndDisarmsIt()
        {
            using (PlayerSession session = OpenEquipment("CardSlot_1"))
            {
                Assert.Equal("1 / 5", Label(session, EQ + "EquipmentNeoInvenPanel/PageControl/Page_Label"));
                // Selecting cell 1 opens its info popup, and the Reinforce button there equips the
                // item once the mini popup is confirmed.
                Click(session, GRID + "1");
                Click(session, INFO + "Reinforce_Button");
                Click(session, TOP + "PF_EquNeoReinforce_miniPopup(Clone)/ConfirmButton");
                // After equipping, the item shows in the card's defense slot, and the same slot
                // path is clicked below to reach disarming.
                string slot = EQ + "CardPanel/EquipmentSlot/DefenseSlotSprite/PF_EquipmentNeoIcon_Defense";
                Assert.Equal("720002", Sprite(session, slot + "/EquNeoSpr"));
                Assert.Equal("(+86)", Label(session, EQ + "CardPanel/StatInfo/Def/DefEqu_Label"));
                Assert.Contains(server.Requests, r => r.Contains("page/EquipmentNeo/reinforceEquipmentNeo.aspx"));

                Click(session, slot);
                Click(session, INFO + "Disarming_Button");
                Click(session, TOP + "PF_EquNeoDisarming_miniPopup(Clone)/ConfirmButton");
                Assert.Equal("(+0)", Label(session, EQ + "CardPanel/StatInfo/Def/DefEqu_Label"));
                // Single throws unless exactly one owned item has uid 9002, so this also checks
                // that the list holds it once; its card_reinforced is back to 0 after disarming.
                Assert.Equal(0, EquipmentDataManager.Ins.playerEquipmentNeoList.Single(e => e.equipment_uid == 9002).card_reinforced);
            }
        }

        [Fact]
        public void RefusesAWeaponOfAnotherAttributeAndAnEmptySale()
        {
            using (PlayerSession session = OpenEquipment("CardSlot_2"))
            {
                Click(session, GRID + "0");
                // Requests recorded so far are counted, so the check below looks only at what the
                // Reinforce click sends.
                int requests = server.Requests.Count();
                Click(session, INFO + "Reinforce_Button");
                // The refusal is looked for in the whole session dump rather than at a fixed label
                // path.
                Assert.Contains(Message.Ins.EQUIPMENTNEO_NO_EQUAL_ATTRIBUTE, PlayerSession.Dump());
                Assert.DoesNotContain(server.Requests.Skip(requests), r => r.Contains("page/EquipmentNeo/reinforceEquipmentNeo.aspx"));

                // Closes the refusal popup and then the info popup so that the sell buttons
                // underneath can be reached.
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                Click(session, TOP + "PF_EquNeoInfo_PopUp(Clone)/BackSprAndCancelButton/CloseButton");
                // Entering sell mode and confirming with nothing picked must raise the
                // select-first message.
                Click(session, EQ + "EquipmentNeoInvenPanel/ButtonSet/SellSelect_Button");
                Click(session, EQ + "EquipmentNeoInvenPanel/ButtonSet/SellConfirm_Button");
                Assert.Contains(Message.Ins.EQUIPMENTNEO_PLZ_SELECT_EQU, PlayerSession.Dump());
            }
        }

        // The sort list's pick (its onChange, wired as in the scene) re-sorts the grid: the ring first.
        [Fact]
        public void SortPickPutsTheRingFirst()
        {
            using (PlayerSession session = OpenEquipment("CardSlot_1"))
            {
                Assert.Equal("720001", Sprite(session, GRID + "0/EquNeoSpr"));
                // Pick chooses the list's option by its shown text; the steps after it run the
                // frames in which onChange re-sorts the grid.
                session.Pick(EQ + "EquipmentNeoInvenPanel/GameObjectForSort/SortEquNeoList", "반지 순");
                session.Step(10);
                Assert.Equal("반지 순", Label(session, EQ + "EquipmentNeoInvenPanel/GameObjectForSort/SortEquNeoList/Label"));
                Assert.Equal("720005", Sprite(session, GRID + "0/EquNeoSpr"));
                Assert.Equal("720001", Sprite(session, GRID + "1/EquNeoSpr"));
            }
        }

        // A sort picked on page 2 returns to page 1, where the left page button is off.
        [Fact]
        public void SortPickOnPageTwoLeavesNoPageBeforeTheFirst()
        {
            using (PlayerSession session = OpenEquipment("CardSlot_1"))
            {
                Click(session, EQ + "EquipmentNeoInvenPanel/PageControl/Right_Button");
                Assert.Equal("2 / 5", Label(session, EQ + "EquipmentNeoInvenPanel/PageControl/Page_Label"));
                session.Pick(EQ + "EquipmentNeoInvenPanel/GameObjectForSort/SortEquNeoList", "반지 순");
                session.Step(10);
                // With the sort back on page 1, this click must leave the label at 1 / 5 instead
                // of moving to a page before the first.
                Click(session, EQ + "EquipmentNeoInvenPanel/PageControl/Left_Button");
                Assert.Equal("1 / 5", Label(session, EQ + "EquipmentNeoInvenPanel/PageControl/Page_Label"));
                Assert.Equal("720005", Sprite(session, GRID + "0/EquNeoSpr"));
            }
        }

        /// <summary>
        /// Logs in, opens the card deck, then the given slot's card detail and its equipment view,
        /// and returns once grid cell 0 exists. The caller owns the session and disposes it.
        /// </summary>
        private PlayerSession OpenEquipment(string slot)
        {
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            // Waited for directly with larger wait arguments than Click uses, because the button
            // only appears after login finishes.
            Assert.True(session.WaitFor("MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonCardDeck", 3000, 60) != null);
            session.Click("MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonCardDeck");
            Click(session, "UIRoot/AnchorCenter/CardDeckInfo/" + slot + "/pf_CardMini");
            Click(session, TOP + "PF_CardDetailView(Clone)/Buttons/EquipmentButton");
            Assert.True(session.WaitFor(GRID + "0", 300, 10) != null, "equipment shown");
            return session;
        }

        /// <summary>
        /// Fails with the path if the object never appears, instead of clicking nothing. The 30
        /// steps afterwards let the click's effects play out before the next check.
        /// </summary>
        private static void Click(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 600, 10) != null, "shown: " + path);
            session.Click(path);
            session.Step(30);
        }

        /// <summary>
        /// Waiting first means a label created by the last click is not missed.
        /// </summary>
        private static string Label(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 300, 10) != null, "shown: " + path);
            return PlayerSession.Find(path).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// Works like Label but returns the UISprite's spriteName, which the tests compare with
        /// numbers such as 720002.
        /// </summary>
        private static string Sprite(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 300, 10) != null, "shown: " + path);
            return PlayerSession.Find(path).GetComponent<UISprite>().spriteName;
        }
    }
}
