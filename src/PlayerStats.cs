/*
 * Counts cured patients in total and for special and VIP patients, reporting total and VIP cures
 * as achievement progress.
 */
using Newtonsoft.Json;

public class PlayerStats
{
	public int TotalPatientsCured;
	public int SpecialPatientsCured;
	public int VipPatientsCured;

	public PlayerStats()
	{
	}

	public void Init()
	{
		SpecialPatientsCured = 0;
		TotalPatientsCured = 0;
		VipPatientsCured = 0;
	}

	/// <summary>
	/// A null patient changes nothing. A special cure raises its own counter but reports no
	/// achievement progress.
	/// </summary>
	public void PatientCured(Patient patient)
	{
		if (patient == null)
		{
			return;
		}

		TotalPatientsCured++;
		AchievementsManager.Instance.AddProgress(AchievementType.CurePatients);

		if (patient.IsIllnessSpecial)
		{
			SpecialPatientsCured++;
		}

		if (patient.PatientClass == PatientClass.Vip)
		{
			VipPatientsCured++;
			AchievementsManager.Instance.AddProgress(AchievementType.CureVipPatients);
		}
	}
}
