// Stand-in for the MiniJSON helper (MiniJSON.Json): real JSON through System.Text.Json, objects as
// Dictionary<string, object>, arrays as List<object>, numbers as long or double.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (var x in e.EnumerateArray()) l.Add(Convert(x));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out var n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj) { return JsonSerializer.Serialize(Plain(obj)); }

        static object Plain(object o)
        {
            if (o == null || o is string || o is bool || o.GetType().IsPrimitive || o is decimal) return o;
            if (o is IDictionary dict)
            {
                var d = new Dictionary<string, object>();
                foreach (DictionaryEntry kv in dict) d[kv.Key.ToString()] = Plain(kv.Value);
                return d;
            }
            if (o is IEnumerable list)
            {
                var l = new List<object>();
                foreach (var x in list) l.Add(Plain(x));
                return l;
            }
            return o.ToString();
        }
    }
}
