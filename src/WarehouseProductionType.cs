/// <summary>
/// Picks a component's building: supply production or one of the two booster labs.
/// </summary>
public enum WarehouseProductionType
{
    Regular,
    InstantBoosters,
    TimedBoosters
}
