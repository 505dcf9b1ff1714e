// Stand-in for the release server's build of the local database GAIA5_LocalDB.sqlite, the file that
// LocalDatabaseAccess.InstallDB downloads. It is made from what ships under src/LocalDB/:
// - schema.sql: the tables and columns as LocalDatabaseAccess reads them;
// - rows.sql: their rows (bl_sqlite_ver's version, loading images, scene names, ...);
// - ref_init_data.json: the reference data (one key per table, an array of rows each), stored in
//   ref_init_data in the form LoadRefInitData reads: ts_data is the AES text (fixed key) of
//   "hour|minute|second", ref_data a BLOB of the AES text of the JSON, keyed by that time of day
//   on 1 January of year 1.
using System;
using System.IO;
using System.Text;
using Microsoft.Data.Sqlite;

namespace GameServer
{
    public static class LocalDatabaseBuilder
    {
        public const string DB_NAME = "GAIA5_LocalDB.sqlite";

        /// <summary>
        /// ref_ver of the one ref_init_data row.
        /// </summary>
        public const int REF_VERSION = 1;

        /// <summary>
        /// InstallDB takes a file under 278528 bytes for a broken download and fetches it again.
        /// Large pages (each table takes at least one) keep even a small database above that size.
        /// </summary>
        private const int PAGE_SIZE = 65536;

        /// <summary>
        /// Writes aTargetFile (replacing it) from the files of aSourceFolder.
        /// </summary>
        public static void Build(string aSourceFolder, string aTargetFile)
        {
            if (File.Exists(aTargetFile))
            {
                File.Delete(aTargetFile);
            }
            string connection = new SqliteConnectionStringBuilder { DataSource = aTargetFile, Pooling = false }.ToString();
            using (SqliteConnection db = new SqliteConnection(connection))
            {
                db.Open();
                Execute(db, "PRAGMA page_size = " + PAGE_SIZE);
                Execute(db, File.ReadAllText(Path.Combine(aSourceFolder, "schema.sql"), Encoding.UTF8));
                Execute(db, File.ReadAllText(Path.Combine(aSourceFolder, "rows.sql"), Encoding.UTF8));

                string refData = File.ReadAllText(Path.Combine(aSourceFolder, "ref_init_data.json"), Encoding.UTF8);
                DateTime now = DateTime.Now;
                DateTime ts = new DateTime(1, 1, 1, now.Hour, now.Minute, now.Second);
                using (SqliteCommand insert = db.CreateCommand())
                {
                    insert.CommandText = "INSERT INTO ref_init_data (ref_ver, ref_data, ts_data) VALUES ($ver, $data, $ts)";
                    insert.Parameters.AddWithValue("$ver", REF_VERSION);
                    insert.Parameters.Add("$data", SqliteType.Blob).Value =
                        Encoding.UTF8.GetBytes(Common.EncryptString_AES(refData, ts));
                    insert.Parameters.AddWithValue("$ts", Common.EncryptString_AES(ts.Hour + "|" + ts.Minute + "|" + ts.Second));
                    insert.ExecuteNonQuery();
                }
            }
        }

        private static void Execute(SqliteConnection db, string sql)
        {
            using (SqliteCommand command = db.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }
    }
}
