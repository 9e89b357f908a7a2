// Stand-in for the Facebook example projects' Util helper: builds Graph picture queries and turns a raw
// Graph result ({"data":[...]}) into plain lists and dictionaries (parsing by System.Text.Json).
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

public static class Util
{
    public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
    {
        var query = new List<string>();
        if (width != null) query.Add("width=" + width.Value);
        if (height != null) query.Add("height=" + height.Value);
        if (type != null) query.Add("type=" + type);
        var url = new StringBuilder("/").Append(facebookID).Append("/picture");
        if (query.Count > 0) url.Append('?').Append(string.Join("&", query));
        return url.ToString();
    }

    // The entries of the result's "data" array (or of the array itself): objects become
    // Dictionary<string, object>, arrays List<object>, integers long, other numbers double.
    public static List<object> DeserializeScores(string response)
    {
        var list = new List<object>();
        if (string.IsNullOrEmpty(response)) return list;
        using (var doc = JsonDocument.Parse(response))
        {
            var root = doc.RootElement;
            JsonElement data;
            if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("data", out data)) root = data;
            if (root.ValueKind != JsonValueKind.Array) return list;
            foreach (var item in root.EnumerateArray()) list.Add(ToObject(item));
        }
        return list;
    }

    static object ToObject(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var dict = new Dictionary<string, object>();
                foreach (var p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                return dict;
            case JsonValueKind.Array:
                var list = new List<object>();
                foreach (var item in e.EnumerateArray()) list.Add(ToObject(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number:
                long l;
                return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
