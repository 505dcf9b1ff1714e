using System;
using System.IO;
using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The card screens (CardInvenScene) from the lobby, on the server stand-in's data: each job
    /// with the clicks (and drags) a player makes, and the mistake its code checks for.
    /// </summary>
    public class CardsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Popups are created under this top panel, so their paths start here and end in the
        /// prefab's "(Clone)" name.
        /// </summary>
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        /// <summary>
        /// Dropping a deck card on the list itself takes it out of the deck.
        /// </summary>
        private const string CARDS = "UIRoot/AnchorCenter/PF_CardList";
        /// <summary>
        /// List entries are named by card uid, so LIST + "5004" is the list card with uid 5004.
        /// </summary>
        private const string LIST = CARDS + "/CardListPanel/CardListTable/";
        private const string DECK = "UIRoot/AnchorCenter/CardDeckInfo/";
        private const string EVOLUTION = "UIRoot/AnchorCenter/PF_FixedEvolution/";
        /// <summary>
        /// Support screen paths go through its Right panel; SupportEquipsOnAnOpenSlotOnly swaps
        /// "/Right/" for "/CloseButton" to reach that screen's close button.
        /// </summary>
        private const string SUPPORT = TOP + "PF_CardSupport(Clone)/AnchorCenter/Right/";
        private readonly GameServerStandIn server;

        /// <summary>
        /// xUnit builds a new instance for each test, so this clear runs before every test. It also
        /// covers a test that stopped on a failed assertion before its own clear at the end.
        /// </summary>
        public CardsTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void DeckTakesCardsOutAndInAndRefusesASecondOfAnOrigin()
        {
            using (PlayerSession session = OpenCards())
            {
                // Takes the slot 3 card out, fills slot 4 with 5006, then tries 5004 in slot 5.
                // The 0 in the fifth place and the same-origin message show that this last drop
                // was refused.
                Drag(session, DECK + "CardSlot_3/pf_CardMini", CARDS);
                Drag(session, LIST + "5006", DECK + "CardSlot_4/pf_CardMini");
                Drag(session, LIST + "5004", DECK + "CardSlot_5/pf_CardMini");

                int[] deck = CardDeckDataManager.Ins.cardDeckInfoList[0].ps_cardUid;
                Assert.Equal(new[] { 5001, 5001, 5002, 0, 5006, 0, 0 }, deck);
                // The dump is searched as text, so the assertion only checks that the message
                // appeared somewhere on screen.
                Assert.Contains(Message.Ins.CARDDECK_EXCEPTION_SAME_ORIGIN, PlayerSession.Dump());
                Assert.Contains(server.Requests, r => r.Contains("page/CardDeck/saveCardDeck.aspx"));
            }
        }

        // A list card dragged in, then a swap of two deck cards: the deck card asked for the list
        // card's script (CardDeckListCardCtr) has none, so the swap is no second card of an origin.
        [Fact]
        public void DeckSwapAfterAListCardIsNoSecondOfAnOrigin()
        {
            using (PlayerSession session = OpenCards())
            {
                // The list card must go in first, because the swap that follows is what is being
                // checked.
                Drag(session, LIST + "5006", DECK + "CardSlot_3/pf_CardMini");
                Drag(session, DECK + "CardSlot_1/pf_CardMini", DECK + "CardSlot_2/pf_CardMini");
                Assert.DoesNotContain(Message.Ins.CARDDECK_EXCEPTION_SAME_ORIGIN, PlayerSession.Dump());
                Assert.Equal(new[] { 5001, 5002, 5001, 5006, 0, 0, 0 }, CardDeckDataManager.Ins.cardDeckInfoList[0].ps_cardUid);
            }
        }

        [Fact]
        public void EnhanceShowsTheAnswersCardAndAsksForALevelledMaterial()
        {
            using (PlayerSession session = OpenCards())
            {
                // Opens the enhance screen for the slot 1 card from its detail view.
                OpenFromDetail(session, "CardSlot_1", "EnhanceButton");
                // With 5005 as the material, confirm shows the notice about an enhanced material
                // and then is cancelled, so nothing is spent.
                Click(session, LIST + "5005");
                Click(session, "UIRoot/AnchorCenter/EnhanceCard/EnhanceButton");
                Click(session, TOP + "PF_EnhanceConfirm(Clone)/ConfirmButton");
                // Line breaks are compared in their escaped two-character form, as the dump text
                // holds them.
                Assert.Contains(Message.Ins.AWAKE_MATERIAL_CARD_ENHANCED_NOTICE.Replace("\n", "\\n"), PlayerSession.Dump());
                Click(session, TOP + "PF_EnhanceConfirm(Clone)/CancelButton");

                // 5005 is clicked again before 5006, and the second enhance is checked through
                // 5006 leaving the card list.
                Click(session, LIST + "5005");
                Click(session, LIST + "5006");
                Click(session, "UIRoot/AnchorCenter/EnhanceCard/EnhanceButton");
                Click(session, TOP + "PF_EnhanceConfirm(Clone)/ConfirmButton");
                string stat = TOP + "PF_EnhanceSuccess(Clone)/EnhanceSuccess/Bottom/Stat/";
                Assert.Equal("+0 > +1", Label(session, stat + "Label_Enhance"));
                // 132 is 120 plus a tenth; the bracketed code colours the new value in the label.
                Assert.Equal("120 > [FFFE00]132", Label(session, stat + "Label_Atk"));
                Assert.DoesNotContain(CardDataManager.Ins.cardInfoList, c => c.card_uid == 5006);
            }
        }

        [Fact]
        public void AwakeNeedsAMaterialThenLevelsTheSkill()
        {
            using (PlayerSession session = OpenCards())
            {
                OpenFromDetail(session, "CardSlot_1", "AwakeButton");
                // Confirming with no material chosen must give the no-card message before a
                // material is picked.
                Click(session, "UIRoot/AnchorCenter/Awake/ConfirmCardButton");
                Assert.Contains(Message.Ins.CARDDECK_EXCEPTION_NOCARD, PlayerSession.Dump());

                Click(session, LIST + "5004");
                Click(session, "UIRoot/AnchorCenter/Awake/ConfirmCardButton");
                Click(session, TOP + "PF_AwakeConfirm(Clone)/Bottom/ConfirmButton");
                Assert.Equal("Lv.2", Label(session, TOP + "PF_AwakeSuccess(Clone)/AwakeSuccess/Bottom/Skill/Label_SkillLevel"));
                Assert.Equal(2, CardDataManager.Ins.cardInfoList.Single(c => c.card_uid == 5001).skill1_level);
            }
        }

        [Fact]
        public void AwakeByPointsOnceTheWaitHasPassed()
        {
            using (PlayerSession session = OpenCards())
            {
                OpenFromDetail(session, "CardSlot_1", "AwakeButton");
                // The label shows the points the awake costs.
                Assert.Equal("3", Label(session, "UIRoot/AnchorCenter/Awake/AwakePoint/labelNeedPoint"));
                Click(session, "UIRoot/AnchorCenter/Awake/ConfirmPointButton");
                Click(session, TOP + "PF_AwakeConfirm(Clone)/Bottom/ConfirmButton");
                Assert.Equal("Lv.2", Label(session, TOP + "PF_AwakeSuccess(Clone)/AwakeSuccess/Bottom/Skill/Label_SkillLevel"));
                // The points path is checked through the request it sends, not only through the
                // result label.
                Assert.Contains(server.Requests, r => r.Contains("page/Awake/GetAwakePoint.aspx"));
            }
        }

        [Theory]
        [InlineData("ConfirmCardButton")]
        [InlineData("ConfirmPointButton")]
        public void AwakeAsksToShopWhenLunaIsShort(string button)
        {
            string user = Screen.Page("User", "getUserData.json");
            // The replace only works if the JSON holds exactly "\"luna\": 12000". If not, nothing
            // changes and the player keeps their luna.
            server.SetAnswer("page/User/getUserData.aspx", user.Replace("\"luna\": 12000", "\"luna\": 100"));
            using (PlayerSession session = OpenCards())
            {
                OpenFromDetail(session, "CardSlot_1", "AwakeButton");
                Click(session, LIST + "5004");
                Click(session, "UIRoot/AnchorCenter/Awake/" + button);
                Assert.Contains(Message.Ins.SHOP_NO_LUNA.Replace("\n", "\\n"), PlayerSession.Dump());
                // A refused awake opens no confirm popup and turns the button's collider back on,
                // so the player can press it again.
                Assert.Null(PlayerSession.Find(TOP + "PF_AwakeConfirm(Clone)"));
                Assert.True(PlayerSession.Find("UIRoot/AnchorCenter/Awake/" + button).GetComponent<BoxCollider>().enabled);
            }
            // Not reached if an assertion above fails; the constructor's clear covers the next
            // test.
            server.ClearAnswers();
        }

        [Fact]
        public void SynthesisNeedsAMaterialThenMakesTheNextOne()
        {
            using (PlayerSession session = OpenCards())
            {
                OpenFromDetail(session, "CardSlot_1", "EvolutionButton");
                // Switches to the material synthesis tab. Confirming before a recipe slot is
                // picked gives the no-selection message.
                Click(session, EVOLUTION + "ButtonMaterialSynthesize");
                Click(session, EVOLUTION + "EvolutionConfirm_Button");
                Assert.Contains(Message.Ins.MATERIAL_NO_SELECTED, PlayerSession.Dump());

                Click(session, EVOLUTION + "RecipeList/spriteBG/List/Grid/KnifeCube/spriteSlot1");
                // Picks the KnifeCube recipe and raises the amount once. The confirm popup's price
                // label must then read "10,000".
                Click(session, EVOLUTION + "MaterialSynthesize/Gain_Material_Number/PlusButton");
                Click(session, EVOLUTION + "EvolutionConfirm_Button");
                Assert.Equal("10,000", Label(session, TOP + "PF_MaterialSynthesizeConfirm(Clone)/EvolutionPrice/sythesizePrice_Label"));
                Click(session, TOP + "PF_MaterialSynthesizeConfirm(Clone)/OKButton");
                // The complete popup may take longer to appear than a plain click, so it is waited
                // for on its own.
                Assert.NotNull(session.WaitFor(TOP + "PF_SynthesizeComplete(Clone)", 300, 10));
                Assert.Contains(server.Requests, r => r.Contains("page/Evolution/MaterialCountControl.aspx"));
            }
        }

        [Fact]
        public void EvolutionRaisesTheBaseCardsRarityWithAMaterialCard()
        {
            using (PlayerSession session = OpenCards())
            {
                // The slot 2 card is card 5002, whose rare_type the assertions below expect to
                // reach 2.
                OpenFromDetail(session, "CardSlot_2", "EvolutionButton");
                Assert.Equal("6/5", Label(session, EVOLUTION + "EvolutionRecipe/labelRecipe2"));
                Click(session, LIST + "5007");
                Click(session, EVOLUTION + "EvolutionConfirm_Button");
                Click(session, TOP + "PF_EvolutionConfirm(Clone)/OKButton");
                // Extra steps let the evolution's answer update the card data before it is read.
                session.Step(30);

                Assert.Equal(2, CardDataManager.Ins.cardInfoList.Single(c => c.card_uid == 5002).rare_type);
                Assert.DoesNotContain(CardDataManager.Ins.cardInfoList, c => c.card_uid == 5007);
                Assert.NotNull(PlayerSession.Find(EVOLUTION + "EvolutionCard/BaseCard/PF_CardMini(Clone)/CardMini/Star/Star1"));
            }
        }

        [Fact]
        public void EvolutionOfACannonCardShowsItsRecipes()
        {
            using (PlayerSession session = OpenCards())
            {
                // The slot 3 card lists two recipes; both labels read as held count over needed
                // count.
                OpenFromDetail(session, "CardSlot_3", "EvolutionButton");
                Assert.Equal("35/10", Label(session, EVOLUTION + "EvolutionRecipe/labelRecipe1"));
                Assert.Equal("6/5", Label(session, EVOLUTION + "EvolutionRecipe/labelRecipe2"));
            }
        }

        [Fact]
        public void EvolutionTabsSwitchForABaseCardOfARarityWithoutRecipes()
        {
            string cards = Screen.Page("CardDeck", "getPlayerCardList.json");
            // Raises rare_type from 1 to 2 only where it sits right before attribute 130301 in the
            // JSON. Replace changes every such match.
            server.SetAnswer("page/CardDeck/getPlayerCardList.aspx", cards.Replace("\"rare_type\": 1, \"attribute\": 130301", "\"rare_type\": 2, \"attribute\": 130301"));
            using (PlayerSession session = OpenCards())
            {
                OpenFromDetail(session, "CardSlot_1", "EvolutionButton");
                Click(session, EVOLUTION + "ButtonMaterialSynthesize");
                Click(session, EVOLUTION + "ButtonFixedEvolution");
                // After switching to synthesis and back, the confirm button must show the
                // evolution label again, and the base card's star must still be drawn.
                Assert.Equal("진화하기", Label(session, EVOLUTION + "EvolutionConfirm_Button/Label"));
                Assert.NotNull(PlayerSession.Find(EVOLUTION + "EvolutionCard/BaseCard/PF_CardMini(Clone)/CardMini/Star/Star1"));
            }
            server.ClearAnswers();
        }

        [Fact]
        public void SellRemovesTheChosenCardsButNotADeckCard()
        {
            using (PlayerSession session = OpenCards())
            {
                Click(session, "UIRoot/AnchorCenter/ButtonSell");
                Click(session, LIST + "5004");
                Click(session, LIST + "5006");
                // 5001 is in the deck. The luna total is read after all three clicks, and the card
                // list afterwards still holds 5001, with the deck-use message shown.
                Click(session, LIST + "5001");
                Assert.Equal("1,000", Label(session, "UIRoot/AnchorCenter/CardSell/GetLuna/Label"));
                Click(session, "UIRoot/AnchorCenter/CardSell/ButtonCardSell");
                Click(session, TOP + "PF_CardSellConfirm(Clone)/buttonConfirm");
                // The sell answer must come back before the card list is read.
                session.Step(60);

                Assert.Equal(new[] { 5001, 5002, 5003, 5005, 5007 }, CardDataManager.Ins.cardInfoList.Select(c => c.card_uid).OrderBy(u => u));
                Assert.Null(PlayerSession.Find(LIST + "5004"));
                Assert.Contains(Message.Ins.NOMAL_DECK_USE, PlayerSession.Dump());
            }
        }

        [Fact]
        public void SupportEquipsOnAnOpenSlotOnly()
        {
            using (PlayerSession session = OpenCards())
            {
                // Slot 1 gets the closed-slot text; the support screen is closed before slot 2 is
                // tried.
                EquipFirstSupport(session, "CardSlot_1");
                Assert.Contains("슬롯이 닫혀 있어 착용 할 수 없습니다.", PlayerSession.Dump());
                Click(session, SUPPORT.Replace("/Right/", "/CloseButton"));

                EquipFirstSupport(session, "CardSlot_2");
                session.Step(60);
                Assert.Equal(1110031, CardDataManager.Ins.cardInfoList.Single(c => c.card_uid == 5002).support_card);
                Assert.Equal("Atk,Def,Hp +1%", Label(session, SUPPORT + "Support/Right/Label_Value"));
            }
        }

        [Fact]
        public void SupportEquipThatFailsToReachTheServerFreesTheScreen()
        {
            // A null answer is set for the equip request. The test then expects the server-problem
            // message and the load panel's collider switched off, so the screen takes clicks
            // again.
            server.SetAnswer("page/Support/RequestAddSupportCard.aspx", null);
            using (PlayerSession session = OpenCards())
            {
                EquipFirstSupport(session, "CardSlot_2");
                Assert.True(session.RunUntil(() => PlayerSession.Dump().Contains(Message.Ins.SERVER_STATUS_PROBLEM.Replace("\n", "\\n")), 300), "error shown");
                Assert.True(session.RunUntil(() => !PlayerSession.Find("_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/LoadPanel").GetComponent<BoxCollider>().enabled, 300), "loading panel off");
            }
            server.ClearAnswers();
        }

        /// <summary>
        /// The PVP lobby's deck button opens the deck editor on PVP deck 1; taking out its last
        /// card gives the code's own message.
        /// </summary>
        [Fact]
        public void PvpDeckKeepsALastCard()
        {
            // A rank 16 user answer, so the PVP lobby can be reached from the gate.
            server.SetAnswer("page/User/getUserData.aspx", Screen.Answer("user-rank16.json"));
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                StartSceneTests.LogIn(session);
                // The package popup shown after login must be closed before the lobby menu can be
                // clicked.
                Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
                session.Step(60);
                Click(session, "MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonMission");
                Click(session, TOP + "PF_Gate(Clone)/buttonPvP");
                Click(session, "PVPScene/UIRoot/PVPUIManager/Main_Screen/Button_Set/PVPDeckSetting_Button");
                Assert.True(session.WaitFor(LIST + "5001", 600, 30) != null, "card list shown");
                // The editor opened from PVP must be working on the PVP deck, not the normal one.
                Assert.Equal(State.CARDDECK_TYPE.PVP, CardDeckDataManager.Ins.cardDeckType);

                // The first two removals must not show the message; only taking out the last card,
                // slot 1, does.
                Drag(session, DECK + "CardSlot_3/pf_CardMini", CARDS);
                Drag(session, DECK + "CardSlot_2/pf_CardMini", CARDS);
                Assert.DoesNotContain(Message.Ins.PVP_LASTONECARD.Replace("\n", "\\n"), PlayerSession.Dump());
                Drag(session, DECK + "CardSlot_1/pf_CardMini", CARDS);
                Assert.Contains(Message.Ins.PVP_LASTONECARD.Replace("\n", "\\n"), PlayerSession.Dump());
            }
            server.ClearAnswers();
        }

        /// <summary>
        /// The steps must run in this order: open the detail's support button, pick the first
        /// listed support card, equip it in its popup, then select it in the support panel.
        /// </summary>
        private void EquipFirstSupport(PlayerSession session, string slot)
        {
            OpenFromDetail(session, slot, "SupportButton");
            Click(session, SUPPORT + "List/Scroll View/Table/CardMini0/PF_CardMini(Clone)");
            Click(session, TOP + "PF_SupportEquip(Clone)/SupportEquip/ButtonEquip");
            Click(session, SUPPORT + "Support/Left/Select");
        }

        /// <summary>
        /// Logs in as a guest and goes from the lobby to the card screens.
        /// </summary>
        private PlayerSession OpenCards()
        {
            // Uses session.Click rather than the helper for the menu button. The wait for list
            // card 5001 that follows takes the place of the helper's steps and confirms the list
            // has loaded.
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            Assert.True(session.WaitFor("MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonCardDeck", 3000, 60) != null);
            session.Click("MainScene/UIRoot/AnchorBottomRight/mainMenu/buttonCardDeck");
            Assert.True(session.WaitFor(LIST + "5001", 600, 30) != null, "card list shown");
            return session;
        }

        /// <summary>
        /// Clicking a deck slot's mini card opens its detail view in the top panel, and the named
        /// button on it opens that screen.
        /// </summary>
        private static void OpenFromDetail(PlayerSession session, string slot, string button)
        {
            Click(session, DECK + slot + "/pf_CardMini");
            Click(session, TOP + "PF_CardDetailView(Clone)/Buttons/" + button);
        }

        /// <summary>
        /// Fails with the path in the message if the object never appears, so a broken path shows
        /// up at the step that needs it.
        /// </summary>
        private static void Click(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 300, 10) != null, "shown: " + path);
            session.Click(path);
            session.Step(30);
        }

        /// <summary>
        /// Only the source is waited for; the drop target must already exist when the drag runs.
        /// </summary>
        private static void Drag(PlayerSession session, string from, string to)
        {
            Assert.True(session.WaitFor(from, 300, 10) != null, "shown: " + from);
            UICamera.Drag(PlayerSession.Find(from), PlayerSession.Find(to));
            session.Step(30);
        }

        /// <summary>
        /// Waits like Click, then reads the UILabel text on the found object.
        /// </summary>
        private static string Label(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 300, 10) != null, "shown: " + path);
            return PlayerSession.Find(path).GetComponent<UILabel>().text;
        }
    }
}
