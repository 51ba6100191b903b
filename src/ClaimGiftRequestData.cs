/*
 * Payload naming one gift by its integer id, serialized under the id key.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class ClaimGiftRequestData :DataContainer
{    
    [JsonProperty("id")]    public int Id;    
    public ClaimGiftRequestData (int id)
    {
        Id = id;
    }
}
