// Stand-in for OnePF's JSON helper: a key/value object the game fills and reads back; parsing and
// writing are handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace OnePF
{
    public class JSON : IEnumerable
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public object this[string key]
        {
            get { object v; return fields.TryGetValue(key, out v) ? v : null; }
            set { fields[key] = value; }
        }

        public void Add(string key, object value) { fields[key] = value; }

        public IEnumerator GetEnumerator() { return fields.GetEnumerator(); }

        public string serialized
        {
            get { return ToNode(this).ToJsonString(); }
            set
            {
                fields.Clear();
                var node = JsonNode.Parse(value) as JsonObject;
                if (node == null) return;
                foreach (var kv in node) fields[kv.Key] = FromNode(kv.Value);
            }
        }

        public int ToInt(string key) { var v = this[key]; return v == null ? 0 : Convert.ToInt32(v); }
        public bool ToBoolean(string key) { var v = this[key]; return v != null && Convert.ToBoolean(v); }
        public string ToString(string key) { var v = this[key]; return v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture); }
        public JSON ToJSON(string key) { return this[key] as JSON; }

        public T[] ToArray<T>(string key)
        {
            var v = this[key] as IEnumerable;
            if (v == null) return new T[0];
            return v.Cast<object>().Select(o => o is T t ? t : (T)Convert.ChangeType(o, typeof(T), System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        public static explicit operator JSON(Vector3 v) { return new JSON { ["x"] = (double)v.x, ["y"] = (double)v.y, ["z"] = (double)v.z }; }
        public static explicit operator Vector3(JSON j)
        {
            return j == null ? Vector3.zero : new Vector3(Convert.ToSingle(j["x"] ?? 0), Convert.ToSingle(j["y"] ?? 0), Convert.ToSingle(j["z"] ?? 0));
        }

        static JsonNode ToNode(object v)
        {
            switch (v)
            {
                case null: return null;
                case JSON j:
                    var o = new JsonObject();
                    foreach (var kv in j.fields) o[kv.Key] = ToNode(kv.Value);
                    return o;
                case string s: return JsonValue.Create(s);
                case IEnumerable e:
                    var a = new JsonArray();
                    foreach (var x in e) a.Add(ToNode(x));
                    return a;
                default: return JsonValue.Create(v);
            }
        }

        static object FromNode(JsonNode n)
        {
            switch (n)
            {
                case null: return null;
                case JsonObject o:
                    var j = new JSON();
                    foreach (var kv in o) j.fields[kv.Key] = FromNode(kv.Value);
                    return j;
                case JsonArray a: return a.Select(FromNode).ToArray();
                default:
                    var e = n.GetValue<JsonElement>();
                    switch (e.ValueKind)
                    {
                        case JsonValueKind.String: return e.GetString();
                        case JsonValueKind.True: return true;
                        case JsonValueKind.False: return false;
                        case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                        default: return null;
                    }
            }
        }
    }
}
