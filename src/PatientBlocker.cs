/// <summary>
/// Base for whatever holds a patient blocked: a reason, a type, an unblock check and the unblock
/// itself, with the rich reason defaulting to the plain one.
/// </summary>
public abstract class PatientBlocker
{
	public abstract string GetReason(Patient patient);
	public abstract bool CanUnblock(Patient patient);
	public abstract bool Unblock(Patient patient);
	
	public abstract BlockerType GetBlockerType();
	
	public virtual string GetRichReason(Patient patient)
	{
		return GetReason(patient);
	}
}
