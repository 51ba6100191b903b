/// <summary>
/// The message_type of a request and of its response, one per WebSocketCommunicator request. None
/// is what a response without message_type reads as.
/// </summary>
public enum WebsocketMessageType
{
    None = 0,
    Login,
    RefreshSession,
    Ping,
    Autosave,
    ForceSaveHospital,
    NameChange,
    LinkFacebook,
    LinkGoogle,
    SavePurchase,
    SaveFeedback,
    SaleInfo,
    TimedContentInfo,
    AbGroupTestInfo,
    CityData,
    NeighbourData,
    GetLeaderboard,
    GetFacebookLeaderboard,
    GetLeagueGroup,
    EventCalendar,
    CurrentEventData,
    RegisterEventParticipant,
    SaveEventScore,
    GetEventLeaderboard,
    ClaimGift
}
