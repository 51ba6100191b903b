/*
 * Reply listing city events under the events key; the list stays null when the key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetEventCalendarResponseData
{
    [JsonProperty("events")]    public List<CityEventContainer> Events;
    public GetEventCalendarResponseData ()
    {
    }
}
