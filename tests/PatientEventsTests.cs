using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Patient events: a patient held by a dialog is answered from the
/// advisor's patient tab and the dialog panel; the ambulance fetches a special patient from the
/// city map and, during a city event, a patient group.
/// </summary>
public class PatientEventsTests : GameTest
{
    /// <summary>A new local player past the tutorials and levelled up.</summary>
    static void OpenHospital(int exp)
    {
        StartGame();
        LocalLogin();
        TutorialManager.Instance.SkipAllTutorials();
        PlayerProfile.CurrentPlayer.ReceiveExp(exp);
    }

    /// <summary>
    /// A patient who has already been through every room of the illness (as one saved mid-visit
    /// comes back) enters through the generator and so finishes the visit at once.
    /// </summary>
    static Patient AdmitPatientDoneWithRooms()
    {
        PatientContainer container = PatientGenerator.CreatePatientContainer(IllnessType.InfluenzaB);
        container.VisitedRooms = new List<RoomType>(IllnessManager.GetIllnessByType(IllnessType.InfluenzaB).RoomsToVisit) { RoomType.Reception };
        Patient patient = PatientGenerator.Instance.AdmitPatientIntoHospital(container);
        Assert.NotNull(patient);
        return patient;
    }

    /// <summary>Opens the advisor's patient tab and taps the held patient's row.</summary>
    static PatientDialogPanel OpenDialogFromAdvisor(Patient patient)
    {
        var advisor = UIController.Instance.AdvisorUIController;
        advisor.ShowPatientAlerts();
        var row = advisor.DialogBlockedPatientListItems.OfType<BlockedPatientListItem>().Single(item => item.gameObject.activeSelf && item.Name.text == patient.GetName());
        Assert.Equal(patient.CurrentBlocker.GetRichReason(patient), row.StatusText.text);
        row.ListItemClicked();
        Assert.Same(patient, GameController.Instance.CurrentPerson);
        return UIController.Instance.PatientDialogPanel;
    }

    /// <summary>The ambulance sent for the patient or group.</summary>
    static AmbulanceSlot AmbulanceFor(object target)
    {
        var generator = SpecialPatientGenerator.GetGenerator(PatientClass.Special);
        for (int i = 0; i < generator.GetAmbulanceSlotsCount(); i++)
        {
            AmbulanceSlot slot = generator.GetAmbulanceSlot(i);
            if (slot.TargetContainer == target || slot.CityPatientGroup == target || slot.TrackedPatient == target) return slot;
        }
        return null;
    }

    /// <summary>The ambulance panel's row of the ambulance (rows follow the ambulances' order).</summary>
    static AmbulanceSlotUIItem RowOf(AmbulanceSlot ambulance)
    {
        var generator = SpecialPatientGenerator.GetGenerator(PatientClass.Special);
        int index = Enumerable.Range(0, generator.GetAmbulanceSlotsCount()).Single(i => generator.GetAmbulanceSlot(i) == ambulance);
        return UIController.Instance.AmbulanceUIController.AmbulanceSlotsParent.GetComponentsInChildren<AmbulanceSlotUIItem>()[index];
    }

    [Fact]
    public void APatientHeldByADialogGetsTheCuresAskedForAndLeavesCured()
    {
        OpenHospital(2000);
        Patient patient = AdmitPatientDoneWithRooms();
        var blocker = Assert.IsType<PatientItemsDialogBlocker>(patient.CurrentBlocker);
        Assert.Equal(Patient.PatientState.Blocked, patient.CurrentPatientState);
        // The answer settles the visit: a held patient is not cured yet, so the advisor lists them.
        Assert.False(patient.IsCuredSuccessfully);

        var panel = OpenDialogFromAdvisor(patient);
        Assert.Equal(blocker.GetReason(patient), panel.DialogReasonText.text);
        Assert.Contains(LocalizationManager.GetText("UI_SPECREQUEST_BUTTON_GIVECURES_TEXT"), panel.optionButtons[1].choiceText.text);
        var asked = new Dictionary<WarehouseItemType, int>(blocker.RequiredItems);
        Warehouse.PlayerWarehouse.AddItems(asked);
        var stocks = asked.Keys.ToDictionary(t => t, t => Warehouse.PlayerWarehouse.GetItemStocks(t));
        long money = PlayerProfile.CurrentPlayer.Money;

        panel.optionButtons[1].OnClick();
        foreach (var item in asked)
            Assert.Equal(stocks[item.Key] - item.Value, Warehouse.PlayerWarehouse.GetItemStocks(item.Key));
        Assert.Equal(money + blocker.Rewards.MoneyReward, PlayerProfile.CurrentPlayer.Money);
        Assert.Null(patient.CurrentBlocker);
        Assert.DoesNotContain(patient, PatientBlockerManager.Instance.BlockedPatients);
        Assert.True(patient.IsCuredSuccessfully);
        Assert.Equal(Patient.PatientState.Leaving, patient.CurrentPatientState);

        // The answer starts the gap before the next dialog: the next patient done with the rooms
        // just rests and leaves.
        Patient next = AdmitPatientDoneWithRooms();
        Assert.Null(next.CurrentBlocker);
        Assert.Equal(Patient.PatientState.CuredIdle1, next.CurrentPatientState);
    }

    [Fact]
    public void ATutorialDialogPatientSentHomeLeavesUncuredAndUnlisted()
    {
        OpenHospital(2000);
        // No room works yet, so the patient is first held for a room, then by the dialog.
        Patient patient = TutorialManager.CreatePatientForDialogTutorial();
        Assert.Equal(BlockerType.TutorialDialog, patient.CurrentBlocker.GetBlockerType());
        Assert.Single(PatientBlockerManager.Instance.BlockedPatients, p => p == patient);
        long money = PlayerProfile.CurrentPlayer.Money;

        var panel = OpenDialogFromAdvisor(patient);
        panel.optionButtons[0].OnClick();
        Live<GenericOptionDialog>().OnConfirmClick();
        Assert.Equal(Patient.PatientState.Leaving, patient.CurrentPatientState);
        Assert.True(patient.IsAngrilyLeaving);
        Assert.False(patient.IsCuredSuccessfully);
        Assert.Equal(money, PlayerProfile.CurrentPlayer.Money);
        Assert.DoesNotContain(patient, PatientBlockerManager.Instance.BlockedPatients);
    }

    [Fact]
    public void TheAmbulanceBringsInTheSpecialPatientPickedOnTheMap()
    {
        OpenHospital(20000);
        Program.Run(1f);
        var ambulancePanel = UIController.Instance.AmbulanceUIController;
        ambulancePanel.GoToMapButtonClicked();
        Frames(1);
        MapSpecialPatientItem pin = UIController.Instance.CityUIController.SpecialPatientItems[0];
        PatientContainer waiting = pin.Patient;
        Assert.NotNull(waiting);
        Assert.Equal(waiting.Name, pin.PatientName.text);
        string shownCoins = pin.Rewards.CoinText.text;

        pin.OnMapPinClick();
        pin.OnRequestClick();
        AmbulanceSlot ambulance = AmbulanceFor(waiting);
        Assert.NotNull(ambulance);
        UIController.Instance.CityUIController.ShowCityButtonClicked();
        ambulancePanel.ToggleVisibility(true);
        Frames(1);
        var slotRow = RowOf(ambulance);
        Assert.Equal(LocalizationManager.GetText("UI_AMBULANCE_STATUS_ON_ASSIGNMENT_TEXT"), slotRow.StatusText.text);

        slotRow.InstantButtonClicked();
        Patient patient = Assert.Single(PersonManager.SpecialPatientsInHospital, p => p.Name == waiting.Name);
        Assert.Same(patient, ambulance.TrackedPatient);
        // The rewards the map promised are the patient's own.
        Assert.Equal(shownCoins, PatientDialogBlocker.GetRandomDialog(patient).Rewards.MoneyReward.ToString());
        Frames(1);
        Assert.Equal(LocalizationManager.GetText("UI_AMBULANCE_STATUS_TRACKING_PATIENT_TEXT"), slotRow.StatusText.text);
    }

    [Fact]
    public void ACityGroupSentForWithAFreeAmbulanceIsAdmittedAndTheAmbulanceRefuels()
    {
        OpenHospital(20000);
        Program.Run(1f);
        CityEventManager.RequestRegisterAsParticipant();
        UIController.Instance.CityUIController.ShowCityButtonClicked();
        Program.Run(CityPatientGroupManager.GroupGenerationInterval + 1f);
        var groupPin = Object.FindObjectsOfType<MapPatientGroupItem>().Single(item => item.transform.GetSiblingIndex() == 0);
        CityPatientGroup group = CityPatientGroupManager.Instance.GetPatientGroup(0);
        Assert.NotNull(group);
        Assert.True(groupPin.IsVisible());
        int price = group.GetPrice();

        // With every ambulance out for a special patient, the group is not paid for.
        var generator = SpecialPatientGenerator.GetGenerator(PatientClass.Special);
        foreach (var pin in UIController.Instance.CityUIController.SpecialPatientItems.Where(pin => generator.AvailableSlots()))
            pin.OnRequestClick();
        Assert.False(generator.AvailableSlots());
        long money = PlayerProfile.CurrentPlayer.Money;
        groupPin.OnSendButtonClick();
        Assert.Equal(money, PlayerProfile.CurrentPlayer.Money);
        Assert.Same(group, CityPatientGroupManager.Instance.GetPatientGroup(0));

        UIController.Instance.AmbulanceUIController.UnlockNewSlotClicked();
        groupPin.OnSendButtonClick();
        Assert.Equal(money - price, PlayerProfile.CurrentPlayer.Money);
        AmbulanceSlot ambulance = AmbulanceFor(group);
        Assert.NotNull(ambulance);
        Assert.Null(CityPatientGroupManager.Instance.GetPatientGroup(0));
        Frames(1);
        Assert.False(groupPin.IsVisible());

        // The ambulance is called back at once from its row, then admits the group one by one.
        IllnessType illness = group.IllnessTypes[0];
        int before = PersonManager.PatientsInHospital.Count(p => p.Illness.IllnessType == illness);
        UIController.Instance.AmbulanceUIController.ToggleVisibility(true);
        Frames(1);
        var groupRow = RowOf(ambulance);
        groupRow.InstantButtonClicked();
        Assert.True(ambulance.IsRefuelling);
        Assert.False(ambulance.IsAvailable);
        Program.Run(GalvoviaSettings.TimeBetweenPatientsInGroup * group.GroupCount + 1f);
        // The regular generator may bring in a patient of the same illness meanwhile.
        Assert.True(PersonManager.PatientsInHospital.Count(p => p.Illness.IllnessType == illness) >= before + group.GroupCount);
        Frames(1);
        Assert.Equal(LocalizationManager.GetText("UI_AMBULANCE_REFUELING_TEXT"), groupRow.StatusText.text);
        groupRow.InstantButtonClicked();
        Assert.True(ambulance.IsAvailable);
    }

    [Fact]
    public void AnAmbulanceOutComesBackAfterARestart()
    {
        // A local restart reads the device's clock, so the trip is made longer than any real time
        // the restart may take on a busy machine.
        int tripTime = GalvoviaSettings.SpecialPatientRequestTime;
        GalvoviaSettings.SpecialPatientRequestTime = (int)GameTimeConstants.Hour;
        try
        {
            OpenHospital(20000);
            Program.Run(1f);
            UIController.Instance.CityUIController.ShowCityButtonClicked();
            Frames(1);
            Assert.Equal(0, CameraManager.Instance.Camera.cullingMask); // the full-screen map hides the hospital
            MapSpecialPatientItem pin = UIController.Instance.CityUIController.SpecialPatientItems[0];
            string name = pin.Patient.Name;
            pin.OnRequestClick();
            // Past the autosave, still on the road.
            Program.Run(30f);

            Restart();
            LocalLogin();
            var generator = SpecialPatientGenerator.GetGenerator(PatientClass.Special);
            AmbulanceSlot ambulance = Enumerable.Range(0, generator.GetAmbulanceSlotsCount()).Select(generator.GetAmbulanceSlot).Single(slot => slot.TargetContainer?.Name == name);
            Assert.False(ambulance.ReturnTime.HasFinished);
            UIController.Instance.AmbulanceUIController.ToggleVisibility(true);
            Frames(1);
            RowOf(ambulance).InstantButtonClicked();
            Patient patient = Assert.Single(PersonManager.SpecialPatientsInHospital, p => p.Name == name);
            Assert.Same(patient, ambulance.TrackedPatient);
        }
        finally
        {
            GalvoviaSettings.SpecialPatientRequestTime = tripTime;
        }
    }
}
