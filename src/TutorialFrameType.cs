/// <summary>
/// Tutorial frame ids for TutorialManager.GoToFrame, which takes an int, so these are int constants
/// rather than enum values.
/// </summary>
public static class TutorialFrameType
{
    /// <summary>
    /// The manual cure lesson's frame for a patient whose cough treatment is running, the frame
    /// InitManualCureTutorial resumes on in that state.
    /// </summary>
    public const int TreatPatientManualCure = 12;
}
