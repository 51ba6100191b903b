/*
 * Reply to a name change, where the player_name key holds an array of error messages.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class NameChangeResponseData
{
    [JsonProperty("player_name")]    public string[] PlayerNameError;
    
    /// <summary>
    /// Returns the first message, or an empty string when the array is null or empty, so callers
    /// can test for an error with a length check.
    /// </summary>
    public string GetNameError()
    {
        if(PlayerNameError != null && PlayerNameError.Length > 0)
        {
            return PlayerNameError[0];
        }
        return string.Empty;
    }

    public NameChangeResponseData ()
    {
    }
}
