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
        private const string CENTER = "GuildScene/UI Root/AnchorCenter/";
        private const string MEMBERS = CENTER + "GuildMemberPanel/GuildInfo/RightPanel/ScrollView/Grid/";
        private const string MANAGE = TOP + "guildMemberManagement(Clone)/Buttons/";
        private readonly GameServerStandIn server;

        public GuildTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        [Fact]
        public void PlayerWithoutGuildSearchesViewsAsksAndCreates()
        {
            using (PlayerSession session = EnterGuild())
            {
                string search = CENTER + "NormalUserPanel/GuildSearch/";
                Click(session, search + "SearchButton");
                Assert.Equal("검색할 길드명을 입력해 주세요.", Text(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                session.Type(search + "SearchInput", "은하");
                Click(session, search + "SearchButton");
                Assert.Equal("은하철도", Text(session, search + "ScrollView/Grid/PF_Item_GuildSearch(Clone)#2/GuildName_Label"));
                Click(session, search + "ScrollView/Grid/PF_Item_GuildSearch(Clone)");
                string panel = TOP + "guildInfoPanel(Clone)/RightPanel/";
                Assert.Equal("Lyra", Text(session, panel + "ScrollView/Grid/guildMemberItem(Clone)#2/TextField/NickName"));
                Assert.Equal("15", Text(session, panel + "GuildMemberCount/MaxCount"));
                Click(session, panel + "RequestButton");
                Assert.Equal("길드에 가입 신청 되었습니다.", Text(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                string create = CENTER + "NormalUserPanel/GuildCreate/";
                session.Type(create + "GuildName/Input", "북두칠성");
                Click(session, create + "CreateButton");
                Assert.Equal("길드가 창설되었습니다.", Text(session, POPUP));
            }
        }

        [Fact]
        public void MemberSeesNoJoinButtonOnAnotherGuild()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            using (PlayerSession session = EnterGuild())
            {
                string search = CENTER + "GuildMemberPanel/GuildSearch/";
                Assert.NotNull(session.WaitFor(search + "SearchInput", 600, 10));
                session.Type(search + "SearchInput", "은하");
                Click(session, search + "SearchButton");
                Click(session, search + "ScrollView/Grid/PF_Item_GuildSearch(Clone)#2");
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
                Assert.Equal("[FFFF00]Lyra[-]님이\n30000루나를 기부하였습니다.",
                    Text(session, CENTER + "GuildMemberPanel/GuildHistory/ScrollViewPanel/Grid/guildHistoryItem(Clone)/EventText"));
                Click(session, MEMBERS + "guildMemberItem(Clone)/Buttons/GuildInfoButton");
                Assert.Equal("길드 출석을 하였습니다.\n보상으로 파워캡슐 5개가 지급되었습니다.", Text(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                server.SetAnswer("page/Guild/guildBuyItem.aspx", Answer("guild-buy-not-enough-points.json"));
                Click(session, CENTER + "GuildMemberPanel/GuildShop/ScrollView/Grid/PF_Item_GuildShop(Clone)#2/BuyButton");
                Assert.Equal("G포인트가 부족합니다.", Text(session, POPUP));
            }
        }

        [Fact]
        public void AttendanceIsDoneOnceADay()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            string today = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            server.SetAnswer("page/Guild/guildInfo.aspx", Page("Guild", "guildInfo.json").Replace("2020-01-01 10:00:00", today));
            using (PlayerSession session = EnterGuild())
            {
                Assert.Equal("완료", Text(session, MEMBERS + "guildMemberItem(Clone)/Buttons/GuildInfoButton/Label"));
                Assert.False(PlayerSession.Find(MEMBERS + "guildMemberItem(Clone)/Buttons/GuildInfoButton").collider.enabled);
            }
        }

        [Fact]
        public void MasterAppointsAViceMasterAndAcceptsARequest()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            using (PlayerSession session = EnterGuild())
            {
                Click(session, MEMBERS + "guildMemberItem(Clone)#3/Buttons/GuildMenageButton");
                Click(session, MANAGE + "GuildViceMasterAppointButton");
                Assert.Equal("Deneb 님을 \n부길드 마스터로 승급하시겠습니까?", Text(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                Assert.Equal("부길드 마스터 임명이 성공했습니다.", Text(session, POPUP));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");
                Click(session, CENTER + "GuildMemberPanel/GuildReciveRequest/ScrollView/Grid/PF_Item_GuildReciveRequest(Clone)/AcceptButton");
                Assert.Equal("Altair님이 길드에 가입되었습니다.", Text(session, POPUP));
            }
        }

        [Fact]
        public void ViceMasterMayOnlyBanish()
        {
            server.SetAnswer("page/Guild/guildFirstDataLoad.aspx", Answer("guild-member.json"));
            server.SetAnswer("page/Guild/guildInfo.aspx", Answer("guild-info-vice-master.json"));
            using (PlayerSession session = EnterGuild())
            {
                Click(session, MEMBERS + "guildMemberItem(Clone)#3/Buttons/GuildMenageButton");
                Assert.NotNull(session.WaitFor(MANAGE + "GuildMasterDelegateButton", 300, 10));
                Assert.False(PlayerSession.Find(MANAGE + "GuildMasterDelegateButton").collider.enabled);
                Assert.False(PlayerSession.Find(MANAGE + "GuildViceMasterAppointButton").collider.enabled);
                Click(session, MANAGE + "GuildMemberExileButton");
                Assert.Equal("Deneb 님을 \n추방하시겠습니까?", Text(session, POPUP));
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
                GuildLunaPopupList donation = PlayerSession.Find(luna).GetComponent<GuildLunaPopupList>();
                session.Pick(luna + "/PopupList", "3000");
                Assert.Equal(3000, donation.currentLuna);
                Assert.Equal("3000", Text(session, luna + "/PopupList/Label"));
                session.Pick(luna + "/PopupList", "1000");
                Assert.Equal(1000, donation.currentLuna);
            }
        }

        private PlayerSession EnterGuild()
        {
            PlayerSession session = PlayerSession.Start(null, server);
            StartSceneTests.LogIn(session);
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
            Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonGuild");
            Assert.True(session.RunUntil(() => session.SceneName == "GuildScene", 600));
            return session;
        }

        // The label's text once it is shown.
        private static string Text(PlayerSession session, string path)
        {
            GameObject go = session.WaitFor(path, 600, 10);
            Assert.True(go != null, "shown: " + path);
            return go.GetComponent<UILabel>().text;
        }
    }
}
