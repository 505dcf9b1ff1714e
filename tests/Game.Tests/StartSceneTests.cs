using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GameServer;
using Microsoft.Data.Sqlite;
using Player;
using UnityEngine;
using Xunit;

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
    /// A test of the whole start; skipped, naming what is missing, while a class the start runs
    /// is not in the game's build yet.
    /// </summary>
    public sealed class StartInBuildFactAttribute : FactAttribute
    {
        private static readonly string[] startClasses =
        {
            "csStartSceneManager", "SceneManager", "LocalDatabaseAccess", "LoadAssetManager",
            "PopUpManager", "ServerSelecter", "PrivacyAndTermCtr", "PrologueNewCtr", "LoginWarningCtr",
        };

        public StartInBuildFactAttribute()
        {
            string[] missing = startClasses.Where(c => typeof(Common).Assembly.GetType(c) == null).ToArray();
            if (missing.Length > 0)
            {
                Skip = "not in the game's build yet: " + string.Join(", ", missing);
            }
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
        /// The local database the server hands out holds the reference data in the stored form
        /// that LoadRefInitData reads, and InitGameManager fills its lists from it.
        /// </summary>
        [Fact]
        public async Task ServedLocalDatabaseHoldsTheReferenceDataInItsStoredForm()
        {
            byte[] file;
            using (HttpClient http = new HttpClient())
            {
                file = await http.GetByteArrayAsync(server.Url + "DownloadContents/GAIA5_LocalDB.sqlite");
            }
            Assert.True(file.Length >= 278528, "InstallDB keeps only files of 278528 bytes or more");

            string path = Path.Combine(Path.GetTempPath(), "localdb-test-" + Guid.NewGuid().ToString("N") + ".sqlite");
            File.WriteAllBytes(path, file);
            string json;
            using (SqliteConnection db = new SqliteConnection("Data Source=" + path + ";Pooling=False"))
            {
                db.Open();
                SqliteCommand version = db.CreateCommand();
                version.CommandText = "SELECT sqlite_ver FROM bl_sqlite_ver";
                Assert.Equal(1L, version.ExecuteScalar());

                SqliteCommand query = db.CreateCommand();
                query.CommandText = "SELECT ref_data, ts_data FROM ref_init_data";
                using (SqliteDataReader reader = query.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    byte[] refData = (byte[])reader["ref_data"];
                    string[] ts = Common.DecryptString_AES(reader["ts_data"].ToString()).Split('|');
                    DateTime key = new DateTime(1, 1, 1, int.Parse(ts[0]), int.Parse(ts[1]), int.Parse(ts[2]));
                    json = Common.DecryptString_AES(Encoding.UTF8.GetString(refData), key);
                }
            }
            File.Delete(path);

            Engine.Reset();
            System.Collections.IEnumerator load = InitGameManager.Ins.GetInitRefData(json);
            load.MoveNext();
            Assert.Equal(3, InitGameManager.Ins.data_ref_card_list.Count);
            Assert.Equal("레나", InitGameManager.Ins.data_ref_card_list[0].name);
            Assert.Equal(5, InitGameManager.Ins.data_ref_user_data_list.Count);
            Engine.Reset();
        }

        /// <summary>
        /// The pages answer Base64 of the JSON in their data file, and a test's answer replaces it.
        /// </summary>
        [Fact]
        public async Task PagesAnswerBase64OfTheirJson()
        {
            using (HttpClient http = new HttpClient())
            {
                string answer = await http.GetStringAsync(server.Url + "page/Start/getClientVersion.aspx");
                Assert.Contains("\"minor\": 1", Common.Base64Decode(answer));

                server.SetAnswer("page/Start/getClientVersion.aspx", "{ \"result\": [] }");
                answer = await http.GetStringAsync(server.Url + "page/Start/getClientVersion.aspx");
                Assert.Equal("{ \"result\": [] }", Common.Base64Decode(answer));

                HttpResponseMessage missing = await http.GetAsync(server.Url + "page/Start/noSuchPage.aspx");
                Assert.Equal(404, (int)missing.StatusCode);
            }
        }

        /// <summary>
        /// Consent, the guest warning and the server choice lead to the login; the local database
        /// is downloaded and installed, the reference data and the player's data are loaded, and
        /// the game moves to the lobby.
        /// </summary>
        [StartInBuildFact]
        public void GuestLoginReachesTheLobby()
        {
            using (PlayerSession session = PlayerSession.Start(null, server))
            {
                LogIn(session);

                Assert.True(session.RunUntil(() => session.SceneName == "MainScene", 3000), "moved to MainScene");
                string db = Path.Combine(Engine.DataPath, "GAIA5_LocalDB.sqlite");
                Assert.True(File.Exists(db) && new FileInfo(db).Length >= 278528, "local database installed");
                Assert.Equal(3, InitGameManager.Ins.data_ref_card_list.Count);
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
        [StartInBuildFact]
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

        // StartScene with the clicks of a first launch: consent, guest login, its warning, and the
        // start button of the server select dialog.
        private static void LogIn(PlayerSession session)
        {
            session.LoadScene("StartScene");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxPrivacy");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/CheckBoxTerm");
            Click(session, CENTER + "pfPrivacyAndTerm(Clone)/buttonConfirm");
            Click(session, CENTER + "buttonGuest");
            Click(session, CENTER + "pfLoginWarning(Clone)/buttonOK");
            Click(session, CENTER + "pfServerSelect(Clone)/StartButton");
        }

        private static void Click(PlayerSession session, string path)
        {
            Assert.True(session.WaitFor(path, 3000, 10) != null, "shown: " + path);
            session.Click(path);
        }
    }
}
