/// <summary>
/// Kinds of person; each name, upper-cased, forms a localization key.
/// </summary>
public enum PersonType
{
    None,
    Doctor,
    Nurse,
    Handyman,
    Patient
}
