// Stand-in for Unity's UnityEngine.WWWForm: form fields for a POST, sent as
// application/x-www-form-urlencoded.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A null value is sent as an empty field; Unity's AddField hands null to the encoder, which
    /// throws.
    /// </summary>
    public class WWWForm
    {
        internal sealed class Field
        {
            public string name;
            public byte[] data;
        }

        internal readonly List<Field> fields = new List<Field>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new Field { name = fieldName, data = Encoding.UTF8.GetBytes(value ?? "") });
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                for (int i = 0; i < fields.Count; i++)
                {
                    string part = (i > 0 ? "&" : "") + WebUtility.UrlEncode(fields[i].name) + "="
                        + WebUtility.UrlEncode(Encoding.UTF8.GetString(fields[i].data));
                    byte[] b = Encoding.UTF8.GetBytes(part);
                    ms.Write(b, 0, b.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
