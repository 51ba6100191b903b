/// <summary>
/// Special makes Patient.IsIllnessSpecial true, which sends the patient to manual diagnosis.
/// </summary>
public enum IllnessClass
{
    Regular,
    Special
}
