// Stand-in for GameSparks' data object (GameSparks.Core.GSData, the game server's key/value payloads):
// a read-only view of the values the stand-in server sends back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace GameSparks.Core
{
    /// <summary>
    /// Only string, long and nested-data getters exist here, while the SDK's GSData also has
    /// getters such as GetInt, GetBoolean and list readers.
    /// </summary>
    public class GSData
    {
        readonly IDictionary<string, object> values;

        public GSData(IDictionary<string, object> values)
        {
            this.values = values ?? new Dictionary<string, object>();
        }

        public string GetString(string key)
        {
            object v;
            if (!values.TryGetValue(key, out v) || v == null) return null;
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public long? GetLong(string key)
        {
            object v;
            if (!values.TryGetValue(key, out v) || v == null) return null;
            try { return Convert.ToInt64(v, CultureInfo.InvariantCulture); }
            catch (FormatException) { return null; }
        }

        public GSData GetGSData(string key)
        {
            object v;
            var dict = values.TryGetValue(key, out v) ? v as IDictionary<string, object> : null;
            return dict == null ? null : new GSData(dict);
        }

        public string JSON
        {
            get { return JsonSerializer.Serialize(values); }
        }
    }
}
