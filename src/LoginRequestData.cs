/*
 * Login request payload. Callers supply only the device id, optional Facebook and Google ids and
 * whether other sessions should be removed; the constructor fills the game version from the bundle
 * code, the current language code and the client type from the running app.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

[System.Serializable]
public class LoginRequestData: WebsocketRequestData {
    [JsonProperty("device_id")]    public string DeviceId;
    [JsonProperty("facebook_id")]    public string FacebookId;
    [JsonProperty("google_id")]    public string GoogleId;
    [JsonProperty("game_version")]    public int GameVersion;
    [JsonProperty("client_type")]    public int ClientType;
    [JsonProperty("remove_other_sessions")]    public bool RemoveOtherSessions; 
    [JsonProperty("language_code")] public string LanguageCode;    
    
    public LoginRequestData (string deviceId, string facebookId=null, string googleId=null, bool removeOtherSessions=false)
    {
        DeviceId = deviceId;
        FacebookId = facebookId;
        GoogleId = googleId;
        RemoveOtherSessions = removeOtherSessions;
        GameVersion = AppUtil.GetAppBundleCode();
        LanguageCode = LocalizationManager.GetCurrentLanguageCode();
        // The client type is cast to int so it is written as a JSON number.
        ClientType = (int)AppUtil.GetClientType();
    }
}
