using System;
using System.IO;
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.Screen;

namespace Game.Tests
{
    /// <summary>One server stand-in for the start's tests.</summary>
    public sealed class ServerFixture : IDisposable
    {
        public ServerFixture()
        {
            Server = GameServerStandIn.Start();
        }

        public GameServerStandIn Server { get; private set; }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    /// <summary>
    /// The program's start: StartScene with the player's clicks, against the server stand-in.
    /// </summary>
    public class StartSceneTests : IClassFixture<ServerFixture>
    {
        private const string CENTER = "UIRoot/AnchorCenter/";
        private readonly GameServerStandIn server;

        public StartSceneTests(ServerFixture fixture)
        {
            server = fixture.Server;
            server.ClearAnswers();
        }

        /// <summary>
        /// Consent, the guest warning and the server choice lead to the login; the local database
        /// is downloaded and installed, the reference data and the player's data are loaded, and
        /// the game moves to the lobby.
        /// </summary>
        [Fact]
        public void GuestLoginReachesTheLobby()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                LogIn(session);

                Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 3000), "moved to MainScene");
                string db = Path.Combine(Engine.DataPath, "GAIA5_LocalDB.sqlite");
                Assert.True(File.Exists(db) && new FileInfo(db).Length >= 278528, "local database installed");
                Assert.Contains(InitGameManager.Ins.data_ref_card_list, c => c.card_id == 1110011);
                Assert.Equal(1001, UserDataManager.Ins.player_uid);
                Assert.Equal("Pilot", UserDataManager.Ins.userData.player_nickName);
                Assert.Equal(1, PlayerPrefs.GetInt("privacy_and_term"));
                Assert.Equal("guest", PlayerPrefs.GetString("loginType"));
                Assert.Contains(server.Requests, r => r.StartsWith("GET DownloadContents/GAIA5_LocalDB.sqlite 200"));
                Assert.Contains("mainPageManager", PlayerSession.Dump());
            }
        }

        /// <summary>
        /// A login the server refuses for a blocked account shows the start scene's popup with the
        /// reason, and the game stays on the start scene.
        /// </summary>
        [Fact]
        public void RefusedLoginShowsThePopup()
        {
            server.SetAnswer("page/LoginPage/login.aspx",
                "{ \"data1\": [ { \"rt_type\": -1, \"rt_desc\": \"\", \"player_uid\": 0, \"user_state\": 1 } ] }");
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                LogIn(session);

                Assert.True(session.RunUntil(() => GameObject.Find("pfCommonPopup(Clone)") != null, 600), "popup shown");
                session.Step(10);
                UILabel message = GameObject.Find("pfCommonPopup(Clone)").transform.Find("Popup/Label_Message").GetComponent<UILabel>();
                Assert.Equal(Message.Ins.USER_STATE_HACKING, message.text);
                Assert.Equal("StartScene", session.SceneName);
                Assert.Equal(0, UserDataManager.Ins.player_uid);
                Assert.Contains(Message.Ins.USER_STATE_HACKING.Replace("\n", "\\n"), PlayerSession.Dump());
            }
            server.ClearAnswers();
        }

        /// <summary>
        /// A version check that does not reach the server is no new version: the game still moves
        /// to the lobby.
        /// </summary>
        [Fact]
        public void FailedVersionCheckStillReachesTheLobby()
        {
            server.SetAnswer("page/Start/getClientVersion.aspx", null);
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                LogIn(session);
                Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 3000), "moved to MainScene");
            }
            server.ClearAnswers();
        }

        // StartScene with the clicks of a first launch: consent, guest login, its warning, and the
        // start button of the server select dialog.
        internal static void LogIn(PlayerSession session)
        {
            session.LoadScene("StartScene");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
            Click(session, CENTER + "buttonGuest");
            Click(session, CENTER + "pfLoginWarning(Clone)/buttonOK");
            Click(session, CENTER + "pfServerSelect(Clone)/StartButton");
        }
    }
}
