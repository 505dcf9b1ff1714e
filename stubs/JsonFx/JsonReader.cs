// Stand-in for JsonFx's JsonFx.Json.JsonReader: reads JSON text into plain .NET values, on top of
// Newtonsoft.Json. Untyped reads give Dictionary<string, object> for objects, object[] for arrays,
// Int32 (or Int64 when too large) for whole numbers, Double for the others, string, bool and null.
using System;
using System.IO;
using JsonFx.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    public class JsonReader
    {
        // Reads the text into untyped values; null for empty text.
        public static object Deserialize(string value)
        {
            JToken token = Parse(value);
            return token == null ? null : JsonValues.ToPlain(token);
        }

        // Reads the text as T: the untyped value when it already is a T, otherwise the public
        // fields and properties of T filled from the text.
        public static T Deserialize<T>(string value)
        {
            JToken token = Parse(value);
            if (token == null)
            {
                return default(T);
            }
            object plain = JsonValues.ToPlain(token);
            if (plain is T typed)
            {
                return typed;
            }
            if (plain == null)
            {
                return default(T);
            }
            return token.ToObject<T>();
        }

        private static JToken Parse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            using (JsonTextReader reader = new JsonTextReader(new StringReader(value)))
            {
                // Dates stay strings and numbers keep their text's kind, as JsonFx leaves them.
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                return JToken.ReadFrom(reader);
            }
        }
    }
}
