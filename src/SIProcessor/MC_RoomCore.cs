namespace SIProcessor
{
    /// <summary>
    /// Rooms in MC_RoomClassDefinition's order. CSVReader parses these names from CSV rows.
    /// </summary>
    public enum MC_RoomCore
    {
        GP,
        Lab,
        Orl,
        Xray,
        Pulmo,
        Cardio,
        Psy,
        Gastro,
        Infirmary
    }
}
