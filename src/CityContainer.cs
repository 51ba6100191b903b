/*
 * Holds a city's name and its players' names, levels and ids for JSON mapping. Each FromJson
 * returns a new empty instance and ignores its argument.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

public class CityContainer
{
    [JsonProperty("name")]
    public string Name;

    [JsonProperty("players")]
    public List<CityPlayerContainer> CityPlayers;

    public static CityContainer FromJson(string json)
    {
        return new CityContainer();
    }
}

public class CityPlayerContainer
{
    [JsonProperty("player_name")]
    public string Name;

    [JsonProperty("level")]
    public int Level;

    [JsonProperty("id")]
    public string Id;

    public static CityPlayerContainer FromJson(string json)
    {
        return new CityPlayerContainer();
    }
}
