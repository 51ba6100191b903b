using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The guided tutorials (issue 10): a new local player is led from the starting hospital through
/// hiring a nurse, following the first patient, claiming rewards, building the handyman closet and
/// giving a patient the cures it asks for. A frame's own tap is TutorialActionManager.FrameTargetTapped
/// (Tutorial Master calls it when the frame's target is tapped); the other steps are the buttons' calls.
/// </summary>
public class TutorialTests : GameTest
{
    const int ReceptionX = 10, ReceptionY = 25, PharmacyX = 16, PharmacyY = 22;

    static TutorialManager Tutorials { get { return TutorialManager.Instance; } }

    static void Tap(int times = 1)
    {
        for (int i = 0; i < times; i++) TutorialActionManager.FrameTargetTapped();
    }

    static void Click(Component item)
    {
        item.GetComponentInChildren<Button>().onClick.Invoke();
    }

    static void AssertAt(int tutorial, int frame)
    {
        Assert.True(Tutorials.IsGuidedTutorialActive);
        Assert.Equal(tutorial, Tutorials.CurrentTutorialIndex);
        Assert.Equal(frame, Tutorials.CurrentTutorialFrame);
    }

    /// <summary>Runs game time until the frame is reached (at most the given seconds).</summary>
    static void RunUntilFrame(int frame, float seconds)
    {
        for (float t = 0f; t < seconds && Tutorials.CurrentTutorialFrame != frame; t += 0.5f) Program.Run(0.5f);
    }

    /// <summary>The staff button of the selected room, its hiring list, a hire, the pick and the assignment: a tap each.</summary>
    static void HireForSelectedRoom()
    {
        var staff = UIController.Instance.RoomStaffUIController;
        staff.Refresh(0);
        Tap();
        staff.GoToHiringListButtonClicked();
        UIController.Instance.StaffHiringUIController.ToggleVisibility(true);
        Frames(1);
        Tap();
        Click(Live<StaffHiringListItem>());
        Frames(1);
        Tap();
        Click(Live<StaffSelectionListItem>());
        Tap();
        staff.AssignStaffButtonClicked();
        Tap();
    }

    static void ClaimQuest()
    {
        UIController.Instance.QuestUIController.ToggleVisibility(true);
        UIController.Instance.QuestUIController.CompleteQuestButtonClicked();
    }

    /// <summary>Tutorial 0 from its start: the hospital is shown, the pharmacy tapped, a nurse hired and the quest claimed.</summary>
    static void PlayFirstTutorial()
    {
        AssertAt(TutorialManager.FirstTutorial, 0);
        Tap(7);
        InputManager.Instance.TapCell(PharmacyX, PharmacyY);
        AssertAt(TutorialManager.FirstTutorial, 8);
        HireForSelectedRoom();
        Tap(2);
        ClaimQuest();
        Tap(2);
        // Tutorial 1 and its patient start on the main thread's next turn.
        Frames(1);
    }

    /// <summary>Tutorial 1 from its start: the first patient is followed through reception, GP and pharmacy.</summary>
    static void FollowFirstPatient()
    {
        AssertAt(TutorialManager.TrackPatientTutorial, 0);
        Tap();
        RunUntilFrame(2, 30f);
        // The treatment at reception waits for the player's tap, however long it takes.
        Program.Run(15f);
        AssertAt(TutorialManager.TrackPatientTutorial, 2);
        Assert.DoesNotContain(RoomType.Reception, PersonManager.PatientsInHospital[0].VisitedRooms);
        Tap(2);
        RunUntilFrame(6, 60f);
        Tap(2);
        RunUntilFrame(10, 80f);
        Tap();
        RunUntilFrame(12, 60f);
        AssertAt(TutorialManager.TrackPatientTutorial, 12);
        for (float t = 0f; t < 60f && Tutorials.CurrentTutorialIndex == TutorialManager.TrackPatientTutorial; t += 0.5f) Program.Run(0.5f);
    }

    [Fact]
    public void ANewPlayerGoesThroughTheTutorialsOfTheStartingHospital()
    {
        StartGame();
        LocalLogin();
        PlayFirstTutorial();
        Assert.Equal(1, PersonManager.PatientCount);

        FollowFirstPatient();
        Assert.Equal(1, PlayerStatsManager.GetCurrentPlayerStats().TotalPatientsCured);
        AssertAt(TutorialManager.ClaimCurePatientRewardsTutorial, 0);
        Tap(3);
        ClaimQuest();
        Tap(2);
        Frames(1);

        AssertAt(TutorialManager.PlaceHandymanTutorial, 0);
        Tap(3);
        UIController.Instance.ShopUIController.ToggleVisibility(true);
        UIController.Instance.ShopUIController.ChangeStoreMode(1);
        Tap();
        Assert.True(GameController.Instance.BuyNewRoom(RoomType.HandymanCloset));
        Assert.True(GameController.Instance.ConfirmItemPlacement());
        UIController.Instance.RoomUIController.InstantButtonClicked();
        AssertAt(TutorialManager.PlaceHandymanTutorial, 7);
        Assert.Equal(1, RoomManager.GetPlacedRoomsCount(RoomType.HandymanCloset));
        HireForSelectedRoom();
        Tap(2);
        ClaimQuest();
        Tap(2);

        AssertAt(TutorialManager.GiveCuresTutorial, 0);
        Tap(2);
        var advisor = UIController.Instance.AdvisorUIController;
        advisor.ShowPatientAlerts();
        advisor.Refresh();
        ((BlockedPatientListItem)advisor.DialogBlockedPatientListItems[0]).ListItemClicked();
        TutorialActionManager.ListItemTapped();
        Patient blocked = GameController.Instance.CurrentPerson as Patient;
        Assert.NotNull(blocked);
        Tap(3);
        UIController.Instance.WarehouseShopController.ToggleVisibility(true);
        Tap();
        UIController.Instance.WarehouseShopController.ToggleProductionPanel(true);
        UIController.Instance.WarehouseShopController.Refresh();
        Tap();
        var tea = Object.FindObjectsOfType<WarehouseUIItemProducableItem>().First(i => i.ItemType == WarehouseItemType.Booster_HerbalTea);
        tea.OnClick();
        tea.OnClick();
        AssertAt(TutorialManager.GiveCuresTutorial, 10);
        foreach (var slot in Object.FindObjectsOfType<WarehouseProductionSlotUIItem>()) slot.OnInstantButtonClick();
        AssertAt(TutorialManager.GiveCuresTutorial, 11);
        UIController.Instance.PatientDialogPanel.optionButtons[1].OnClick();
        Assert.True(blocked.IsCuredSuccessfully);
        Tap(3);

        Assert.False(Tutorials.IsGuidedTutorialActive);
        Assert.Equal(TutorialManager.ManualCureTutorial, Tutorials.CurrentTutorialIndex);
        Assert.Equal(QuestManager.PlaceBenchesTutorialQuestId, QuestManager.CurrentTutorialQuestIndex);
    }

    [Fact]
    public void TheFirstTutorialGoesOnOnlyForThePharmacyAndLetsNoPatientIn()
    {
        StartGame();
        LocalLogin();
        // A new hospital would let its first patient in by now (one every 8 s) but for the tutorial.
        Program.Run(10f);
        Assert.Equal(0, PersonManager.PatientCount);
        Tap(7);
        InputManager.Instance.TapCell(ReceptionX, ReceptionY);
        AssertAt(TutorialManager.FirstTutorial, 7);
        Assert.Null(GameController.Instance.CurrentRoom);
        InputManager.Instance.TapCell(PharmacyX, PharmacyY);
        AssertAt(TutorialManager.FirstTutorial, 8);
        Assert.Equal(RoomType.Pharmacy, GameController.Instance.CurrentRoom.RoomType);
    }

    [Fact]
    public void TheCuresTutorialTakesOnlyTheAskedItemsAndGoesOnWhenAllAreClaimed()
    {
        StartGame();
        LocalLogin();
        // The tutorials before it marked done, the cures tutorial is started as the end of the
        // handyman tutorial starts it.
        Tutorials.SkipTutorialUpTo(TutorialManager.GiveCuresTutorial);
        Assert.NotNull(TutorialManager.CreatePatientForDialogTutorial());
        Tutorials.StartTutorial(TutorialManager.GiveCuresTutorial);
        Tutorials.GoToFrame(8);
        var production = Warehouse.PlayerWarehouse.Production;
        Assert.False(production.TryToProduce(WarehouseItemType.Booster_Vitamins));
        AssertAt(TutorialManager.GiveCuresTutorial, 8);

        Assert.True(production.TryToProduce(WarehouseItemType.Booster_HerbalTea));
        AssertAt(TutorialManager.GiveCuresTutorial, 9);
        var slots = production.ProductionSlots.Where(s => !s.IsAvailable).ToList();
        Assert.Equal(0, slots[0].GetInstantPrice());
        slots[0].InitTimer(TimeManager.Now);
        Assert.True(slots[0].ClaimItem(false));
        AssertAt(TutorialManager.GiveCuresTutorial, 9);

        Assert.True(production.TryToProduce(WarehouseItemType.Booster_HerbalTea));
        AssertAt(TutorialManager.GiveCuresTutorial, 10);
        var second = production.ProductionSlots.First(s => !s.IsAvailable);
        second.InitTimer(TimeManager.Now);
        Assert.True(second.ClaimItem(false));
        AssertAt(TutorialManager.GiveCuresTutorial, 11);
        Assert.IsType<Patient>(GameController.Instance.CurrentPerson);
    }
}
