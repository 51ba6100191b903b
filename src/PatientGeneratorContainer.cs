/*
 * Saves the patient generator's random seed and the Unix time of the next dialog patient.
 */
using Newtonsoft.Json;

public class PatientGeneratorContainer : DataContainer
{
	[JsonProperty ("seed")]
	public int GeneratorSeed;
	[JsonProperty ("next_dialog_patient_time")]
	public long NextDialogPatientTime;

	[JsonConstructor]
	public PatientGeneratorContainer ()
	{
		// Deserialization runs this constructor first, so data without the time field leaves it at
		// the current time.
		NextDialogPatientTime = TimeManager.DateTimeToUnixTimeStamp (TimeManager.Now);
	}

	public PatientGeneratorContainer (PatientGenerator generator)
	{
		if (generator == null) {
			return;
		}
		GeneratorSeed = generator.RandomSeed;
		// Without a dialog timer, the time stays 0.
		if (generator.NextDialogTime != null) {
			NextDialogPatientTime = TimeManager.DateTimeToUnixTimeStamp (generator.NextDialogTime.EndTime);
		}
	}
}
