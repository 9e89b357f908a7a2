// Stand-in for SimpleJSON (a small JSON reader): JSON.Parse gives a node that can be indexed by key, level
// after level, and cast to string; a missing key gives an empty node whose string is null. Parsing is
// handed on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return new JSONNode(string.IsNullOrEmpty(text) ? null : JsonNode.Parse(text));
        }
    }

    public class JSONNode
    {
        readonly JsonNode node;

        public JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public JSONNode this[string key]
        {
            get
            {
                var obj = node as JsonObject;
                JsonNode child = null;
                if (obj != null) obj.TryGetPropertyValue(key, out child);
                return new JSONNode(child);
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                var array = node as JsonArray;
                return new JSONNode(array != null && index >= 0 && index < array.Count ? array[index] : null);
            }
        }

        // A string gives its text; a number or true/false its JSON text; an object or array its JSON.
        public string Value
        {
            get
            {
                if (node == null) return null;
                var value = node as JsonValue;
                if (value != null && value.GetValueKind() == JsonValueKind.String) return value.GetValue<string>();
                if (value != null && value.GetValueKind() == JsonValueKind.Null) return null;
                return node.ToJsonString();
            }
        }

        public static explicit operator string(JSONNode n)
        {
            return n == null ? null : n.Value;
        }

        public override string ToString()
        {
            return node == null ? "" : node.ToJsonString();
        }
    }
}
