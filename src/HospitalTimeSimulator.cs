using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the hospital through the time the player was away, in steps of at least SimulationStep
/// seconds (longer absences take longer steps, at most MaxSimulationSteps of them), and counts what
/// happened for the welcome dialog.
/// </summary>
public static class HospitalTimeSimulator
{
    public const float SimulationStep = 1f;
    public const int MaxSimulationSteps = 3600;

    private static float secondsToSimulate;
    private static float remainingSeconds;

    public static int PatientsAdmitted { get; private set; }
    public static int PatientsCured { get; private set; }
    public static int PatientsCureFailed { get; private set; }
    public static long ReputationGained { get; private set; }
    public static long ReputationLost { get; private set; }

    public static void SetSecondsToSimulate(float seconds)
    {
        secondsToSimulate = Mathf.Max(0f, seconds);
    }

    /// <summary>
    /// While simulating, the seconds still left; otherwise the whole span that was set.
    /// </summary>
    public static float GetSecondsToSimulate()
    {
        return GameStateManager.IsSimulatingTime ? remainingSeconds : secondsToSimulate;
    }

    public static void SimulateHospital()
    {
        if (GameStateManager.IsSimulatingTime)
        {
            return;
        }
        PatientsAdmitted = 0;
        PatientsCured = 0;
        PatientsCureFailed = 0;
        ReputationGained = 0;
        ReputationLost = 0;
        if (secondsToSimulate <= 0f)
        {
            return;
        }

        int admittedBefore, curedBefore, finishedBefore;
        CountPatientStats(out admittedBefore, out curedBefore, out finishedBefore);
        int reputation = PlayerProfile.CurrentPlayer.Reputation;
        float step = Mathf.Max(SimulationStep, secondsToSimulate / MaxSimulationSteps);

        GameStateManager.IsSimulatingTime = true;
        remainingSeconds = secondsToSimulate;
        // The clock goes back to when the player left and runs with the steps, so the hospital's
        // timers (treatments, rests, building) run out in the simulated time.
        System.DateTime serverNow = TimeManager.ServerUTC;
        TimeManager.ServerUTC = serverNow.AddSeconds(-secondsToSimulate);
        try
        {
            while (remainingSeconds > 0f)
            {
                float deltaTime = Mathf.Min(step, remainingSeconds);
                remainingSeconds -= deltaTime;
                TimeManager.ServerUTC = TimeManager.ServerUTC.AddSeconds(deltaTime);
                SimulateStep(deltaTime);

                int newReputation = PlayerProfile.CurrentPlayer.Reputation;
                if (newReputation > reputation)
                {
                    ReputationGained += newReputation - reputation;
                }
                else
                {
                    ReputationLost += reputation - newReputation;
                }
                reputation = newReputation;
            }
        }
        finally
        {
            TimeManager.ServerUTC = serverNow;
            remainingSeconds = 0f;
            GameStateManager.IsSimulatingTime = false;
        }

        int admittedAfter, curedAfter, finishedAfter;
        CountPatientStats(out admittedAfter, out curedAfter, out finishedAfter);
        PatientsAdmitted = Mathf.Max(0, admittedAfter - admittedBefore);
        PatientsCured = Mathf.Max(0, curedAfter - curedBefore);
        PatientsCureFailed = Mathf.Max(0, (finishedAfter - finishedBefore) - PatientsCured);
    }

    /// <summary>
    /// One game-loop tick without the server, save and analytics work: the hospital's items and
    /// people, then the managers GameLoopController steps.
    /// </summary>
    private static void SimulateStep(float deltaTime)
    {
        Hospital.StepHospital(deltaTime);
        PatientGenerator.Instance.UpdateStep(deltaTime);
        SpecialPatientGenerator.GetGenerator(PatientClass.Special).UpdateStep();
        SpecialPatientGenerator.GetGenerator(PatientClass.Vip).UpdateStep();
        CityPatientGroupManager.Instance.UpdateStep();
        StaffHiringManager.UpdateStep(deltaTime);
        PatientBlockerManager.Instance.UpdateStep(deltaTime);
        PatientCommentManager.Instance.UpdateStep(deltaTime);
        WarehouseDailyStore.Instance.UpdateStep();
        BlueprintStore.Instance.UpdateStep();
        ResearchCraftManager.Instance.UpdateStep();
        HospitalGlobalEffects.Instance.UpdateStep();
        QuestManager.UpdateStep();
        HospitalAlertManager.Instance.UpdateStep(deltaTime);
        CityEventManager.UpdateStep(deltaTime);
    }

    /// <summary>
    /// Totals over every illness: admitted, cured, and admitted patients no longer being treated
    /// (cured, died or gone home).
    /// </summary>
    private static void CountPatientStats(out int admitted, out int cured, out int finished)
    {
        admitted = 0;
        cured = 0;
        finished = 0;
        Dictionary<IllnessType, IllnessStats> allStats = PlayerStatsManager.GetAllStats();
        if (allStats == null)
        {
            return;
        }
        foreach (IllnessStats stats in allStats.Values)
        {
            if (stats.PatientsAdmitted == 0)
            {
                continue;
            }
            admitted += stats.PatientsAdmitted;
            cured += stats.PatientsCured;
            finished += stats.GetTotalAdmittedNotPresent();
        }
    }
}
