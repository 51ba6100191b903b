using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

/// <summary>
/// Incoming websocket reply with a message type, data and a success flag. Because Data is typed as
/// object, Json.NET leaves nested JSON as a JObject, JArray or plain value for callers to convert.
/// </summary>
[System.Serializable]
public class WebsocketResponse {
    [JsonProperty("message_type")]    public WebsocketMessageType MessageType; 
    [JsonProperty("data")]    public object Data;
    /// <summary>
    /// Starts false, so a reply without the success key counts as failed.
    /// </summary>
    [JsonProperty("success")]    public bool Success = false;

    [JsonConstructor]    public WebsocketResponse () { }          
    
    public static WebsocketResponse GetResponse(string data)
    {
        // GetResponse returns null both for null input and for text Json.NET cannot parse, so
        // callers must check for null.
        if( data == null ) {
            return null;
        }
        WebsocketResponse response = null;
        try {
            response = JsonConvert.DeserializeObject<WebsocketResponse>( data );
            
        } catch (Exception e) {
            // Parse errors are logged with their stack trace instead of being rethrown.
            UnityEngine.Debug.LogError ("Error loading container from server data!");
            UnityEngine.Debug.Log (e.StackTrace);
            return null;
        }
        return response;
    }
    

}
