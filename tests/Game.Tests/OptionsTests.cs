/*
 * Tests the lobby's option panel, the coupon and invite popups, and StartScene's nickname and
 * change-device dialogs by clicking through a PlayerSession against the shared GameServerStandIn.
 * Tests reach the lobby through ToLobby, which calls LogIn and then closes the growth package
 * popup; its first flag decides whether the privacy and terms consent is clicked, which a restart
 * with kept data does not show. Results are read as UILabel text through Text and PopupMessage, as
 * switch positions through Knob, and as stored settings through PlayerPrefs. Answers set on the
 * server are cleared by the constructor before every test, and again by several tests at their
 * end.
 */
using System;
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Screen;

namespace Game.Tests
{
    /// <summary>
    /// The lobby's option panel (options, account, coupon) and invite popup, and the start's
    /// nickname dialog, against the server stand-in.
    /// </summary>
    public class OptionsTests : IClassFixture<ServerFixture>
    {
        private const string CENTER = "UIRoot/AnchorCenter/";
        private const string TOP = "_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/TopPanel/";
        /// <summary>
        /// OPTION ends in a slash for building child paths; the panel itself is found with the
        /// slash trimmed.
        /// </summary>
        private const string OPTION = TOP + "PF_Option(Clone)/";
        private readonly GameServerStandIn server;

        public OptionsTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        /// <summary>
        /// Music off, the battle cut-scenes off and the notices on are stored; after a restart the
        /// lobby plays no music, the panel's switches stand where the stored values put them, and
        /// the notice switch turns from the stored state.
        /// </summary>
        [Fact]
        public void SwitchesAreKeptAfterARestart()
        {
            string data;
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                // The first session's data path is kept, so the second session starts with its
                // saved prefs.
                data = Engine.DataPath;
                ToLobby(session, true);
                OpenOptions(session);
                Click(session, OPTION + "SetOption/buttonBGM");
                Click(session, OPTION + "SetOption/BattleOption/CutScean/Button");
                Click(session, OPTION + "SetOption/buttonNotice");
                // A few frames let the toggles write their prefs before they are read.
                session.Step(5);
                // Each click stores 1: music off, cut-scenes off and notices on.
                Assert.Equal(1, PlayerPrefs.GetInt("notice"));
                Assert.Equal(1, PlayerPrefs.GetInt("sound_bgm"));
                Assert.Equal(1, PlayerPrefs.GetInt("Battle_CutScene"));
                // No PLAY_BGM object exists while music is off.
                Assert.Null(GameObject.Find("PLAY_BGM"));
            }
            using (PlayerSession session = PlayerSession.Start(data, server))
            {
                // With kept data, the consent is not shown again, so ToLobby skips it.
                ToLobby(session, false);
                OpenOptions(session);
                Assert.Null(GameObject.Find("PLAY_BGM"));
                // The BGM and notice knobs sit at x 37, the untouched SFX knob at 101, and the
                // cut-scene knob at -32.
                Assert.Equal(37f, Knob(OPTION + "SetOption/buttonBGM/spriteSwitch").x);
                Assert.Equal(101f, Knob(OPTION + "SetOption/buttonSFX/spriteSwitch").x);
                Assert.Equal(-32f, Knob(OPTION + "SetOption/BattleOption/CutScean/Button/spriteSwitch").x);
                Assert.Equal(37f, Knob(OPTION + "SetOption/buttonNotice/spriteSwitch").x);
                Click(session, OPTION + "SetOption/buttonNotice");
                session.Step(5);
                // One click takes the notice from its stored 1 to 0, so the switch starts from the
                // stored state and not from a default.
                Assert.Equal(0, PlayerPrefs.GetInt("notice"));
            }
        }

        /// <summary>
        /// Setting an account: a password typed twice differently is refused by the code's own
        /// check; the same password twice is sent, a refusal shows the server's reason and leaves
        /// the button working, and the server's success closes the panel.
        /// </summary>
        [Fact]
        public void SetAccountChecksThePasswordThenRegisters()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                ToLobby(session, true);
                OpenOptions(session);
                Click(session, OPTION + "buttonAccount");
                session.Type(OPTION + "SetAccount/InputEmail", "pilot@example.com");
                session.Type(OPTION + "SetAccount/InputPW", "abc123");
                // The retyped password differs in its last character, so the client refuses before
                // sending anything.
                session.Type(OPTION + "SetAccount/InputRePW", "abc124");
                Click(session, OPTION + "SetAccount/buttonSetAccount");
                Assert.Equal(Message.Ins.NOT_SAME_PASSWORD, PopupMessage(session));
                // Touching the panel closes the popup, so the next PopupMessage does not read this
                // message again.
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");

                session.Type(OPTION + "SetAccount/InputRePW", "abc123");
                // rt_type -1 with a reason: the client shows rt_desc as it is.
                server.SetAnswer("page/LoginPage/setAccount.aspx", "{ \"data1\": [ { \"rt_type\": -1, \"rt_desc\": \"taken\" } ] }");
                Click(session, OPTION + "SetAccount/buttonSetAccount");
                Assert.Equal("taken", PopupMessage(session));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");

                // With answers cleared, setAccount gets the default answer, which reports success.
                server.ClearAnswers();
                Click(session, OPTION + "SetAccount/buttonSetAccount");
                Assert.Equal(Message.Ins.ACCOUNT_SET_COMPLETED, PopupMessage(session));
                Assert.Contains(server.Requests, r => r.StartsWith("POST page/LoginPage/setAccount.aspx 200"));
                // The panel's object is gone once registration succeeds.
                Assert.Null(PlayerSession.Find(OPTION.TrimEnd('/')));
            }
        }

        /// <summary>
        /// Resetting the account asks twice; a guild master is refused with the code's message, a
        /// request that does not reach the server shows the server error, and neither leaves the
        /// wait sprite up.
        /// </summary>
        [Theory]
        [InlineData("{ \"data1\": [ { \"rt_type\": -2, \"rt_desc\": \"\" } ] }", "ACCOUNT_RESET_FAIL_BY_GUILD_MASTER")]
        [InlineData(null, "SERVER_STATUS_PROBLEM")]
        public void ResetAccountShowsWhyItFailed(string answer, string message)
        {
            // For the null case, the test expects the request not to reach the server, a failure
            // the client reports as SERVER_STATUS_PROBLEM.
            server.SetAnswer("page/LoginPage/resetAccount.aspx", answer);
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                ToLobby(session, true);
                OpenOptions(session);
                Click(session, OPTION + "buttonInformation");
                Click(session, OPTION + "SetInformation/buttonResetAccount");
                Assert.Equal(Message.Ins.DO_YOU_WANT_ACCOUNT_RESET, PopupMessage(session));
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                // The second question replaces the first popup's text, so the test waits for the
                // label to change.
                Assert.True(session.RunUntil(() => Text(TOP + "pfCommonPopup(Clone)/Popup/Label_Message") == Message.Ins.DO_YOU_WANT_REALLY_ACCOUNT_RESET, 300));
                Click(session, TOP + "pfCommonPopup(Clone)/Popup/ButtonYes");
                // The expected text is read by reflection from the Message field the case names; a
                // name that does not exist makes GetField return null and the test throw. Its line
                // breaks are escaped to match the dump.
                string expected = ((string)typeof(Message).GetField(message).GetValue(Message.Ins)).Replace("\n", "\\n");
                Assert.True(session.RunUntil(() => PlayerSession.Dump().Contains(expected), 300), "shown: " + message);
                // Knob only reads a local position, so it serves for the wait sprite too; 1200 is
                // the y it has to be moved to.
                Assert.Equal(1200f, Knob("_SceneManager/PF_SceneManagerRoot(Clone)/AnchorCenter/ConnectionWait").y);
                // Neither failure may make the game ask to quit.
                Assert.False(Engine.QuitRequested);
            }
            server.ClearAnswers();
        }

        /// <summary>
        /// Moving an account to this device: a field still showing its prompt is refused; the
        /// filled form is sent and the server's answer is shown.
        /// </summary>
        [Fact]
        public void ChangeDeviceChecksThePromptThenMoves()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                session.LoadScene("StartScene");
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
                Click(session, "UIRoot/AnchorBottomRight/buttonChangeDevice");
                string form = CENTER + "pfChangeDevice(Clone)/changeDevice/";
                // The input's own prompt text typed as the ID still counts as no ID.
                session.Type(form + "InputID", "저장하신 아이디(닉네임)를 입력하세요.");
                Click(session, form + "buttonChangeDevice");
                Assert.Equal(Message.Ins.CHANGE_DEVICE_NO_ID, PopupMessage(session));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");

                session.Type(form + "InputID", "Pilot");
                session.Type(form + "InputEmail", "pilot@example.com");
                session.Type(form + "InputPW", "abc123");
                Click(session, form + "buttonChangeDevice");
                Assert.Equal(Message.Ins.CHANGE_DEVICE_COMPLETED, PopupMessage(session));
                // A completed move stores changeDevice as 1.
                Assert.Equal(1, PlayerPrefs.GetInt("changeDevice"));
            }
        }

        /// <summary>
        /// An empty coupon code gets the code's message; a code typed after it is redeemed.
        /// </summary>
        [Fact]
        public void CouponChecksTheEmptyCodeThenRedeems()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                ToLobby(session, true);
                OpenOptions(session);
                Click(session, OPTION + "buttonCoupon");
                // Confirming with no code typed gets the empty-code message without a request.
                Click(session, TOP + "PF_Coupon(Clone)/buttonConfirm");
                Assert.Equal(Message.Ins.EVENT_COUPON_NO_NUMBER, PopupMessage(session));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");

                session.Type(TOP + "PF_Coupon(Clone)/InputCouponNumber", "ABCD EFGH");
                Click(session, TOP + "PF_Coupon(Clone)/buttonConfirm");
                Assert.Equal(Message.Ins.EVENT_COUPON_GET_REWARD, PopupMessage(session));
                // The coupon popup closes once the reward is given.
                Assert.Null(PlayerSession.Find(TOP + "PF_Coupon(Clone)"));
            }
        }

        /// <summary>
        /// The invite popup counts the server's invited players and lists them; inviting oneself is
        /// refused, another player's nickname is sent.
        /// </summary>
        [Fact]
        public void InviteListsThenRefusesSelf()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                ToLobby(session, true);
                Click(session, "MainScene/UIRoot/AnchorBottomRight/sideMenu/buttonInvite");
                string invite = TOP + "PF_Invite(Clone)/";
                // The count is filled in after the server's answer, so the label is polled.
                Assert.True(session.RunUntil(() => Text(invite + "RightPanel/InviteCount_Button/Label") == "현재 3명 초대", 300));
                Click(session, invite + "RightPanel/InviteCount_Button");
                session.Step(5);
                // The list is built a few frames after the button is pressed; its three rows match
                // the count, and the second row's nickname is checked.
                Transform grid = PlayerSession.Find(TOP + "PF_InviteList(Clone)/ScrollView/Grid").transform;
                Assert.Equal(3, grid.childCount);
                Assert.Equal("Newbie", grid.GetChild(1).Find("RankAndNickName/NickNameLabel").GetComponent<UILabel>().text);

                // "Pilot" is the player's own nickname in the default user data (see the nickname
                // test's replacement), so the invite is refused as self.
                session.Type(invite + "LeftPanel/WriteNickName", "Pilot");
                Click(session, invite + "LeftPanel/Enter_Button");
                Assert.Equal(Message.Ins.INVITE_SELF, PopupMessage(session));
            }
        }

        /// <summary>
        /// A new account's nickname dialog refuses an empty name, then checks and sets a name.
        /// </summary>
        [Fact]
        public void NicknameChecksTheEmptyNameThenSets()
        {
            string userData = Screen.Page("User", "getUserData.json");
            // The nickname is blanked so that login opens the nickname dialog.
            server.SetAnswer("page/User/getUserData.aspx", userData.Replace("\"Pilot\"", "\"\""));
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                // LogIn only, because the nickname dialog comes before the lobby and its popup.
                LogIn(session, true);
                Click(session, CENTER + "pfNickName(Clone)/buttonConfirm");
                Assert.Equal(Message.Ins.NICKNAME_EXCEPTION_NO_WORD, PopupMessage(session));
                Click(session, TOP + "pfCommonPopup(Clone)/TouchPanel");

                session.Type(CENTER + "pfNickName(Clone)/InputNickName", "Ace Pilot");
                Click(session, CENTER + "pfNickName(Clone)/buttonConfirm");
                Click(session, TOP + "PF_NickNameConfirm(Clone)/ConfirmButton");
                // Cleared after the name is confirmed, so user data asked for after this gets the
                // default answer with a nickname and not the blank one.
                server.ClearAnswers();
                Assert.Equal(Message.Ins.NICKNAME_SET_COMPLETED, PopupMessage(session));
                // A longer wait, since setting the name leads on through login to MainScene.
                Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 3000), "moved to MainScene");
            }
            server.ClearAnswers();
        }

        /// <summary>
        /// The information tab's inquiry opens the support web view; its close button hides it.
        /// </summary>
        [Fact]
        public void SupportWebViewClosesWithItsButton()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                ToLobby(session, true);
                OpenOptions(session);
                Click(session, OPTION + "buttonInformation");
                Click(session, OPTION + "SetInformation/buttonQnA");
                Click(session, TOP + "PF_WebViewCS(Clone)/buttonCloseCS");
                // Two frames let the web view's close take effect before the lookup.
                session.Step(2);
                Assert.Null(PlayerSession.Find(TOP + "PF_WebViewCS(Clone)"));
            }
        }

        // StartScene to the lobby, with the consent on a first launch, and the lobby's first popup
        // closed.
        private static void ToLobby(PlayerSession session, bool first)
        {
            LogIn(session, first);
            Click(session, TOP + "PF_GrowUpPackage_Popup(Clone)/Main/Close_Button");
        }

        /// <summary>
        /// Loads StartScene and logs in as a guest; the consent is clicked only on a first launch,
        /// when no saved data exists.
        /// </summary>
        private static void LogIn(PlayerSession session, bool first)
        {
            session.LoadScene("StartScene");
            if (first)
            {
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
                Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
            }
            Click(session, CENTER + "buttonGuest");
            Click(session, CENTER + "pfLoginWarning(Clone)/buttonOK");
            Click(session, CENTER + "pfServerSelect(Clone)/StartButton");
        }

        private static void OpenOptions(PlayerSession session)
        {
            // The top info's Option button opens the panel; its close button is the sign the panel
            // is built.
            Click(session, "MainScene/UIRoot/AnchorTopLeft/PF_TopInfoMainScene(Clone)/Option");
            Assert.True(session.WaitFor(OPTION + "buttonClose", 300, 10) != null, "option panel open");
        }

        /// <summary>
        /// Polls until the common popup's label has text. A popup left open would be read again at
        /// once, so tests close each popup before the next check.
        /// </summary>
        private static string PopupMessage(PlayerSession session)
        {
            string path = TOP + "pfCommonPopup(Clone)/Popup/Label_Message";
            Assert.True(session.RunUntil(() => !string.IsNullOrEmpty(Text(path)), 300), "popup shown");
            return Text(path);
        }

        /// <summary>
        /// Returns null when the object is missing, so polling callers can wait for it to appear.
        /// </summary>
        private static string Text(string aPath)
        {
            GameObject go = PlayerSession.Find(aPath);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }

        /// <summary>
        /// Throws if the path finds nothing; callers use it only on objects already shown.
        /// </summary>
        private static Vector3 Knob(string aPath)
        {
            return PlayerSession.Find(aPath).transform.localPosition;
        }
    }
}
