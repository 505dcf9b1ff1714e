// Stand-in for Unity's UnityEngine.WWW: an HTTP GET (or POST of a WWWForm) done over real
// HTTP. To keep runs repeatable the request completes (blocking, 30 s timeout) in the constructor, so
// isDone is already true; error is set on failure or a non-2xx status. file:// URLs read the file.
// LoadFromCacheOrDownload gives a placeholder asset bundle without any request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The assetBundle property gives an empty AssetBundle, made on first read, whatever the bytes
    /// hold; Unity's WWW decodes the downloaded bytes and gives null when they are not a bundle.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private byte[] mBytes = new byte[0];
        private string mError;
        private AssetBundle mBundle;

        public WWW(string url)
        {
            this.url = url;
            Fetch(null, null);
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Fetch(form.data, form.headers);
        }

        private WWW(string url, AssetBundle bundle)
        {
            this.url = url;
            mBundle = bundle;
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return true; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public string error
        {
            get { return mError; }
        }

        public byte[] bytes
        {
            get { return mBytes; }
        }

        public string text
        {
            get
            {
                int skip = mBytes.Length >= 3 && mBytes[0] == 0xEF && mBytes[1] == 0xBB && mBytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(mBytes, skip, mBytes.Length - skip);
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (mBundle == null)
                {
                    mBundle = new AssetBundle();
                }
                return mBundle;
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, new AssetBundle());
        }

        /// <summary>
        /// Does nothing, because the request has already finished in the constructor; Unity's
        /// Dispose aborts a request that is still running and frees it.
        /// </summary>
        public void Dispose()
        {
        }

        private void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    mBytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    ByteArrayContent content = new ByteArrayContent(postData);
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> h in headers)
                        {
                            if (!content.Headers.TryAddWithoutValidation(h.Key, h.Value))
                            {
                                request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                        }
                    }
                    request.Content = content;
                }
                using (HttpResponseMessage response = client.Send(request))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        response.Content.ReadAsStream().CopyTo(ms);
                        mBytes = ms.ToArray();
                    }
                    int code = (int)response.StatusCode;
                    if (code < 200 || code > 299)
                    {
                        mError = code + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                mBytes = new byte[0];
                mError = e.Message;
            }
        }
    }
}
