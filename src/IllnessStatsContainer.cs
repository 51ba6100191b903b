/*
 * Saves the admitted, cured and died counts for one illness and copies them back onto a live
 * IllnessStats object.
 */
using Newtonsoft.Json;

public class IllnessStatsContainer : DataContainer
{
	[JsonProperty ("admitted")]
	private int patientsAdmitted;
	[JsonProperty ("cured")]
	private int patientsCured;
	[JsonProperty ("died")]
	private int patientsDied;
	[JsonProperty ("illness")]
	private IllnessType illnessType;

	public IllnessStatsContainer (IllnessStats stats)
	{
		// With a null source, all counts stay at zero and the illness keeps its default.
		if (stats == null) {
			return;
		}

		patientsAdmitted = stats.PatientsAdmitted;
		patientsCured = stats.PatientsCured;
		patientsDied = stats.PatientsDied;
		illnessType = stats.IllnessType;
	}

	public void InitStats(IllnessStats stats)
	{
		if (stats == null) {
			return;
		}
		// Counts are restored only onto stats for the same illness; a mismatch is logged and
		// leaves the target unchanged.
		if (stats.IllnessType != this.illnessType) {
			UnityEngine.Debug.Log ("Attempted to init illness stats of " + stats.IllnessType + " from " + illnessType);
			return;
		}
		stats.PatientsAdmitted = patientsAdmitted;
		stats.PatientsCured = patientsCured;
		stats.PatientsDied = patientsDied;
	}

	public IllnessType GetIllness()
	{
		return illnessType;
	}
}
