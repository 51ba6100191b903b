/// <summary>
/// What GameController is doing: idle, placing or moving a new room or prop, or showing a selected
/// item's details.
/// </summary>
public enum GameState
{
    Idle,
    RoomPlacement,
    PropPlacement,
    PropDetails,
    RoomDetails,
    RoomMovement,
    PropMovement,
    PersonDetails
}
