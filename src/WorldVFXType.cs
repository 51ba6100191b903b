/// <summary>
/// Particle effects in the order ResourcesManager loads them, then the world text effects.
/// </summary>
public enum WorldVFXType
{
    PatientHeal,
    SmokePoof,
    StarPoof,
    StarBurstGreen,
    StarBlueBlast,
    DeathSmokePoof,
    PatientBoosterPositive,
    PatientBoosterNegative,
    WorldSpriteUp,
    FireworksLarge,
    WorldMoneyStringUp,
    WorldHappinessUp,
    WorldEnergyLossUp,
    WorldHealthUp,
    WorldExpStringUp,
    WorldReputationUp
}
