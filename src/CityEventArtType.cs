/// <summary>
/// Values 1 to 3 are the art types with splash images; CityEventManager picks dummy events'
/// art with (CityEventArtType)Random.Range(1, 4).
/// </summary>
public enum CityEventArtType
{
    None = 0,
    Environment,
    Seasonal,
    Disaster,
    Accident,
    Epidemic
}
