// Stand-in for Boomlagoon JSON: the game imports Boomlagoon.JSON and calls nothing from it; JSONObject parses and writes by handing on to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JObject values;
        public JSONObject() { values = new JObject(); }
        JSONObject(JObject values) { this.values = values; }
        public static JSONObject Parse(string json) { try { return new JSONObject(JObject.Parse(json)); } catch (Newtonsoft.Json.JsonException) { return null; } }
        public bool ContainsKey(string key) { return values.ContainsKey(key); }
        public string GetString(string key) { return (string)values[key]; }
        public override string ToString() { return values.ToString(Newtonsoft.Json.Formatting.None); }
    }
}
