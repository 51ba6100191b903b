using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The guided tutorials: a new local player is led from the starting hospital through
/// hiring a nurse, following the first patient, claiming rewards, building the handyman closet and
/// giving a patient the cures it asks for; then the manual cure and VIP tutorials that the ambulance
/// and the helicopter bring, the research tutorial of level 12 and the beauty dialog's. A frame's own
/// tap is TutorialActionManager.FrameTargetTapped (Tutorial Master calls it when the frame's target is
/// tapped); the other steps are the buttons' calls.
/// </summary>
public class TutorialTests : GameTest
{
    static TutorialManager Tutorials { get { return TutorialManager.Instance; } }

    static ResearchCraftManager Research { get { return ResearchCraftManager.Instance; } }

    static readonly WarehouseItemType[] BoosterTeaRecipe =
    {
        WarehouseItemType.Booster_HerbalTea, WarehouseItemType.Booster_HerbalTea,
        WarehouseItemType.Booster_Vitamins, WarehouseItemType.Booster_Vitamins,
    };

    static void Tap(int times = 1)
    {
        for (int i = 0; i < times; i++) TutorialActionManager.FrameTargetTapped();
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

    /// <summary>Gains the experience up to the level and confirms its level-up dialog, whose closing opens what the level unlocks.</summary>
    static void LevelUpTo(int level)
    {
        PlayerProfile.CurrentPlayer.ReceiveExp(GalvoviaSettings.PlayerLevels[level - 1] - PlayerProfile.CurrentPlayer.Experience);
        Frames(1);
        Assert.Equal(level, PlayerProfile.CurrentPlayer.Level);
        Assert.True(UIController.Instance.LevelUpUIController.IsShown);
        Assert.False(Tutorials.IsGuidedTutorialActive);
        UIController.Instance.LevelUpUIController.ToggleVisibility(false);
        Frames(2);
    }

    [Fact]
    public void TheAmbulanceComesWithAPatientAndTheManualCureLesson()
    {
        StartGame();
        LocalLogin();
        Tutorials.SkipTutorialUpTo(TutorialManager.ManualCureTutorial);
        HireAndAssign(PharmacyX, PharmacyY);
        LevelUpTo(GalvoviaSettings.AmbulanceUnlockLevel);
        AssertAt(TutorialManager.ManualCureTutorial, 0);
        Patient patient = PersonManager.SpecialPatientsInHospital.Single();
        Assert.Same(patient, SpecialPatientGenerator.GetGenerator(PatientClass.Special).GetAmbulanceSlot(0).TrackedPatient);
        Tap();
        Assert.Same(patient, GameController.Instance.CurrentPerson);
        Tap(6);
        Program.Run(10f);
        AssertAt(TutorialManager.ManualCureTutorial, 7);

        var info = UIController.Instance.PatientInfoController.SpecialPatientPanel;
        info.OnDiagnoseButtonClick();
        Frames(1);
        var cure = UIController.Instance.ManualCureUIController;
        // The lesson's patient coughs, and the lesson's examination looks at the cough.
        int cough = ((SpecialIllness)patient.Illness).SpecialSymptoms.IndexOf(SpecialSymptomType.Cough);
        cure.BodyPanel.BodyNodes.Single(node => node.SymptomIndex == cough).OnClick();
        cure.DiagnosisPanel.TreatmentCards.Single(card => card.TreatmentType == TutorialManager.ManualCureTutorialTreatmentType).OnButtonClick();
        Assert.Equal(RoomType.GP, patient.CurrentTargetRoom.RoomType);
        Tap(3);
        AssertAt(TutorialManager.ManualCureTutorial, 10);
        // The lesson's treatment is done at once for free, and its end moves the lesson on.
        long diamonds = PlayerProfile.CurrentPlayer.PremiumMoney;
        GameController.Instance.DetailsTapped(patient);
        info.OnInstantTreatmentButtonClick();
        Frames(1);
        AssertAt(TutorialManager.ManualCureTutorial, 11);
        Assert.Equal(diamonds, PlayerProfile.CurrentPlayer.PremiumMoney);
        Tap(3);
        Assert.False(Tutorials.IsGuidedTutorialActive);
        Assert.Equal(TutorialManager.ResearchTutorial, Tutorials.CurrentTutorialIndex);
    }

    [Fact]
    public void TheHelicopterComesWithAVipAndTheVipLessonBeforeItsPanelOpens()
    {
        StartGame();
        LocalLogin();
        Tutorials.SkipAllTutorials();
        HireAndAssign(PharmacyX, PharmacyY);
        LevelUpTo(GalvoviaSettings.HelicopterUnlockLevel);
        AssertAt(TutorialManager.VipTutorial, 0);
        Patient vip = PersonManager.VipPatientsInHospital.Single();
        Tap();
        Assert.Same(vip, GameController.Instance.CurrentPerson);
        Tap(2);
        Assert.False(Tutorials.IsGuidedTutorialActive);
        Assert.True(Tutorials.IsVipTutorialCompleted());

        var helicopter = UIController.Instance.HelicopterUIController;
        helicopter.ToggleVisibility(true);
        Frames(1);
        Assert.True(helicopter.ContentsPanel.isVisible);
        Assert.False(Tutorials.IsGuidedTutorialActive);
    }

    /// <summary>
    /// A player past the starting tutorials (0 to 4) reaches level 12 and closes the level-up
    /// popup, which starts the research tutorial.
    /// </summary>
    static void ReachLevel12()
    {
        StartGame();
        LocalLogin();
        Tutorials.SkipTutorialUpTo(TutorialManager.ManualCureTutorial);
        LevelUpTo(12);
        AssertAt(TutorialManager.ResearchTutorial, 0);
    }

    /// <summary>The research button, the booster tea in the tree and its research button.</summary>
    static CraftingGuessUIController BeginBoosterTeaResearch()
    {
        Tap();
        UIController.Instance.ResearchUIController.ResearchWorldButtonClicked();
        Tap();
        AssertAt(TutorialManager.ResearchTutorial, 2);
        Frames(1);
        Live<ResearchTreePanel>().ResearchTreeItemClicked(ResearchCraftType.Research_BoosterTea);
        Tap();
        Frames(1);
        Live<ResearchItemInfoPanel>().BeginResearchClicked();
        Tap();
        Frames(1);
        Assert.True(Research.IsResearchUnderway());
        var guess = Live<CraftingGuessUIController>();
        Assert.True(guess.gameObject.activeInHierarchy);
        Tap(3);
        AssertAt(TutorialManager.ResearchTutorial, 7);
        return guess;
    }

    /// <summary>Four ingredient picks, the go button and the (free) instant finish: a tap each.</summary>
    static void Guess(CraftingGuessUIController guess, params WarehouseItemType[] items)
    {
        var choices = Object.FindObjectsOfType<ResearchChoiceListItem>().Where(c => c.gameObject.activeInHierarchy).ToList();
        foreach (var item in items)
        {
            guess.ItemChoiceClicked(choices.First(c => c.ItemType == item));
            Tap();
        }
        guess.ResearchTimerClicked();
        Tap();
        Assert.Equal(0, Research.ResearchSlot.GetInstantPrice());
        guess.ResearchTimerClicked();
        Tap();
    }

    [Fact]
    public void AtLevel12TheResearchTutorialLeadsFromResearchToABoosterUsedOnPatients()
    {
        ReachLevel12();
        // A patient with a cold, whom the booster tea will help.
        Patient cold = PatientGenerator.Instance.AdmitPatientIntoHospital(PatientGenerator.CreatePatientContainer(IllnessType.CommonCold));
        Assert.NotNull(cold);
        var guess = BeginBoosterTeaResearch();

        // A first guess with the vitamins swapped for tea finds half the recipe.
        Tap();
        Guess(guess, WarehouseItemType.Booster_HerbalTea, WarehouseItemType.Booster_HerbalTea, WarehouseItemType.Booster_HerbalTea, WarehouseItemType.Booster_HerbalTea);
        AssertAt(TutorialManager.ResearchTutorial, 14);
        Assert.Single(Research.PreviousGuesses);
        Assert.False(Tutorials.IsResearchTutorialCompleted());

        Guess(guess, BoosterTeaRecipe);
        Assert.True(Research.IsRecipeDiscovered(ResearchCraftType.Research_BoosterTea));
        Assert.Equal(1, Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Craft_BoosterTea));

        // The crafting screen lists the new recipe; crafting it without the ingredients buys them.
        var crafting = UIController.Instance.CraftingUIController;
        crafting.OpenCraftingInstantBoostersClicked(true);
        Frames(1);
        var teaRecipe = Object.FindObjectsOfType<CraftingRecipeSmallUIItem>()
            .Single(r => r.gameObject.activeInHierarchy && r.CraftingRecipe != null && r.CraftingRecipe.RecipeType == ResearchCraftType.Research_BoosterTea);
        Tap();
        teaRecipe.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(ResearchCraftType.Research_BoosterTea, crafting.RecipeUI.CurrentResultingRecipe.RecipeType);
        Tap();
        crafting.CraftButtonClicked();
        Live<GenericAdvisorDialog>().OnConfirmClick();
        Assert.Single(Research.InstantProduction.ProductionSlots, s => !s.IsAvailable);
        Tap();

        // The patient overview, its booster drawer and the booster tea applied to the cold patient.
        AssertAt(TutorialManager.ResearchTutorial, 23);
        var overview = UIController.Instance.PatientOverviewController;
        overview.ToggleVisibility(true);
        Frames(1);
        Tap();
        overview.BoostDrawerArrowButtonClicked(true);
        Frames(1);
        Tap();
        Live<GlobalInstantBoostUIPanel>().boosterSelectionList.ListItemClicked(WarehouseItemType.Craft_BoosterTea);
        Tap();
        AssertAt(TutorialManager.ResearchTutorial, 26);
        float health = cold.Health;
        Live<GlobalInstantBoosterSlotUIItem>().ActivateBoostButtonClicked();
        Assert.Equal(0, Warehouse.PlayerWarehouse.GetItemStocks(WarehouseItemType.Craft_BoosterTea));
        Assert.True(cold.Health > health);
        Tap(2);

        // The crafting button ends it.
        AssertAt(TutorialManager.ResearchTutorial, 28);
        crafting.OpenCraftingInstantBoostersClicked(true);
        Tap(2);
        Assert.False(Tutorials.IsGuidedTutorialActive);
        Assert.True(Tutorials.IsResearchTutorialCompleted());
        Assert.False(TutorialActionManager.CheckResearchTutorialStart());
    }

    [Fact]
    public void TheResearchTutorialResumesAfterARestartAtTheFrameOfItsResearch()
    {
        ReachLevel12();
        var guess = BeginBoosterTeaResearch();
        Tap();
        Guess(guess, WarehouseItemType.Booster_HerbalTea, WarehouseItemType.Booster_HerbalTea, WarehouseItemType.Booster_HerbalTea, WarehouseItemType.Booster_HerbalTea);
        Tap(2);

        Restart();
        LocalLogin();
        AssertAt(TutorialManager.ResearchTutorial, 14);
        Assert.Equal(ResearchCraftType.Research_BoosterTea, Research.ItemBeingResearched);
        Assert.True(Live<CraftingGuessUIController>().gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheBeautyDialogRunsTheBeautyTutorialOnceToItsEnd()
    {
        StartGame();
        LocalLogin();
        Tutorials.SkipTutorialUpTo(TutorialManager.ManualCureTutorial);
        BeautyLevelDialog.Instance.ToggleVisibility(true);
        Frames(1);
        AssertAt(TutorialManager.BeautyTutorial, 0);
        Assert.True(BeautyLevelDialog.Instance.gameObject.activeInHierarchy);
        Tap(2);
        BeautyLevelsListPanel.Instance.ToggleVisibility(true);
        Tap();
        // A new hospital is far from the top beauty level, so frame 3 is shown.
        Assert.False(AestheticsNeedManager.Instance.IsMaxBeautyQuality());
        AssertAt(TutorialManager.BeautyTutorial, 3);
        Tap(2);
        Assert.False(Tutorials.IsGuidedTutorialActive);
        Assert.True(Tutorials.IsBeautyTutorialCompleted());

        BeautyLevelDialog.Instance.ToggleVisibility(false);
        Frames(1);
        BeautyLevelDialog.Instance.ToggleVisibility(true);
        Assert.False(Tutorials.IsGuidedTutorialActive);
    }
}
