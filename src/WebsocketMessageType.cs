/// <summary>
/// The message_type of a request and of its response, one per WebSocketCommunicator request. None
/// is what a response without message_type reads as. The numbers are the wire format (requests
/// and responses carry the number), so each value is fixed.
/// </summary>
public enum WebsocketMessageType
{
    None = 0,
    Login = 1,
    RefreshSession = 2,
    Ping = 3,
    Autosave = 4,
    ForceSaveHospital = 5,
    NameChange = 6,
    LinkFacebook = 7,
    LinkGoogle = 8,
    SavePurchase = 9,
    SaveFeedback = 10,
    SaleInfo = 11,
    TimedContentInfo = 12,
    AbGroupTestInfo = 13,
    CityData = 14,
    NeighbourData = 15,
    GetLeaderboard = 16,
    GetFacebookLeaderboard = 17,
    GetLeagueGroup = 18,
    EventCalendar = 19,
    CurrentEventData = 20,
    RegisterEventParticipant = 21,
    SaveEventScore = 22,
    GetEventLeaderboard = 23,
    ClaimGift = 24
}
