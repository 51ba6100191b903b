/*
 * Reply holding the list of neighbouring players, read from the neighbours key.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetCityResponseData
{
    [JsonProperty("neighbours")]    public List<PlayerContainer> CityNeighbours;
    public GetCityResponseData ()
    {
    }
}
