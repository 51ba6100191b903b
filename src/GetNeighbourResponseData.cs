/*
 * Reply carrying one neighbour's player id and hospital, read from player_id and hospital.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class GetNeighbourResponseData 
{        
    [JsonProperty("player_id")]    public string PlayerId;
    [JsonProperty("hospital")]  public HospitalContainer HospitalContainer;
    
}
