/*
 * Outgoing websocket envelope: a message type plus a data string. Payloads from
 * WebsocketRequestData.ToJson go into Data as text, so they appear as an encoded string inside the
 * envelope's JSON. Both classes offer a static generic ContainerFromJson that hands the text to
 * Json.NET.
 */
using System;
using Newtonsoft.Json;

[System.Serializable]
public class WebsocketRequest {
    [JsonProperty("message_type")]    public WebsocketMessageType MessageType;
    [JsonProperty("data")]    public string Data;
    public WebsocketRequest(WebsocketMessageType messageType) 
    {
        MessageType = messageType;
    }
    
    public string ToJson()
    {
        // Serializes the whole envelope, message type included, with Json.NET's default settings.
        return JsonConvert.SerializeObject( this );
    }
    
    public static T ContainerFromJson<T>(string json) {
        return JsonConvert.DeserializeObject<T>( json );
    }
}

[System.Serializable]
public class WebsocketRequestData {
    public WebsocketRequestData() {}
    
    public string ToJson() 
    {
        return JsonConvert.SerializeObject( this );
    }
    
    public static T ContainerFromJson<T>(string json) {
        return JsonConvert.DeserializeObject<T>( json );
    }
}
