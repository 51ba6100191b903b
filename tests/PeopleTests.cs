using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Patients and staff: the hospital's patients come in, queue, are treated room by room
/// and leave; staff are hired, assigned, rested and fired through the screens' buttons.
/// </summary>
public class PeopleTests : GameTest
{
    static PlayerProfile Player => PlayerProfile.CurrentPlayer;

    [Fact]
    public void AssignedDoctorWorksRestsAndIsFired()
    {
        OpenStaffedHospital();
        Room gp = RoomManager.GetPlacedRoomsOfType(RoomType.GP)[0];
        Staff doctor = gp.GetStaffAt(0);
        Assert.Contains(doctor, StaffManager.Instance.GetActiveStaffMembersOfType(PersonType.Doctor));
        // A full doctor is not sent to rest; one treatment's worth of energy spent makes it possible.
        doctor.EnergyGained(GalvoviaSettings.DoctorEnergyLossPerTreatment);

        InputManager.Instance.TapCell(GpX, GpY);
        UIController.Instance.RoomStaffUIController.Refresh(0);
        UIController.Instance.RoomStaffUIController.GoToCurrentStaffButtonClicked();
        Assert.Same(doctor, GameController.Instance.CurrentPerson);
        var info = Live<StaffInfoUIController>();
        info.RestButtonClicked();
        Assert.True(doctor.IsResting);

        info.FireButtonClicked();
        Live<GenericOptionDialog>().OnConfirmClick();
        Frames(1);
        Assert.DoesNotContain(doctor, StaffManager.Instance.GetStaffMembersOfType(PersonType.Doctor));
        Assert.Null(gp.GetStaffAt(0));
    }

    static Room Placed(RoomType type)
    {
        return RoomManager.GetPlacedRoomsOfType(type)[0];
    }

    /// <summary>A new patient with the illness walks in at the entrance, as the generator admits one.</summary>
    static Patient Admit(IllnessType illness)
    {
        Patient patient = PatientGenerator.Instance.AdmitPatientIntoHospital(PatientGenerator.CreatePatientContainer(illness));
        Assert.NotNull(patient);
        return patient;
    }

    /// <summary>Runs the game a frame at a time until the condition holds, at most the given seconds.</summary>
    static void RunUntil(System.Func<bool> condition, float maxSeconds)
    {
        for (float t = 0f; t < maxSeconds && !condition(); t += Program.Step)
        {
            Program.Frame();
        }
        Assert.True(condition(), "not reached within " + maxSeconds + " s of game time");
    }

    static bool HasLeft(Patient patient)
    {
        return !PersonManager.PatientsInHospital.Contains(patient);
    }

    [Fact]
    public void PatientIsTreatedRoomByRoomPaysTheRoomsAndBringsReputation()
    {
        OpenStaffedHospital(0);
        Room gp = Placed(RoomType.GP);
        Room pharmacy = Placed(RoomType.Pharmacy);
        Assert.Equal(new[] { RoomType.GP, RoomType.Pharmacy }, IllnessManager.GetIllnessByType(IllnessType.InfluenzaB).RoomsToVisit);
        int gpMoney = gp.StoredMoney, pharmacyMoney = pharmacy.StoredMoney;

        // The room queue's instant button treats the patient at each room in turn.
        Patient patient = Admit(IllnessType.InfluenzaB);
        foreach (RoomType room in new[] { RoomType.Reception, RoomType.GP, RoomType.Pharmacy })
        {
            Assert.Equal(room, patient.CurrentTargetRoom.RoomType);
            Assert.True(PatientUIHelpers.InstantTreatPerson(patient));
            Assert.Contains(room, patient.VisitedRooms);
        }
        Assert.True(patient.IsCured());
        Assert.True(patient.IsCuredSuccessfully);
        Assert.Equal(gpMoney + gp.GetTotalIncomePerTreatment(), gp.StoredMoney);
        Assert.Equal(pharmacyMoney + pharmacy.GetTotalIncomePerTreatment(), pharmacy.StoredMoney);

        // The patient rests a moment and walks out; a cured patient leaving content (a new player's
        // patients come in at 90, the doctors' charisma rolls move that) adds reputation.
        int reputationGain = 0;
        for (int frame = 0; frame < 600 && !HasLeft(patient); frame++)
        {
            int reputation = Player.Reputation;
            Program.Frame();
            reputationGain = Player.Reputation - reputation;
        }
        Assert.True(HasLeft(patient));
        bool happy = patient.Happiness >= GalvoviaSettings.HappyPatientThreshold;
        Assert.Equal(happy ? GalvoviaSettings.HappyCuredPatientRepReward : 0, reputationGain);

        // Each room keeps its takings until the player taps it.
        long money = Player.Money;
        int stored = gp.StoredMoney + pharmacy.StoredMoney;
        InputManager.Instance.TapCell(GpX, GpY);
        InputManager.Instance.TapCell(PharmacyX, PharmacyY);
        Assert.Equal(money + stored, Player.Money);
        Assert.Equal(0, gp.StoredMoney);
        Assert.Equal(0, pharmacy.StoredMoney);
        Assert.Null(GameController.Instance.CurrentRoom);

        // With nothing stored, a tap opens the room's details.
        InputManager.Instance.TapCell(GpX, GpY);
        Assert.Same(gp, GameController.Instance.CurrentRoom);
    }

    [Fact]
    public void UnhappyPatientLeavesAngryUncuredAndBringsNoReputation()
    {
        StartGame();
        LocalLogin();
        TutorialManager.Instance.SkipAllTutorials();
        int reputation = Player.Reputation;
        Patient patient = Admit(IllnessType.InfluenzaB);
        // A thought as bad as it gets empties the patient's happiness.
        patient.AddPatientThought(ThoughtType.WrongSpecialIllness);

        RunUntil(() => patient.IsAngrilyLeaving, 70f);
        Assert.Equal(Patient.PatientState.Leaving, patient.CurrentPatientState);
        RunUntil(() => HasLeft(patient), 60f);
        Assert.False(patient.IsCuredSuccessfully);
        Assert.Equal(reputation, Player.Reputation);
    }

    [Fact]
    public void ThirstyQueuedPatientIsServedByTheNearbyVendingMachine()
    {
        // Only the test's own patients come in, so no one else takes the places it waits for, and
        // the machine reaches every place where a patient waits for the reception.
        int admissionSpeed = GalvoviaSettings.HospitalAdmissionSpeed, seekDistance = GalvoviaSettings.MaxNeedPropSeekDistance;
        GalvoviaSettings.HospitalAdmissionSpeed = int.MaxValue;
        GalvoviaSettings.MaxNeedPropSeekDistance = 2 * GalvoviaSettings.PatientRoomWaitDistance;
        try
        {
            // Vending machines unlock at a higher level.
            OpenStaffedHospital(200000);
            Room reception = Placed(RoomType.Reception);
            Assert.True(GameController.Instance.BuyNewProp(PropType.VendingMachine, PropDefinition.VendingMachineDrinks));
            Prop machine = GameController.Instance.CurrentProp;
            GameController.Instance.MoveCurrentItemToCell(6, 28);
            Assert.True(GameController.Instance.ConfirmItemPlacement());

            // Five patients come in: one is at the reception, the last waits near it, far enough back
            // in the queue to have a drink before its turn.
            Patient first = Admit(IllnessType.InfluenzaB);
            for (int i = 0; i < 3; i++) Admit(IllnessType.InfluenzaB);
            Patient last = Admit(IllnessType.InfluenzaB);
            RunUntil(() => first.CurrentPatientState == Patient.PatientState.RoomInteracting && last.CurrentPatientState == Patient.PatientState.Queued
                && last.CurrentPersonState == Person.PersonState.Idle && last.CurrentCell.GridDistance(machine.CurrentInteractionCell) <= GalvoviaSettings.MaxNeedPropSeekDistance, 30f);
            Assert.Same(reception, last.CurrentTargetRoom);
            Assert.Null(last.CurrentRoomSlot);

            // The patient's thirst runs out while waiting: the patient leaves the place in the queue to drink.
            last.UpdateNeed(PatientNeedType.Drinks, 0f);
            Frames(1);
            Assert.Same(machine, last.CurrentTargetProp);
            Assert.Contains(ThoughtType.GoingToDrinks, last.PatientThoughts);

            // Served, the patient is cheered by the drink and by the need met; the machine keeps the price.
            float happinessGain = 0f;
            for (int frame = 0; frame < 600 && !last.IsNeedSated(PatientNeedType.Drinks); frame++)
            {
                float happiness = last.Happiness;
                Program.Frame();
                happinessGain = last.Happiness - happiness;
            }
            Assert.True(last.IsNeedSatedSuccessfully(PatientNeedType.Drinks));
            Assert.Contains(ThoughtType.Drink, last.PatientThoughts);
            // Another of the patients may have bought a drink too.
            int price = PropDefinition.GetPropUseCost(PropType.VendingMachine, PropDefinition.VendingMachineDrinks);
            Assert.True(machine.StoredMoney >= price && machine.StoredMoney % price == 0);
            float cheer = PropDefinition.GetPropHappinessOnUseValue(PropType.VendingMachine, PropDefinition.VendingMachineDrinks) + GalvoviaSettings.MetNeedHappinessBonus;
            // A happiness loss tick may fall in the same frame.
            Assert.InRange(happinessGain, cheer - GalvoviaSettings.HappinessLossAmount, cheer);
            Assert.Null(last.CurrentTargetProp);
            Assert.Contains(last, reception.PersonQueue);
        }
        finally
        {
            GalvoviaSettings.HospitalAdmissionSpeed = admissionSpeed;
            GalvoviaSettings.MaxNeedPropSeekDistance = seekDistance;
        }
    }

    [Fact]
    public void TimedBoostersRaiseHealthAndHappinessAndStopHappinessAndEnergyLoss()
    {
        OpenStaffedHospital(GalvoviaSettings.PlayerLevels[GalvoviaSettings.TimedBoosterUnlockLevel - 1]);
        Player.ReceivePremiumMoney(1000);
        var effects = UIController.Instance.GlobalEffectsController;
        effects.ToggleVisibility(true);
        var slots = Object.FindObjectsOfType<GlobalTimedBoosterSlotUIItem>(true);
        slots[2].UnlockNewSlotButtonClicked();
        slots[2].UnlockNewSlotButtonClicked();
        foreach (WarehouseItemType booster in new[] { WarehouseItemType.Craft_Neurostimulant, WarehouseItemType.Craft_Omega3, WarehouseItemType.Craft_CaffeineExtract })
        {
            Warehouse.PlayerWarehouse.AddItem(booster, 1);
            slots.First(slot => slot.IsAvailable()).OnButtonClick();
            effects.boosterSelectionList.ListItemClicked(booster);
            Live<GlobalTimedBoostUIPanel>().ActivateBoosterButtonClicked();
        }
        effects.ToggleVisibility(false);
        Assert.All(HospitalGlobalEffects.Instance.TimedBoosterSlots.BoosterSlots, slot => Assert.True(slot.IsActive));

        // Until the GP has treated the patient, no time step takes happiness (a step takes
        // HappinessLossAmount at once; thoughts and treatments move it by other amounts) and
        // the happiness booster's steps add its share, health rises while no room has treated
        // the patient yet, and the doctor loses no energy.
        Patient patient = Admit(IllnessType.InfluenzaB);
        Staff doctor = Placed(RoomType.GP).GetStaffAt(0);
        float health = patient.Health, untreatedHealth = health, energy = doctor.CurrentEnergy;
        float boost = HospitalGlobalEffects.Instance.PatientHappinessBoost * patient.MaxHappiness;
        bool boosted = false;
        for (float t = 0f; t < 120f && !patient.VisitedRooms.Contains(RoomType.GP); t += Program.Step)
        {
            if (patient.VisitedRooms.Count == 0) untreatedHealth = patient.Health;
            float happiness = patient.Happiness;
            Program.Frame();
            Assert.NotEqual(GalvoviaSettings.HappinessLossAmount, happiness - patient.Happiness);
            boosted |= System.Math.Abs(patient.Happiness - happiness - boost) < 0.01f;
        }
        Assert.True(boosted);
        Assert.True(untreatedHealth > health, untreatedHealth + " <= " + health);
        Assert.Contains(RoomType.GP, patient.VisitedRooms);
        Assert.Equal(energy, doctor.CurrentEnergy);
    }

    [Fact]
    public void TimeAwayBringsPatientsAtTheSimulatedPace()
    {
        OpenStaffedHospital();

        // Two minutes away, sped up while simulated, are worth several new patients (one each
        // TimePerNewPatientInBuffer / PatientGenerationSpeed seconds of the sped-up time).
        HospitalTimeSimulator.SetSecondsToSimulate(120f);
        HospitalTimeSimulator.SimulateHospital();
        Assert.True(HospitalTimeSimulator.PatientsAdmitted >= 5, HospitalTimeSimulator.PatientsAdmitted + " admitted");
        // Their treatments run out in the simulated time too (cured or not, by the roll).
        Assert.True(HospitalTimeSimulator.PatientsCured + HospitalTimeSimulator.PatientsCureFailed > 0);
    }
}
