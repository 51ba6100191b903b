/// <summary>
/// Saved as a number; PatientContainer treats anything above None as a blocker, so None is the lowest.
/// </summary>
public enum BlockerType
{
    None = 0,
    SpecificRoom,
    SpecialIllness,
    RandomItemDialog,
    TutorialDialog
}
