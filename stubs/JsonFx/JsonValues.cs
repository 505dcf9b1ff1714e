// Stand-in for JsonFx's JsonFx.IO namespace (src/ names it only in using directives): here it
// holds the helper that turns Newtonsoft.Json tokens into the plain values JsonFx's reader gives.
using System;
using System.Collections.Generic;
using System.Numerics;
using Newtonsoft.Json.Linq;

namespace JsonFx.IO
{
    internal static class JsonValues
    {
        public static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        dict[property.Name] = ToPlain(property.Value);
                    }
                    return dict;
                case JTokenType.Array:
                    JArray array = (JArray)token;
                    object[] items = new object[array.Count];
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = ToPlain(array[i]);
                    }
                    return items;
                case JTokenType.Integer:
                    object number = ((JValue)token).Value;
                    if (number is BigInteger big)
                    {
                        return (double)big;
                    }
                    long whole = Convert.ToInt64(number);
                    if (whole >= int.MinValue && whole <= int.MaxValue)
                    {
                        return (int)whole;
                    }
                    return whole;
                case JTokenType.Float:
                    return Convert.ToDouble(((JValue)token).Value);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
