/*
 * Checks two layers beneath the screens: reference data read from the local SQLite database into
 * InitGameManager, and request fields encrypted with their send time, plus a server answer read
 * back into UserDataManager. Each test starts its own session against the fixture's shared server,
 * whose answers the constructor clears first.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Data.Sqlite;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The reference data load and the server protocol that the pages rest on.
    /// </summary>
    public class CoreTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture fixture;

        public CoreTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            fixture.Server.ClearAnswers();
        }

        [Fact]
        public void LoadRefInitDataFillsInitGameManagerFromTheLocalDatabase()
        {
            using (PlayerSession session = PlayerSession.Start(null, fixture.Server))
            {
                // The blob is encrypted with this time, and the ts_data column holds the same time
                // as hours|minutes|seconds, encrypted with no time.
                DateTime ts = new DateTime(1, 1, 1, 13, 5, 42);
                string json = "{ \"ref_card\": [ { \"card_id\": 110001, \"name\": \"Alpha\" }, { \"card_id\": 110002, \"name\": \"Beta\" } ] }";
                // With pooling off, disposing really closes the file before the loader opens it.
                using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(Engine.DataPath, "GAIA5_LocalDB.sqlite") + ";Pooling=False"))
                {
                    db.Open();
                    SqliteCommand create = db.CreateCommand();
                    create.CommandText = "CREATE TABLE ref_init_data (ref_ver INTEGER, ref_data BLOB, ts_data TEXT)";
                    create.ExecuteNonQuery();
                    SqliteCommand insert = db.CreateCommand();
                    insert.CommandText = "INSERT INTO ref_init_data VALUES (1, $data, $ts)";
                    insert.Parameters.AddWithValue("$data", Encoding.UTF8.GetBytes(Common.EncryptString_AES(json, ts)));
                    insert.Parameters.AddWithValue("$ts", Common.EncryptString_AES("13|5|42"));
                    insert.ExecuteNonQuery();
                }

                LocalDatabaseAccess.Ins.StartCoroutine(LocalDatabaseAccess.Ins.LoadRefInitData());
                // The coroutine gets five frames to read, decrypt and parse the row.
                session.Step(5);

                Assert.Equal(new[] { "Alpha", "Beta" }, InitGameManager.Ins.data_ref_card_list.ConvertAll(c => c.name));
                Assert.Equal(110002, InitGameManager.Ins.data_ref_card_list[1].card_id);
            }
        }

        [Fact]
        public void RequestFieldsAreKeyedByTheirSendTimeAndAnswersAreReadBack()
        {
            DateTime sent = new DateTime(2026, 12, 14, 1, 2, 3);
            string time = Common.EncryptString_AES(sent.ToString());
            string uid = Common.EncryptString_AES("1001", sent);
            // The receiver reads the send time back from the time field and uses it to decrypt the
            // uid; one second later the same uid encrypts differently.
            DateTime read = DateTime.Parse(Common.DecryptString_AES(time));
            Assert.Equal("1001", Common.DecryptString_AES(uid, read));
            Assert.NotEqual(uid, Common.EncryptString_AES("1001", sent.AddSeconds(1)));

            string page = Screen.Page("User", "getUserData.json");
            // Changing luna to 4321 proves that the value read came from this answer.
            fixture.Server.SetAnswer("page/User/getUserData.aspx", page.Replace("\"luna\": 12000", "\"luna\": 4321"));
            using (PlayerSession session = PlayerSession.Start(null, fixture.Server))
            {
                UserDataManager.Ins.player_uid = 1001;
                UserDataManager.Ins.StartCoroutine(UserDataManager.Ins.UpdateData());
                Assert.True(session.RunUntil(() => UserDataManager.Ins.userData != null, 30));

                Assert.Equal(4321, UserDataManager.Ins.userData.luna);
                Assert.Equal("Pilot", UserDataManager.Ins.userData.player_nickName);
            }
        }
    }
}
