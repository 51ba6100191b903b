// Stand-in for Boomlagoon JSON: the game imports Boomlagoon.JSON and calls nothing from it; JSONObject parses and writes by handing on to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        readonly JObject values;
        public JSONObject() { values = new JObject(); }
        public override string ToString() { return values.ToString(Newtonsoft.Json.Formatting.None); }
    }
}
