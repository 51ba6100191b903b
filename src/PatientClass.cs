/// <summary>
/// Patient category; non-None classes get difficulty 4 to 6, and VIPs skip the patient limit.
/// </summary>
public enum PatientClass
{
    None,
    Special,
    Vip
}
