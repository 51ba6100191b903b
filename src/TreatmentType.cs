/// <summary>
/// None is 0: the tutorial tests a running treatment against 0.
/// </summary>
public enum TreatmentType
{
    None = 0,
    Cough
}
