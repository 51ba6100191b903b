/*
 * Keeps static game-wide statistics: one PlayerStats record plus per-illness counters of patients
 * admitted, cured and died, updated by the Patient* event methods. Init builds a counter object
 * for every IllnessType value and must run before PatientCured, which uses the PlayerStats record
 * without creating it. GetOverallCureRate pools counters for discovered illnesses only, and the
 * two Calculate methods turn that rate into happiness-loss and health-loss intervals.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStatsManager
{
    private static PlayerStats currentPlayerStats;

    private static Dictionary<IllnessType, IllnessStats> illnessStats;

    public static bool Initialized { get; private set; }

    public static void Init()
    {
        currentPlayerStats = new PlayerStats();

        illnessStats = new Dictionary<IllnessType, IllnessStats>(new IllnessTypeComparer());
        foreach (IllnessType illnessType in EnumUtil.GetValues<IllnessType>())
        {
            IllnessStats stats = new IllnessStats(illnessType);
            illnessStats[illnessType] = stats;
        }

        Initialized = true;
    }

    public static void Clear()
    {
        // Rebuilds empty counters and a fresh PlayerStats, then clears the flag, so data is reset
        // while Initialized reads false until Init runs again.
        Init();
        Initialized = false;
    }

    public static PlayerStats GetCurrentPlayerStats()
    {
        // Created on demand so callers get a record even before Init.
        if (currentPlayerStats == null)
        {
            currentPlayerStats = new PlayerStats();
        }

        return currentPlayerStats;
    }

    public static void PatientCured(Patient patient, bool success)
    {
        if (patient != null) {
            // A failed cure still reaches here but changes no counter; only success counts.
            if (success) {
                currentPlayerStats.PatientCured(patient);
            }

            if (patient.Illness != null) {
                var stats = GetIllnessStats(patient.Illness.IllnessType);
                if (stats != null) {
                    if (success) {
                        stats.PatientsCured += 1;
                    }
                }
            }
        }
    }

    public static void PatientDied(Patient patient)
    {
        if (patient == null || patient.Illness == null) {
            return;
        }

        var stats = GetIllnessStats(patient.Illness.IllnessType);
        if (stats != null)
        {
            stats.PatientsDied += 1;
        }
    }

    public static void PatientAdmitted(Patient patient)
    {
        if (patient == null || patient.Illness == null) {
            return;
        }

        var stats = GetIllnessStats(patient.Illness.IllnessType);
        if (stats != null)
        {
            stats.PatientsAdmitted += 1;
        }
    }

    public static IllnessStats GetIllnessStats(IllnessType illnessType) {
        if (illnessStats != null && illnessStats.ContainsKey(illnessType))
        {
            return illnessStats[illnessType];
        }
        else
        {
            // An unknown type or missing dictionary logs an error and yields null, which every
            // caller here checks and skips.
            Debug.LogError("No illness stats kept for " + illnessType);
            return null;
        }
    }

    public static Dictionary<IllnessType, IllnessStats> GetAllStats() {
        return illnessStats;
    }

    public static float GetOverallCureRate()
    {
        int totalCured = 0;
        int totalPatients = 0;

        if (illnessStats != null) {
            // Illnesses not yet discovered are left out of both the numerator and the denominator.
            foreach (IllnessType illnessType in illnessStats.Keys) {
                var stats = GetIllnessStats(illnessType);
                if (stats != null) {
                    var discovered = IllnessManager.IsIllnessDiscovered(illnessType);
                    if (discovered) {
                        totalCured += stats.PatientsCured;
                        totalPatients += stats.GetTotalAdmittedNotPresent();
                    }
                }
            }
        }

        if (totalPatients > 0) {
            float cureRate = (float)totalCured / (float)totalPatients;
            return cureRate;
        }

        // With no counted patients the rate is treated as perfect, which picks the fastest
        // happiness loss and the unchanged health interval.
        return 1f;
    }

    public static float CalculatePatientHappinessLossInterval(PatientSubClass subclass) {
        var baseInterval = GalvoviaSettings.HappinessLossBaseInterval;
        // The subclass multiplier is applied before the cure-rate divisor: OldFemale with base 10
        // gives 15, and a rate of 0.7 then returns 15 / 8 = 1.875.
        switch (subclass) {
            case PatientSubClass.OldMale:
                baseInterval *= 1.3f;
                break;
            case PatientSubClass.OldFemale:
                baseInterval *= 1.5f;
                break;
        }

        float cureRate = GetOverallCureRate();

        // A higher cure rate shortens the interval, so happiness drops more often as the player
        // succeeds.
        if (cureRate < 0.5) {
            return baseInterval;
        } else if (cureRate < 0.65) {
            return baseInterval / 3f;
        } else if (cureRate < 0.75) {
            return baseInterval / 8f;
        } else if (cureRate < 0.85) {
            return baseInterval / 12f;
        } else {
            return baseInterval / 16f;
        }
    }

    public static float CalculatePatientHealthLossInterval(float interval) {
        float cureRate = GetOverallCureRate();
        // Here a lower rate lengthens the interval instead: 0.3 gives interval × 1.8, and from
        // 0.75 up it stays unchanged.
        if (cureRate < 0.4) {
            return interval * 1.8f;
        } else if (cureRate < 0.55) {
            return interval * 1.4f;
        } else if (cureRate < 0.65) {
            return interval * 1.2f;
        } else if (cureRate < 0.75) {
            return interval * 1.05f;
        } else {
            return interval;
        }
    }
}
