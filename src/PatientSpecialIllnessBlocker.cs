/// <summary>
/// Blocks a patient whose illness must be cured manually: CanUnblock is always false, Unblock
/// always succeeds, and the reason is fixed English text.
/// </summary>
public class PatientSpecialIllnessBlocker : PatientBlocker
{
	public PatientSpecialIllnessBlocker()
	{
	}
	
	public override bool CanUnblock(Patient patient)
	{
		return false;
	}
	
	public override string GetReason(Patient patient)
	{
		return "This patient must be cured manually";
	}
	
	public override bool Unblock(Patient patient)
	{
		return true;
	}

	public override BlockerType GetBlockerType()
	{
		return BlockerType.SpecialIllness;
	}
}
