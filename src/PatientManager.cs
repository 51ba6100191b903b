/// <summary>
/// Shared patient helpers.
/// </summary>
public static class PatientManager
{
    /// <summary>
    /// A stable seed from a patient's name (the same on every platform and run), so the patient's
    /// dialog is always the same.
    /// </summary>
    public static int GetDialogSeedFromPatient(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return 0;
        }
        int seed = 17;
        for (int i = 0; i < name.Length; i++)
        {
            seed = unchecked(seed * 31 + name[i]);
        }
        return seed & int.MaxValue;
    }
}
