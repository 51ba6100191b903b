/// <summary>
/// Saved with each quest goal; in the order QuestGoalContainer handles them.
/// </summary>
public enum QuestGoalType
{
    PlaceRoom,
    PlaceProp,
    CurePatient,
    Reputation,
    ReplaceDoctor,
    UpgradeRoom,
    PurchaseBlock,
    EquipItem,
    IncreaseCureRate,
    SendItemPackage
}
