// Stand-in for Mono.Data.SqliteClient.SqliteConnection: a SQLite connection opened from a Mono
// connection string ("URI=file:PATH" or "URI=file:PATH,version=3"), on Microsoft.Data.Sqlite.
// Commands, readers and parameters are Microsoft.Data.Sqlite's, reached through System.Data's
// interfaces as the callers use them; ":name" and "@name" parameters both bind.
using System;
using System.Collections.Generic;

namespace Mono.Data.SqliteClient
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString)
            : base(Translate(connectionString))
        {
        }

        // "URI=file:PATH[,key=value...]" becomes "Data Source=PATH;Pooling=False". Pooling stays
        // off so that a closed connection lets go of the file (the game replaces it on disk).
        private static string Translate(string connectionString)
        {
            const string prefix = "URI=file:";
            if (connectionString == null || !connectionString.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return connectionString;
            }
            string path = connectionString.Substring(prefix.Length);
            List<string> parts = new List<string>(path.Split(','));
            // Trailing ",key=value" options (such as version=3) are not part of the path.
            while (parts.Count > 1 && parts[parts.Count - 1].Contains("="))
            {
                parts.RemoveAt(parts.Count - 1);
            }
            path = string.Join(",", parts);
            Microsoft.Data.Sqlite.SqliteConnectionStringBuilder builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
            builder.DataSource = path;
            builder.Pooling = false;
            return builder.ToString();
        }
    }
}
