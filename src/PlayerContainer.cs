using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Player data container that stores all player information required across different platforms and devices.
/// </summary>
public class PlayerContainer
{
    [JsonProperty("player_name")]
    public string PlayerName;
    
    [JsonProperty("hospital")]
    public string HospitalId;

    [JsonProperty("money")]
    public long Money;

    [JsonProperty("premium_money")]
    public long PremiumMoney;

    [JsonProperty("exp")]
    public long Exp;

    [JsonProperty("level")]
    public int Level;
    
    [JsonProperty("reputation")]
    public int Reputation;
    
    /// <summary>
    /// The player ID. Should match with the actual Id field on server side.
    /// </summary>
    [JsonProperty("id")]
    public string PlayerId;

    [JsonProperty("friendly_id")]
    public string FriendlyId;

    [JsonProperty("is_payer")]
    public bool IsPayer;

    [JsonProperty("is_cheater")]
    public bool IsCheater;

    public PlayerContainer()
    {
    }
    
    /// <summary>
    /// Serializes this player container into a json string.
    /// </summary>
    /// <returns>A string with the containers serialized data.</returns>
    public string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// Loads player data from a serialized player data string container.
    /// </summary>
    /// <param name="serverData">Serialized player data container.</param>
    /// <returns>A PlayerContainer with the data in the serverData argument.</returns>
    public static PlayerContainer LoadPlayerDataFromString(string serverData)
    {
        // Returns null for null or empty input instead of a container with default values.
        if(serverData == null || serverData.Length == 0)
        {
            return null;
        }

        PlayerContainer container = new PlayerContainer();
        // PopulateObject fills only the keys present in the data; fields not in the data keep
        // their defaults.
        JsonConvert.PopulateObject(serverData, container);

        return container;
    }

    /// <summary>
    /// Returns null when there is no current player. With prepareForSave set, the name's non-ASCII
    /// characters are encoded before it is stored. HospitalId, IsPayer and IsCheater are not filled
    /// here.
    /// </summary>
    public static PlayerContainer PlayerToContainer(bool prepareForSave)
    {
        PlayerProfile profile = PlayerProfile.CurrentPlayer;
        if(profile == null)
        {
            Debug.LogWarning("Couldn't find player to serialize to container!");
            return null;
        }
        PlayerContainer container = new PlayerContainer();
        
        if(prepareForSave)
        {
            string encodedCharacters = StringUtil.EncodeNonAsciiCharacters(PlayerProfile.CurrentPlayer.Name);
            container.PlayerName = encodedCharacters;
        }
        else
        {
            container.PlayerName = PlayerProfile.CurrentPlayer.Name;
        }

        container.Money = profile.Money;
        container.PremiumMoney = profile.PremiumMoney;
        container.Exp = profile.Experience;
        container.Level = profile.Level;
        container.Reputation = profile.Reputation;
        container.FriendlyId = profile.FriendlyId;
        container.PlayerId = profile.Id;
        
        return container;
    }

}
