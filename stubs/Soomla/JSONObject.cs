// Stand-in for the JSONObject class Soomla ships (namespace Soomla): here only a JSON list of strings, as SoomlaTraceback builds its tags.
using System.Collections.Generic;

namespace Soomla
{
    public class JSONObject
    {
        readonly List<string> items = new List<string>();
        public void Add(string item) { items.Add(item); }
        public override string ToString() { return Newtonsoft.Json.JsonConvert.SerializeObject(items); }
    }
}
