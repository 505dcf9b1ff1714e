// Stand-in for the game's web server and download server, on 127.0.0.1 at a free port.
// - page/<Dir>/<name>.aspx answers the JSON object of pages/<Dir>/<name>.json as Base64 of its UTF-8
//   text, which is how the client reads every page (Common.Base64Decode, then a JSON reader). The same
//   answer every time: no game rules are kept here. A test may put another answer in place of a page's
//   file (SetAnswer) and take it back (ClearAnswers).
// - DownloadContents/<file> serves the files of the download folder, where Start builds
//   GAIA5_LocalDB.sqlite from the schema and rows that ship under src/LocalDB/.
// A page with no file answers 404, as an unknown page would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public sealed class GameServerStandIn : IDisposable
    {
        private const string PAGE_PREFIX = "page/";
        private const string PAGE_SUFFIX = ".aspx";
        private const string DOWNLOAD_PREFIX = "DownloadContents/";

        private readonly HttpListener listener;
        private readonly Thread thread;
        private readonly string pagesFolder;
        private readonly Dictionary<string, string> answers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> requests = new List<string>();
        private readonly object gate = new object();

        private GameServerStandIn(HttpListener aListener, string aUrl, string aPagesFolder, string aDownloadFolder)
        {
            listener = aListener;
            Url = aUrl;
            pagesFolder = aPagesFolder;
            DownloadFolder = aDownloadFolder;
            thread = new Thread(Serve) { IsBackground = true, Name = "GameServerStandIn" };
            thread.Start();
        }

        /// <summary>
        /// The server's address, ending with '/': what the client's setting GAME_SERVER_URL names.
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// The folder served under DownloadContents/ (it holds GAIA5_LocalDB.sqlite).
        /// </summary>
        public string DownloadFolder { get; private set; }

        /// <summary>
        /// Called with each request line ("GET page/Start/getClientVersion.aspx 200") as it is
        /// answered, on the server's thread.
        /// </summary>
        public Action<string> Log { get; set; }

        /// <summary>
        /// Builds the local database into aWorkFolder/DownloadContents/ (a new temporary folder when
        /// null) and starts serving on 127.0.0.1 at a free port.
        /// </summary>
        public static GameServerStandIn Start(string aWorkFolder = null)
        {
            string baseFolder = AppContext.BaseDirectory;
            string work = aWorkFolder ?? Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
            string download = Path.Combine(work, "DownloadContents");
            Directory.CreateDirectory(download);
            LocalDatabaseBuilder.Build(Path.Combine(baseFolder, "LocalDB"), Path.Combine(download, LocalDatabaseBuilder.DB_NAME));

            for (int attempt = 0; ; attempt++)
            {
                int port = FreePort();
                string url = "http://127.0.0.1:" + port + "/";
                HttpListener l = new HttpListener();
                l.Prefixes.Add(url);
                try
                {
                    l.Start();
                }
                catch (HttpListenerException)
                {
                    l.Close();
                    if (attempt >= 10)
                    {
                        throw;
                    }
                    continue;
                }
                return new GameServerStandIn(l, url, Path.Combine(baseFolder, "pages"), download);
            }
        }

        /// <summary>
        /// Answers aPage ("page/LoginPage/login.aspx" or "LoginPage/login") with aJson instead of its
        /// file, until ClearAnswers.
        /// </summary>
        public void SetAnswer(string aPage, string aJson)
        {
            lock (gate)
            {
                answers[PageKey(aPage)] = aJson;
            }
        }

        public void ClearAnswers()
        {
            lock (gate)
            {
                answers.Clear();
            }
        }

        /// <summary>
        /// The request lines answered so far, oldest first.
        /// </summary>
        public IList<string> Requests
        {
            get
            {
                lock (gate)
                {
                    return requests.ToArray();
                }
            }
        }

        public void Dispose()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // "page/Dir/name.aspx", "/page/Dir/name.aspx" and "Dir/name" all give "Dir/name".
        private static string PageKey(string aPage)
        {
            string key = aPage.TrimStart('/');
            if (key.StartsWith(PAGE_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                key = key.Substring(PAGE_PREFIX.Length);
            }
            if (key.EndsWith(PAGE_SUFFIX, StringComparison.OrdinalIgnoreCase))
            {
                key = key.Substring(0, key.Length - PAGE_SUFFIX.Length);
            }
            return key;
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Record(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " failed: " + e.Message);
                    try
                    {
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
            // The form or query is not read: every page answers the same whatever is sent.
            using (Stream body = context.Request.InputStream)
            {
                body.CopyTo(Stream.Null);
            }

            byte[] content = null;
            string contentType = "text/plain; charset=utf-8";
            if (path.StartsWith(PAGE_PREFIX, StringComparison.OrdinalIgnoreCase)
                && path.EndsWith(PAGE_SUFFIX, StringComparison.OrdinalIgnoreCase))
            {
                string json = PageJson(PageKey(path));
                // The few pages the client reads as they come, without Base64, are kept as .txt.
                string plain = Path.Combine(pagesFolder, PageKey(path) + ".txt");
                if (json != null)
                {
                    content = Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
                }
                else if (File.Exists(plain))
                {
                    content = File.ReadAllBytes(plain);
                }
            }
            else if (path.StartsWith(DOWNLOAD_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                string file = Path.GetFullPath(Path.Combine(DownloadFolder, path.Substring(DOWNLOAD_PREFIX.Length)));
                if (file.StartsWith(Path.GetFullPath(DownloadFolder) + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    content = File.ReadAllBytes(file);
                    contentType = "application/octet-stream";
                }
            }

            HttpListenerResponse response = context.Response;
            response.StatusCode = content == null ? 404 : 200;
            // Logged before the answer goes out, so that the client never sees an answer unlogged.
            Record(context.Request.HttpMethod + " " + path + " " + response.StatusCode);
            if (content != null)
            {
                response.ContentType = contentType;
                response.ContentLength64 = content.Length;
                response.OutputStream.Write(content, 0, content.Length);
            }
            response.Close();
        }

        private string PageJson(string key)
        {
            lock (gate)
            {
                if (answers.TryGetValue(key, out string answer))
                {
                    return answer;
                }
            }
            string file = Path.GetFullPath(Path.Combine(pagesFolder, key + ".json"));
            if (!file.StartsWith(Path.GetFullPath(pagesFolder) + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                return null;
            }
            return File.ReadAllText(file, Encoding.UTF8);
        }

        private void Record(string line)
        {
            lock (gate)
            {
                requests.Add(line);
            }
            Action<string> log = Log;
            if (log != null)
            {
                log(line);
            }
        }
    }
}
