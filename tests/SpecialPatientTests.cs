/*
 * Brings special and VIP patients from the city map's offers into a staffed hospital and through
 * to their cure, replacing every wait with a diamond button the player could press. The helpers
 * chain: ShowMapPin and Fetch request a patient and bring the vehicle back at once.
 * SelectFromPatientList then makes that patient the current person, which OpenManualCure,
 * TreatInstantly and GiveRequestedCures all rely on before pressing panel buttons. ExaminationsFor
 * and Decide work the manual cure panel. RunUntil advances game time with a limit, so a patient
 * that gets stuck fails an assert instead of looping forever.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Special and VIP patients: the city map offers them, an ambulance or the helicopter
/// brings them in, a special patient is examined and diagnosed by hand (the manual cure) and a VIP
/// is treated room by room and rewarded by its score.
/// </summary>
public class SpecialPatientTests : GameTest
{
    /// <summary>
    /// These are the experience amounts handed to the player: the ambulance tests use the first,
    /// and the helicopter test the second.
    /// </summary>
    const int AmbulanceLevelExp = 60000, HelicopterLevelExp = 1100000;

    /// <summary>The city map's pins while it shows: 0-3 the ambulance's offers, 4 the helicopter's.</summary>
    static MapSpecialPatientItem ShowMapPin(int pin)
    {
        var city = UIController.Instance.CityUIController;
        // The guard avoids pressing the city button while the map already shows, since the same
        // button is pressed again to leave the map.
        if (!city.IsShowingCityMap) city.ShowCityButtonClicked();
        Frames(1);
        return city.SpecialPatientItems[pin];
    }

    /// <summary>
    /// Sends the vehicle for the pin's patient and, in the garage, brings it back at once with
    /// diamonds: the patient is in the hospital.
    /// </summary>
    static Patient Fetch(MapSpecialPatientItem pin, AmbulancePanelController garage)
    {
        // The name is read before the request because the request changes which offers the pins
        // hold. Single fails if two patients in the hospital share the name.
        string name = pin.Patient.Name;
        pin.OnRequestClick();
        UIController.Instance.CityUIController.ShowCityButtonClicked();
        ReturnAtOnce(garage);
        return PersonManager.PatientsInHospital.Single(p => p.Name == name);
    }

    /// <summary>In the garage, the first vehicle out comes back at once with diamonds.</summary>
    static void ReturnAtOnce(AmbulancePanelController garage)
    {
        garage.ToggleVisibility(true);
        Frames(1);
        // Only the first slot is used, which holds the vehicle just sent when no other is out.
        garage.AmbulanceSlotsParent.GetComponentsInChildren<AmbulanceSlotUIItem>()[0].InstantButtonClicked();
        Frames(1);
    }

    static Patient FetchSpecialPatient(System.Func<SpecialIllness, bool> wanted = null)
    {
        // Pins are tried in order from 0 up to the offer count, and the first with a patient whose
        // illness passes the filter wins. First throws when none does, and the filter casts each
        // illness to SpecialIllness.
        var pin = Enumerable.Range(0, GalvoviaSettings.MaxSpecialPatientsOffered).Select(ShowMapPin)
            .First(p => p.Patient != null && (wanted == null || wanted((SpecialIllness)IllnessManager.GetIllnessByType(p.Patient.IllnessType))));
        Patient patient = Fetch(pin, UIController.Instance.AmbulanceUIController);
        Assert.True(patient.IsIllnessSpecial);
        return patient;
    }

    /// <summary>Picks the patient from the advisor's patient list, as the player taps its row.</summary>
    static void SelectFromPatientList(Patient patient)
    {
        UIController.Instance.AdvisorUIController.ShowPatientAlerts();
        Frames(1);
        // The rows list the special patients, then the VIPs.
        int row = PersonManager.SpecialPatientsInHospital.Concat(PersonManager.VipPatientsInHospital).ToList().IndexOf(patient);
        ((SpecialPatientListItem)UIController.Instance.AdvisorUIController.SpecialPatientListItems[row]).ListItemClicked();
        Frames(1);
        Assert.Same(patient, GameController.Instance.CurrentPerson);
    }

    static ManualCureUIController OpenManualCure(Patient patient)
    {
        SelectFromPatientList(patient);
        UIController.Instance.PatientInfoController.SpecialPatientPanel.OnDiagnoseButtonClick();
        Frames(1);
        return UIController.Instance.ManualCureUIController;
    }

    /// <summary>The patient's queued treatment is done at once with diamonds (the info panel's button).</summary>
    static void TreatInstantly(Patient patient)
    {
        SelectFromPatientList(patient);
        // The instant treatment button acts on a queued treatment, so the examination or cure must
        // already have sent the patient to a room.
        Assert.Equal(Patient.PatientState.Queued, patient.CurrentPatientState);
        UIController.Instance.PatientInfoController.SpecialPatientPanel.OnInstantTreatmentButtonClick();
        Frames(1);
    }

    static bool IsExaminedAtGp(SpecialSymptomType symptom)
    {
        // A symptom counts as examined at the GP when the room of its examining treatment is the
        // GP room.
        return TreatmentManager.GetTreatmentRoomType(TreatmentManager.GetTreatmentForSymptom(symptom)) == RoomType.GP;
    }

    /// <summary>Taps the body's node of a symptom slot: the diagnosis panel offers its examinations.</summary>
    static ManualCureTreatmentButton[] ExaminationsFor(ManualCureUIController cure, int slot)
    {
        cure.BodyPanel.BodyNodes.Single(node => node.SymptomIndex == slot).OnClick();
        // Cards with TreatmentType.None are filtered out, so only real examinations are returned.
        return cure.DiagnosisPanel.TreatmentCards.Where(card => card.TreatmentType != TreatmentType.None).ToArray();
    }

    static void Decide(ManualCureUIController cure, IllnessType illness)
    {
        cure.DecisionButtonClicked();
        // First throws if the decision list does not offer the illness.
        Object.FindObjectsOfType<ManualCureDecisionButton>().First(b => b.IllnessType == illness).OnButtonClick();
    }

    /// <summary>Game time goes on, in frames of a quarter second, until done (at most the seconds given).</summary>
    static void RunUntil(System.Func<bool> done, float maxSeconds)
    {
        // Each pass runs 4 frames of 0.25 s, one game second. With maxSeconds 60, that is at most
        // 240 frames before the final assert.
        for (float t = 0f; t < maxSeconds && !done(); t += 1f) Frames(4, 0.25f);
        Assert.True(done());
    }

    /// <summary>
    /// Each time the patient is called into a room, the room's queue screen has the treatment done
    /// at once with diamonds, until the rooms are done and a dialog holds the patient.
    /// </summary>
    static void TreatEachRoomInstantly(Patient patient)
    {
        // Only these three rooms have known cells, so a VIP sent to any other room would make the
        // lookup below throw.
        var cells = new System.Collections.Generic.Dictionary<RoomType, (int x, int y)>
        {
            { RoomType.Reception, (ReceptionX, ReceptionY) }, { RoomType.GP, (GpX, GpY) }, { RoomType.Pharmacy, (PharmacyX, PharmacyY) },
        };
        while (!(patient.CurrentBlocker is PatientDialogBlocker))
        {
            // The wait ends either when the patient is in a room or when a dialog holds it. The
            // dialog case ends the whole loop.
            RunUntil(() => patient.CurrentPatientState == Patient.PatientState.RoomInteracting || patient.CurrentBlocker is PatientDialogBlocker, 60f);
            if (patient.CurrentBlocker is PatientDialogBlocker) break;
            RoomType room = patient.CurrentTargetRoom.RoomType;
            // Tapping the room's cell opens its queue screen, whose instant button then finishes
            // the patient's treatment there.
            InputManager.Instance.TapCell(cells[room].x, cells[room].y);
            Frames(1);
            UIController.Instance.RoomUIController.QueueController.InstantTreatmentButtonClicked();
            GameController.Instance.RevertToIdle();
            Assert.Contains(room, patient.VisitedRooms);
        }
    }

    /// <summary>A patient held by a request dialog gets what it asks for, bought with diamonds.</summary>
    static void GiveRequestedCures(Patient patient, PatientDialogPanel panel)
    {
        SelectFromPatientList(patient);
        // Option 1 is the one paid in diamonds. The advisor dialog that follows must be confirmed
        // before the purchase happens.
        panel.optionButtons[1].OnClick();
        Live<GenericAdvisorDialog>().OnConfirmClick();
        Frames(1);
    }

    [Fact]
    public void SpecialPatientFetchedByAmbulanceIsExaminedDiagnosedAndCured()
    {
        OpenStaffedHospital(AmbulanceLevelExp);
        // The flu, treated in no room, would not go on to the pharmacy.
        Patient patient = FetchSpecialPatient(illness => illness.SpecialSymptoms.Any(IsExaminedAtGp) && illness.TreatmentRoom == RoomType.Pharmacy);
        var illness = (SpecialIllness)patient.Illness;
        // On arrival, the patient waits blocked and shows only its initial symptom until an
        // examination reveals more.
        Assert.Equal(Patient.PatientState.Blocked, patient.CurrentPatientState);
        Assert.Equal(new[] { illness.GetInitialSymptom() }, patient.SpecialSymptoms);

        var cure = OpenManualCure(patient);
        int slot = illness.SpecialSymptoms.FindIndex(IsExaminedAtGp);
        SpecialSymptomType symptom = illness.SpecialSymptoms[slot];
        // Choosing the card that examines the GP symptom sends the patient to the GP.
        ExaminationsFor(cure, slot).Single(card => card.TreatmentType == TreatmentManager.GetTreatmentForSymptom(symptom)).OnButtonClick();
        Assert.Equal(RoomType.GP, patient.CurrentTargetRoom.RoomType);
        TreatInstantly(patient);
        Assert.Contains(symptom, patient.SpecialSymptoms);

        cure = OpenManualCure(patient);
        Assert.True(cure.DiagnosisResultsPanel.gameObject.activeSelf);
        // Experience is read before the decision. The check at the end uses >= because other
        // rewards may also add experience along the way.
        long exp = PlayerProfile.CurrentPlayer.Experience;
        Decide(cure, illness.IllnessType);
        var finish = Live<ManualCureFinishPanel>();
        Assert.True(finish.gameObject.activeSelf);
        finish.OnButtonClick();
        Assert.Equal(RoomType.Pharmacy, patient.CurrentTargetRoom.RoomType);
        TreatInstantly(patient);

        // A request dialog may or may not hold the patient after the pharmacy, so it is answered
        // only when present.
        if (patient.CurrentBlocker is PatientDialogBlocker) GiveRequestedCures(patient, UIController.Instance.PatientDialogPanel);
        RunUntil(() => !PersonManager.PatientsInHospital.Contains(patient), 60f);
        Assert.True(patient.IsCuredSuccessfully);
        Assert.True(PlayerProfile.CurrentPlayer.Experience >= exp + GalvoviaSettings.BaseSpecialPatientExpReward);
    }

    [Fact]
    public void VipFetchedByHelicopterIsTreatedAndRewardedByItsScore()
    {
        OpenStaffedHospital(HelicopterLevelExp);
        Patient vip = Fetch(ShowMapPin(4), UIController.Instance.HelicopterUIController);
        Assert.Equal(PatientClass.Vip, vip.PatientClass);
        Assert.Contains(vip, PersonManager.VipPatientsInHospital);

        TreatEachRoomInstantly(vip);
        Assert.Equal(vip.Illness.RoomsToVisit.Count + 1, vip.VisitedRooms.Count);
        Assert.True(vip.VipData.CellsCrossed > 0);
        // The earned rewards and experience are read before the dialog is answered, so the assert
        // compares against the values before payout.
        RewardItem earned = vip.VipData.GetReceivedRewards();
        long exp = PlayerProfile.CurrentPlayer.Experience;

        GiveRequestedCures(vip, UIController.Instance.VipPatientDialogPanel);
        Assert.Equal(Patient.PatientState.Leaving, vip.CurrentPatientState);
        Assert.True(vip.IsCuredSuccessfully);
        Assert.True(PlayerProfile.CurrentPlayer.Experience >= exp + earned.ExpReward);
        Assert.True(UIController.Instance.VipPatientDialogPanel.DialogResultPanel.SuccessResultPanel.isVisible);
    }

    [Fact]
    public void AWrongDiagnosisFailsAndLeavesThePatientUncured()
    {
        OpenStaffedHospital(AmbulanceLevelExp);
        Patient patient = FetchSpecialPatient();
        var cure = OpenManualCure(patient);
        cure.DecisionButtonClicked();
        var wrong = Object.FindObjectsOfType<ManualCureDecisionButton>().First(b => b.IllnessType != patient.Illness.IllnessType && b.IllnessType != IllnessType.CommonCold);
        wrong.OnButtonClick();

        var finish = Live<ManualCureFinishPanel>();
        string failure = LocalizationManager.GetText("MANUALCURE_DECIDED_OHNO_TEXT");
        // Only the template text before its first '{' placeholder is compared, since the rest is
        // filled in per patient. For a template "A {0} B", only "A " must start the info text. A
        // template without '{' makes Substring throw.
        Assert.StartsWith(failure.Substring(0, failure.IndexOf('{')), finish.InfoText.text);
        Assert.False(patient.IsCuredSuccessfully);
        Assert.Contains(ThoughtType.WrongSpecialIllness, patient.PatientThoughts);
        finish.OnButtonClick();
        // Closing the finish panel clears the current person.
        Assert.Null(GameController.Instance.CurrentPerson);
    }

    [Fact]
    public void ARightDiagnosisOfAnIllnessThatNeedsNoRoomEndsTheVisit()
    {
        OpenStaffedHospital(AmbulanceLevelExp);
        var generator = SpecialPatientGenerator.GetGenerator(PatientClass.Special);
        // The flu patient is added to the generator directly, rather than waiting for one among
        // the random offers. The last index is then requested, because the new patient was added
        // at the end.
        generator.AddSpecialPatient(PatientGenerator.CreatePatientContainer(IllnessType.Special_Virus_Flu, PatientClass.Special));
        generator.SendSpecialRequest(generator.GetSpecialPatientsCount() - 1);
        ReturnAtOnce(UIController.Instance.AmbulanceUIController);
        Patient patient = PersonManager.SpecialPatientsInHospital.Single();
        Assert.Equal(RoomType.None, patient.Illness.TreatmentRoomType);

        Decide(OpenManualCure(patient), IllnessType.Special_Virus_Flu);
        Live<ManualCureFinishPanel>().OnButtonClick();
        // An illness with no treatment room leaves the patient without a target room after a right
        // diagnosis.
        Assert.Null(patient.CurrentTargetRoom);
        if (patient.CurrentBlocker is PatientDialogBlocker) GiveRequestedCures(patient, UIController.Instance.PatientDialogPanel);
        Assert.IsNotType<PatientSpecialIllnessBlocker>(patient.CurrentBlocker);
        RunUntil(() => !PersonManager.PatientsInHospital.Contains(patient), 60f);
        Assert.True(patient.IsCuredSuccessfully);
    }

    [Fact]
    public void AnExaminationThatFindsNothingRulesOutTheIllnessesWithThatSymptom()
    {
        OpenStaffedHospital(AmbulanceLevelExp);
        // A symptom the illness lacks that a GP examination of one of its slots looks for.
        System.Func<SpecialIllness, int, SpecialSymptomType> absent = (illness, slot) => TreatmentManager.GetPossibleTreatments(illness, slot)
            .Select(t => TreatmentManager.GetTreatmentExaminedSymptoms(t)[0]).FirstOrDefault(s => !illness.HasSymptom(s));
        System.Func<SpecialIllness, int> gpSlot = illness => Enumerable.Range(0, illness.SpecialSymptoms.Count)
            .FirstOrDefault(i => IsExaminedAtGp(illness.SpecialSymptoms[i]) && absent(illness, i) != SpecialSymptomType.None, -1);
        Patient patient = FetchSpecialPatient(illness => gpSlot(illness) >= 0);
        var illness = (SpecialIllness)patient.Illness;
        int slot = gpSlot(illness);
        SpecialSymptomType lacking = absent(illness, slot);
        TreatmentType examination = TreatmentManager.GetTreatmentForSymptom(lacking);

        var cure = OpenManualCure(patient);
        ExaminationsFor(cure, slot).Single(card => card.TreatmentType == examination).OnButtonClick();
        TreatInstantly(patient);
        // The examination is recorded, yet the symptom list still holds only the initial symptom:
        // the examination found nothing.
        Assert.Contains(examination, patient.TreatmentsReceived);
        Assert.Equal(new[] { illness.GetInitialSymptom() }, patient.SpecialSymptoms);

        cure = OpenManualCure(patient);
        Assert.True(cure.DiagnosisResultsPanel.gameObject.activeSelf);
        cure.DecisionButtonClicked();
        var choices = Object.FindObjectsOfType<ManualCureDecisionButton>().Select(b => IllnessManager.GetIllnessByType(b.IllnessType)).OfType<SpecialIllness>().ToList();
        Assert.Contains(illness, choices);
        // Every illness still offered lacks the ruled-out symptom and shares the initial one, and
        // the patient's own illness is among them.
        Assert.All(choices, choice => Assert.False(choice.HasSymptom(lacking)));
        Assert.All(choices, choice => Assert.True(choice.HasSymptom(illness.GetInitialSymptom())));
    }

    [Fact]
    public void ARequestWithoutAFreeAmbulanceIsRefusedUntilAnotherAmbulanceIsBought()
    {
        StartGame();
        LocalLogin();
        TutorialManager.Instance.SkipAllTutorials();
        PlayerProfile.CurrentPlayer.ReceiveExp(AmbulanceLevelExp);
        Frames(1);
        var generator = SpecialPatientGenerator.GetGenerator(PatientClass.Special);
        Assert.True(generator.AvailableSlots());
        // A fresh generator starts with the full number of offers and a free slot.
        Assert.Equal(GalvoviaSettings.MaxSpecialPatientsOffered, generator.GetSpecialPatientsCount());
        while (generator.AvailableSlots() && generator.GetSpecialPatientsCount() > 1) ShowMapPin(0).OnRequestClick();

        int offers = generator.GetSpecialPatientsCount();
        MapSpecialPatientItem pin = ShowMapPin(0);
        PatientContainer offered = pin.Patient;
        pin.OnRequestClick();
        // When no ambulance is free, the request is refused: the count stays the same and the same
        // offer stays at index 0.
        Assert.Equal(offers, generator.GetSpecialPatientsCount());
        Assert.Same(offered, generator.GetSpecialPatient(0));

        long diamonds = PlayerProfile.CurrentPlayer.PremiumMoney;
        int price = generator.GetAmbulanceSlotUnlockCost();
        UIController.Instance.AmbulanceUIController.UnlockNewSlotClicked();
        Assert.Equal(diamonds - price, PlayerProfile.CurrentPlayer.PremiumMoney);
        pin.OnRequestClick();
        // With the bought slot, the same request now goes through and removes the offer from the
        // list.
        Assert.Equal(offers - 1, generator.GetSpecialPatientsCount());
        Assert.DoesNotContain(offered, Enumerable.Range(0, offers - 1).Select(generator.GetSpecialPatient));
    }
}
