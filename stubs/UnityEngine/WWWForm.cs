// Stand-in for Unity's UnityEngine.WWWForm: form fields for a POST, sent as
// application/x-www-form-urlencoded (or multipart/form-data once binary data is added).
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal sealed class Field
        {
            public string name;
            public byte[] data;
            public string fileName;
            public string mimeType;
            public bool binary;
        }

        internal readonly List<Field> fields = new List<Field>();
        private readonly string boundary = "standin-" + System.Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            fields.Add(new Field { name = fieldName, data = Encoding.UTF8.GetBytes(value ?? "") });
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        private bool Multipart
        {
            get { return fields.Exists(f => f.binary); }
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = Multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (!Multipart)
                {
                    for (int i = 0; i < fields.Count; i++)
                    {
                        string part = (i > 0 ? "&" : "") + WebUtility.UrlEncode(fields[i].name) + "="
                            + WebUtility.UrlEncode(Encoding.UTF8.GetString(fields[i].data));
                        byte[] b = Encoding.UTF8.GetBytes(part);
                        ms.Write(b, 0, b.Length);
                    }
                    return ms.ToArray();
                }
                foreach (Field f in fields)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("--").Append(boundary).Append("\r\n");
                    sb.Append("Content-Disposition: form-data; name=\"").Append(f.name).Append('"');
                    if (f.binary)
                    {
                        sb.Append("; filename=\"").Append(f.fileName).Append("\"\r\n");
                        sb.Append("Content-Type: ").Append(f.mimeType).Append("\r\n");
                    }
                    else
                    {
                        sb.Append("\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n");
                    }
                    sb.Append("\r\n");
                    byte[] head = Encoding.UTF8.GetBytes(sb.ToString());
                    ms.Write(head, 0, head.Length);
                    ms.Write(f.data, 0, f.data.Length);
                    ms.Write(new byte[] { 13, 10 }, 0, 2);
                }
                byte[] tail = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                ms.Write(tail, 0, tail.Length);
                return ms.ToArray();
            }
        }
    }
}
