/// <summary>
/// No sentinel: PatientContainer saves one value per need by index and loads index i as need i,
/// so the values run from 0 without gaps.
/// </summary>
public enum PatientNeedType
{
    Drinks,
    Toilet
}
