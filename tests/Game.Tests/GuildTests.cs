using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Screen;

namespace Game.Tests
{
    /// <summary>
    /// The guild's jobs (GuildScene): from the lobby's guild button, as a player without a guild, a
    /// member and the master, on the server stand-in's data.
    /// </summary>
    public class GuildTests : IClassFixture<ServerFixture>
    {
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        private const string POPUP = TOP + "pfCommonPopup(Clone)/Popup/Label_Message";
        /// <summary>
        /// The guild scene's UI root is named 'UI Root' with a space, unlike the other scenes'
        /// roots.
        /// </summary>
        private const string CENTER = "GuildScene/UI Root/AnchorCenter/";
        /// <summary>
        /// Grid of the member list, whose rows are guildMemberItem(Clone) entries.
        /// </summary>
        private const string MEMBERS = CENTER + "GuildMemberPanel/GuildInfo/RightPanel/ScrollView/Grid/";
        /// <summary>
        /// Buttons of the member-management popup that opens from a member row.
        /// </summary>
        private const string MANAGE = TOP + "guildMemberManagement(Clone)/Buttons/";
        private readonly GameServerStandIn server;

        public GuildTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void PlayerWithoutGuildSearchesViewsAndCreates()
        {
            using (PlayerSession session = EnterGuild())
            {
                string search = CENTER + "NormalUserPanel/GuildSearch/";
                // Searching with an empty field is refused before any search is made.
                Click(session, search + "SearchButton");
                Assert.Equal("검색할 길드명을 입력해 주세요.", Label(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                session.Type(search + "SearchInput", "은하");
                Click(session, search + "SearchButton");
                // The typed text matches more than one guild; the '#2' row is read here, and the
                // bare row is opened below.
                Assert.Equal("은하철도", Label(session, search + "ScrollView/Grid/PF_Item_GuildSearch(Clone)#2/GuildName_Label"));
                Click(session, search + "ScrollView/Grid/PF_Item_GuildSearch(Clone)");
                string panel = TOP + "guildInfoPanel(Clone)/RightPanel/";
                // The opened guild's info panel lists its members and its maximum member count.
                Assert.Equal("Lyra", Label(session, panel + "ScrollView/Grid/guildMemberItem(Clone)#2/TextField/NickName"));
                Assert.Equal("15", Label(session, panel + "GuildMemberCount/MaxCount"));
                Click(session, panel + "CloseButton");
                string create = CENTER + "NormalUserPanel/GuildCreate/";
                // Choosing emblem 3 in the picker sets the create panel's emblem sprite to
                // emblem3, which is polled because it may change some frames after the click.
                Click(session, create + "Emblem");
                Click(session, TOP + "guildEmblemSelect(Clone)/GuildEmblemTable/ScrollViewPanel/Grid/Emblem_3");
                Click(session, TOP + "guildEmblemSelect(Clone)/Buttons/SelectButton");
                Assert.True(session.RunUntil(() => PlayerSession.Find(create + "Emblem").GetComponent<UISprite>().spriteName == "emblem3", 100));
                session.Type(create + "GuildName/Input", "북두칠성");
                Click(session, create + "CreateButton");
                Assert.Equal("길드가 창설되었습니다.", Label(session, POPUP));
            }
        }

        [Fact]
        public void CreationIsCheckedBeforeSending()
        {
            // This answer makes the server's requirements fail, but the first two names are
            // refused for their format before that.
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-create-needs-more.json"));
            using (PlayerSession session = EnterGuild())
            {
                int requests = server.Requests.Count;
                // Create returns the popup's text and closes the popup, so each call starts from
                // the same panel. The names are one with a space and special characters, one of 12
                // Hangul letters (over the 8 allowed), and an acceptable one that the set answer
                // refuses.
                Assert.Equal("길드 이름에는 띄워쓰기와 특수 문자를 사용 할 수 없습니다.", Create(session, "운영자 길드 입니다!!"));
                Assert.Equal("한글2~8자 또는 영문2~16자 이내로 입력해 주세요.", Create(session, "은하수길드에오신것을환영"));
                Assert.Equal("길드를 창설할수 없습니다.\n루나가 부족하거나 플레이어의 레벨이 낮습니다.", Create(session, "북두칠성"));
                // None of the three attempts sends guildCreate, so all three checks happen on the
                // client.
                Assert.DoesNotContain(server.Requests.Skip(requests), r => r.Contains("page/Guild/guildCreate.aspx"));
            }
        }

        [Fact]
        public void JoiningAsksAsTheGuildTakesMembers()
        {
            using (PlayerSession session = EnterGuild())
            {
                string search = CENTER + "NormalUserPanel/GuildSearch/";
                string request = TOP + "guildInfoPanel(Clone)/RightPanel/RequestButton";
                // The input is waited for because EnterGuild returns as soon as the scene name
                // changes.
                Assert.NotNull(session.WaitFor(search + "SearchInput", 600, 10));
                session.Type(search + "SearchInput", "은하");
                Click(session, search + "SearchButton");
                Click(session, search + "ScrollView/Grid/PF_Item_GuildSearch(Clone)");
                int requests = server.Requests.Count;
                // The first guild found admits members without approval, as its confirm popup
                // states; ButtonNo then declines.
                Click(session, request);
                Assert.Equal("은하수 길드에 가입하시겠습니까? \n [FFFF00]해당 길드는 승인 없이 즉시 가입됩니다.[-]", Label(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonNo");
                // The second guild needs approval, and its confirm popup mentions that the request
                // is cancelled automatically.
                Click(session, search + "ScrollView/Grid/PF_Item_GuildSearch(Clone)#2");
                Click(session, request);
                Assert.Equal("은하철도 길드에 가입 신청하시겠습니까? \n [FFFF00]신청 후 3일간 응답이 없는 경우 자동 취소 됩니다.[-]", Label(session, POPUP));
                // Checked before ButtonYes, so that neither opening the popups nor declining has
                // sent a join request.
                Assert.DoesNotContain(server.Requests.Skip(requests), r => r.Contains("page/Guild/guildJoinRequest.aspx"));
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.Equal("길드에 가입 신청 되었습니다.", Label(session, POPUP));
            }
        }

        [Fact]
        public void MemberSeesNoJoinButtonOnAnotherGuild()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            using (PlayerSession session = EnterGuild())
            {
                // A member's search lives under GuildMemberPanel rather than NormalUserPanel.
                string search = CENTER + "GuildMemberPanel/GuildSearch/";
                Assert.NotNull(session.WaitFor(search + "SearchInput", 600, 10));
                session.Type(search + "SearchInput", "은하");
                Click(session, search + "SearchButton");
                Click(session, search + "ScrollView/Grid/PF_Item_GuildSearch(Clone)#2");
                // The member count is waited for first, so that a missing RequestButton is not
                // just a sign of a panel that has not opened yet.
                Assert.NotNull(session.WaitFor(TOP + "guildInfoPanel(Clone)/RightPanel/GuildMemberCount/Count", 300, 10));
                Assert.Null(PlayerSession.Find(TOP + "guildInfoPanel(Clone)/RightPanel/RequestButton"));
            }
        }

        [Fact]
        public void MemberChecksInBuysAndReadsTheHistory()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            using (PlayerSession session = EnterGuild())
            {
                // The first history row reports a donation taken from the member answer.
                Assert.Equal("[FFFF00]Lyra[-]님이\n30000루나를 기부하였습니다.",
                    Label(session, CENTER + "GuildMemberPanel/GuildHistory/ScrollViewPanel/Grid/guildHistoryItem(Clone)/EventText"));
                // On the first member row, GuildInfoButton performs attendance, and the popup
                // reports the reward.
                Click(session, MEMBERS + "guildMemberItem(Clone)/Buttons/GuildInfoButton");
                Assert.Equal("길드 출석을 하였습니다.\n보상으로 파워캡슐 5개가 지급되었습니다.", Label(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                // Swapped after entry, so that only the buy request gets the not-enough-points
                // answer.
                server.SetAnswer("page/Guild/guildBuyItem.aspx", Answer("guild-buy-not-enough-points.json"));
                Click(session, CENTER + "GuildMemberPanel/GuildShop/ScrollView/Grid/PF_Item_GuildShop(Clone)#2/BuyButton");
                Assert.Equal("G포인트가 부족합니다.", Label(session, POPUP));
            }
        }

        [Fact]
        public void AttendanceIsDoneOnceADay()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            // The fixed attendance time in guildInfo.json is replaced with the current time in the
            // same format, so the client sees attendance as already done today.
            string today = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            server.SetAnswer("page/Guild/guildInfo.aspx", Page("Guild", "guildInfo.json").Replace("2020-01-01 10:00:00", today));
            using (PlayerSession session = EnterGuild())
            {
                // The button then shows its done label and its collider is off, so it cannot be
                // pressed again.
                Assert.Equal("완료", Label(session, MEMBERS + "guildMemberItem(Clone)/Buttons/GuildInfoButton/Label"));
                Assert.False(PlayerSession.Find(MEMBERS + "guildMemberItem(Clone)/Buttons/GuildInfoButton").collider.enabled);
            }
        }

        [Fact]
        public void MasterAppointsAViceMasterAndAcceptsARequest()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            using (PlayerSession session = EnterGuild())
            {
                // GuildMenageButton on row #3 opens the management popup for that member.
                Click(session, MEMBERS + "guildMemberItem(Clone)#3/Buttons/GuildMenageButton");
                Click(session, MANAGE + "GuildViceMasterAppointButton");
                Assert.Equal("Deneb 님을 \n부길드 마스터로 승급하시겠습니까?", Label(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.Equal("부길드 마스터 임명이 성공했습니다.", Label(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                // Accepting the first received join request adds that player to the guild.
                Click(session, CENTER + "GuildMemberPanel/GuildReciveRequest/ScrollView/Grid/PF_Item_GuildReciveRequest(Clone)/AcceptButton");
                Assert.Equal("Altair님이 길드에 가입되었습니다.", Label(session, POPUP));
            }
        }

        [Fact]
        public void ViceMasterMayOnlyBanish()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            // Overrides the guild info so that the player's own rank is vice master.
            server.SetAnswer("page/Guild/guildInfo.aspx", Answer("guild-info-vice-master.json"));
            using (PlayerSession session = EnterGuild())
            {
                Click(session, MEMBERS + "guildMemberItem(Clone)#3/Buttons/GuildMenageButton");
                Assert.NotNull(session.WaitFor(MANAGE + "GuildMasterDelegateButton", 300, 10));
                // Delegating the master role and appointing a vice master are both blocked by
                // disabled colliders.
                Assert.False(PlayerSession.Find(MANAGE + "GuildMasterDelegateButton").collider.enabled);
                Assert.False(PlayerSession.Find(MANAGE + "GuildViceMasterAppointButton").collider.enabled);
                // Exile stays available and asks for confirmation.
                Click(session, MANAGE + "GuildMemberExileButton");
                Assert.Equal("Deneb 님을 \n추방하시겠습니까?", Label(session, POPUP));
            }
        }

        [Fact]
        public void MemberPicksADonationAmount()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            using (PlayerSession session = EnterGuild())
            {
                string luna = CENTER + "GuildMemberPanel/GuildLuna";
                Assert.NotNull(session.WaitFor(luna + "/PopupList", 600, 10));
                // The component sits on GuildLuna, not on its PopupList child.
                GuildLunaPopupList donation = PlayerSession.Find(luna).GetComponent<GuildLunaPopupList>();
                // Picking an option by its text sets currentLuna to that amount and shows it in
                // the list label; a second pick replaces it.
                session.Pick(luna + "/PopupList", "3000");
                Assert.Equal(3000, donation.currentLuna);
                Assert.Equal("3000", Label(session, luna + "/PopupList/Label"));
                session.Pick(luna + "/PopupList", "1000");
                Assert.Equal(1000, donation.currentLuna);
            }
        }

        /// <summary>
        /// Logs in, closes the popup over the lobby, presses the guild side button and returns as
        /// soon as the scene is GuildScene. Each test waits for the panel it needs.
        /// </summary>
        private PlayerSession EnterGuild()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonGuild");
            Assert.True(session.RunUntil(() => session.SceneName == "GuildScene", 600));
            return session;
        }

        // Types the guild's name, asks to create it and gives the popup's message (then closes it).
        private static string Create(PlayerSession session, string name)
        {
            // The input is waited for because the panel may not exist right after entry.
            Assert.NotNull(session.WaitFor(CENTER + "NormalUserPanel/GuildCreate/GuildName/Input", 600, 10));
            session.Type(CENTER + "NormalUserPanel/GuildCreate/GuildName/Input", name);
            Click(session, CENTER + "NormalUserPanel/GuildCreate/CreateButton");
            string message = Label(session, POPUP);
            // Closing the popup lets the next Create call reach the input and its button again.
            Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
            return message;
        }
    }
}
