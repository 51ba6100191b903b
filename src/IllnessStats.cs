/*
 * Tracks admission, cure and death counts for one illness and derives a cure rate that counts only
 * patients who are no longer present and uncured.
 */
using UnityEngine;
using System.Collections.Generic;

public class IllnessStats 
{
    public IllnessType  IllnessType;
    int patientsAdmitted = 0;
    int patientsCured = 0;
    int patientsDied = 0;
	public IllnessStats(IllnessType illnessType)
	{
		IllnessType = illnessType;
	}

	public int PatientsAdmitted
	{
		get { return patientsAdmitted; }
		set { patientsAdmitted = value;}
	}

	public int PatientsCured
	{
		get { return patientsCured; }
		// Cured and died counts are clamped to 0..PatientsAdmitted when set, so 12 cured with 10
		// admitted stores 10; PatientsAdmitted must therefore be set first when restoring values.
		set { patientsCured = Mathf.Clamp(value, 0, patientsAdmitted); }
	}

	public int PatientsDied
	{
		get { return patientsDied; }
		set { patientsDied = Mathf.Clamp(value, 0, patientsAdmitted); }
	}

    public int GetTotalAdmittedNotPresent()
    {
        int admittedCurrPresent = 0;
        List<Patient> patients = PersonManager.GetPatientsWithIllness(IllnessType);
        if (patients != null)
        {
            for (int i = 0; i < patients.Count; ++i)
            {
                var patient = patients[i];
                if (!patient.IsCured())
                {
                    ++admittedCurrPresent;
                }
            }
        }

        return PatientsAdmitted - admittedCurrPresent;
    }

    public float GetSuccessRate()
    {
        if (patientsAdmitted == 0)
        {
            return 0f;
        }

        int admittedNotPresent = GetTotalAdmittedNotPresent();
        if (admittedNotPresent <= 0)
        {
            return 0f;
        }

        // For example, 10 admitted, 2 uncured patients present and 6 cured give 6 / 8 = 0.75.
        return (float)patientsCured / admittedNotPresent;       
    }

    public bool ShouldBeSaved()
    {
        return patientsAdmitted > 0;
    }
}
