/*
 * Static helpers for player actions on people. InstantTreatPerson charges premium currency to
 * finish a person's treatment at once. It prices the remaining time of a started treatment or the
 * room's full treatment time, pays, plays effects, takes the person out of the room queue,
 * completes the treatment and sends analytics. SendPatientHome makes a patient leave angrily and
 * returns the game to idle.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatientUIHelpers
{
    public static bool InstantTreatPerson(Person person)
    {
        if (person == null || person.CurrentTargetRoom == null)
        {
            return false;
        }
        if (person.CurrentTargetRoom.CanTreatmentBeInstant() == false)
        {
            return false;
        }
        float treatmentTimeToSkip = person.CurrentTargetRoom.GetTotalTreatmentTime();
        if (person.CurrentRoomSlot != null)
        {
            // Example: with a total treatment time of 60 and 20 left in the slot, only 20 is
            // priced.
            treatmentTimeToSkip = person.CurrentRoomSlot.GetRemainingTime(); // shorter time if already started treatment
        }
        int premiumAmountToSpend = GetDiamondCostPersonTime(person, treatmentTimeToSkip);
        // A negative cost stops the action. Any person that is neither a Patient nor a Doctor is
        // priced at 0 and goes on to Pay with zero.
        if (premiumAmountToSpend < 0)
        {
            return false;
        }

        bool success = PlayerProfile.CurrentPlayer.Pay(premiumAmountToSpend, Currency.Premium);
        if (success)
        {
            VFXManager.Instance.CreateWorldParticles(person.Position + new Vector3(0, 1.0f, 0), WorldVFXType.StarBlueBlast);
            AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.CoinJingleMusic);
            // The person is removed from the room's queue first. A started treatment is then
            // finished in its slot; otherwise the room treats the person directly with the skipped
            // time.
            person.CurrentTargetRoom.DequeuePerson(person);
            if (person.CurrentRoomSlot != null)
            {
                person.CurrentRoomSlot.FinishTreatment();
            }
            else
            {
                person.CurrentTargetRoom.TreatPersonAtRoom(person, treatmentTimeToSkip);
            }
            SendPatientTreatmentAnalytics(person, premiumAmountToSpend);

            // The amount is passed as negative to report premium money that was spent.
            UIController.Instance.PlayerReceivedPremiumMoney(-premiumAmountToSpend);
            return true;
        }
        return false;
    }

    private static int GetDiamondCostPersonTime(Person person, float remainingTime)
    {
        int diamondsNeeded = 0;
        Patient patient = person as Patient;
        if (patient != null)
        {
            diamondsNeeded = PersonManager.GetInstantTreatmentCost(remainingTime);
        }
        Doctor doctor = person as Doctor;
        if (doctor != null)
        {
            diamondsNeeded = StaffManager.GetInstantTreatmentCost(remainingTime, person as Staff);
        }
        return diamondsNeeded;
    }
    private static void SendPatientTreatmentAnalytics(Person person, int cost)
    {
        // Free treatments send no analytics. Paid patient treatments are logged as special or
        // normal, and the balance-change event below is sent for every paid treatment, doctors
        // included.
        if (cost > 0)
        {
            Patient patient = person as Patient;
            if (patient != null && patient.IsIllnessSpecial)
            {
                AnalyticsManager.SendOnlineAnalytics("D_InstantSpecialPatientTreatment", AnalyticsManager.DiamondCostDictionary(cost));
            }
            if (patient != null && patient.IsIllnessSpecial == false)
            {
                AnalyticsManager.SendOnlineAnalytics("D_InstantPatientTreatment", AnalyticsManager.DiamondCostDictionary(cost));
            }
            Dictionary<string, Dictionary<string, string>> dict = AlleTro.Analytics.EventDefinitions.CreatePurchaseParams(
                "Patient", "PatientInstantTreatment", string.Empty,
                AlleTro.Analytics.EventDefinitions.GetDiamondParams(cost)
            );
            AnalyticsManager.SendAlleTroBalanceChangeEvent(dict);
        }
        Doctor doctor = person as Doctor;
        if (doctor != null && cost > 0)
        {
            // Doctors are also logged under the staff-rest event.
            AnalyticsManager.SendOnlineAnalytics("D_InstantStaffRest", AnalyticsManager.DiamondCostDictionary(cost));
        }
    }
    public static void SendPatientHome(Patient patient)
    {
        if (patient == null)
        {
            return;
        }
        patient.LeaveHospital();
        patient.CurrentBlocker = null;
        patient.IsAngrilyLeaving = true;
        GameController.Instance.RevertToIdle();
    }
}
