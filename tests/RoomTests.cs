/*
 * Each test starts a new local game, then drives it through the same calls the shop, room panel,
 * staff screens and paint shop buttons make, checking grid cells, managers and the player's money
 * and diamonds afterwards. The helpers share one sequence: an item is bought, becomes the
 * GameController's current item, is moved to a cell and confirmed, and the game returns to Idle.
 * Construction and upgrade timers run on the server clock, so Wait jumps that clock forward, while
 * walking and cleaning need real simulation steps, which RunUntil supplies. StartPlaying must come
 * first, since the singletons and the player only exist after it.
 */
using System.Linq;
using UnityEngine;
using System.Reflection;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Rooms and props: building, upgrading, moving and storing rooms, placing props, filth,
/// bins and handymen, the paint shop and breakdowns, driven by the calls the shop's and the room
/// panel's buttons make. Free cells are in the open lobby block (x 5..22, y 14..35).
/// </summary>
public class RoomTests : GameTest
{
    static GameController Game { get { return GameController.Instance; } }
    static PlayerProfile Player { get { return PlayerProfile.CurrentPlayer; } }

    /// <summary>A new local player past the tutorials, with the levels that unlock rooms.</summary>
    static void StartPlaying()
    {
        StartGame();
        LocalLogin();
        TutorialManager.Instance.SkipAllTutorials();
        // The large experience grant lifts the player past the unlock levels of every room the
        // tests build, such as the Lab.
        Player.ReceiveExp(200000);
    }

    static GridCell Cell(int x, int y)
    {
        // Cell coordinates are grid x and y; the tests rely on fixed cells of the starting
        // hospital, such as the pharmacy at (16, 22) with its door at (16, 25).
        return GridManager.Instance.GetGridCell(x, y);
    }

    static void Tap(int x, int y)
    {
        InputManager.Instance.TapCell(x, y);
        // A tap is followed by a frame so the panels and state changes it triggers have run before
        // the caller checks them.
        Frames(1);
    }

    /// <summary>The shop card's purchase, a drag to the cell, the optional turn and the confirm button.</summary>
    static Room PlaceNewRoom(RoomType type, int x, int y, bool turn = false)
    {
        Assert.True(Game.BuyNewRoom(type));
        Game.MoveCurrentItemToCell(x, y);
        if (turn) Game.RotateCurrentItem();
        // The room is read while it is still the current item, because once placement is confirmed
        // the game goes back to Idle.
        Room room = Game.CurrentRoom;
        Assert.True(Game.ConfirmItemPlacement());
        return room;
    }

    static Prop PlaceNewProp(PropType type, int x, int y)
    {
        // Variant 0 of the prop type is bought; the price checks in the prop test use the same
        // variant.
        Assert.True(Game.BuyNewProp(type, 0));
        Game.MoveCurrentItemToCell(x, y);
        Prop prop = Game.CurrentProp;
        Assert.True(Game.ConfirmItemPlacement());
        return prop;
    }

    /// <summary>Taps the construction site and pays its instant button, then taps away (the panel closes).</summary>
    static void FinishAtOnce(int x, int y)
    {
        Tap(x, y);
        // The instant button spends diamonds to end the construction timer at once; reverting to
        // idle then clears the selection so the next tap starts fresh.
        UIController.Instance.RoomUIController.InstantButtonClicked();
        Game.RevertToIdle();
    }

    /// <summary>Time passes on the game's clock (as while the player waits).</summary>
    static void Wait(float seconds)
    {
        // Only the clock moves; the two frames let the construction and upgrade timers read the
        // new time and complete.
        TimeManager.ServerUTC = TimeManager.ServerUTC.AddSeconds(seconds);
        Frames(2);
    }

    /// <summary>A handyman closet near the entrance, its handyman hired and assigned from its panel.</summary>
    static Handyman HireHandyman()
    {
        // The closet is rotated and placed by the entrance; this spot has to be free and must
        // cover the floor cell (9, 28) that the cleaning test expects in its range.
        Room closet = PlaceNewRoom(RoomType.HandymanCloset, 6, 30, turn: true);
        FinishAtOnce(6, 30);
        StaffHiringUIController hiring = UIController.Instance.StaffHiringUIController;
        hiring.ShowHiringListForSlot(closet.GetStaffSlotAt(0));
        hiring.HireListItemClicked(StaffHiringManager.HandymanSelection[0]);
        // Single throws if there is no handyman or more than one, so each test hires at most one.
        Handyman handyman = (Handyman)StaffManager.Instance.GetStaffMembersOfType(PersonType.Handyman).Single();
        StaffSelectionUIController selection = UIController.Instance.RoomStaffUIController;
        // Choosing the handyman in the staff panel and pressing assign links him to the closet
        // whose slot opened the hiring list.
        selection.StaffSelectionButtonClicked(handyman);
        selection.AssignStaffButtonClicked();
        selection.ToggleVisibility(false);
        Game.RevertToIdle();
        Assert.Same(closet, handyman.AssignedRoom);
        return handyman;
    }

    static void RunUntil(System.Func<bool> done, float maxSeconds)
    {
        // The loop runs at most maxSeconds divided by Program.Step steps and stops early once done
        // is true; it returns quietly on time out, so every caller asserts the condition again
        // afterwards.
        for (float t = 0f; t < maxSeconds && !done(); t += Program.Step) EngineLoop.Step(Program.Step);
    }

    /// <summary>The paint shop's cards in their list order.</summary>
    static PaintShopCard[] ShownPaintCards()
    {
        // Unity returns the found objects in no guaranteed order, so sorting by dataIndex restores
        // the order the list shows them in.
        return Object.FindObjectsOfType<PaintShopCard>().OrderBy(card => card.dataIndex).ToArray();
    }

    static void Click(PaintShopCard card, string buttonField)
    {
        // The card's buttons are private fields found by name through reflection; GetField returns
        // null for a wrong name, and the following GetValue call then throws.
        var button = (Button)typeof(PaintShopCard).GetField(buttonField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(card);
        button.onClick.Invoke();
    }

    [Fact]
    public void ABoughtRoomIsBuiltWhenItsTimeIsUpOrAtOnceForDiamonds()
    {
        StartPlaying();
        long money = Player.Money;
        Room gp = PlaceNewRoom(RoomType.GP, 10, 18, turn: true);
        // Buying charges the room's full price as soon as the placement is confirmed, before
        // anything is built.
        Assert.Equal(money - RoomDefinition.GetRoomPrice(RoomType.GP), Player.Money);
        Assert.Contains(gp, RoomManager.ConstructionSites);
        Assert.Equal(gp.ItemId, Cell(10, 18).OwningRoomId);
        Assert.Equal(GameState.Idle, GameStateManager.Instance.CurrentGameState);

        long exp = Player.Experience;
        // Moving the clock forward by exactly the construction time is enough to finish the site
        // and open the room.
        Wait(RoomManager.GetRoomConstructionTime(RoomType.GP));
        Assert.Contains(gp, RoomManager.PlacedRooms);
        Assert.True(gp.IsRoomOpen);
        Assert.True(Player.Experience > exp);

        Room lab = PlaceNewRoom(RoomType.Lab, 19, 16);
        long diamonds = Player.PremiumMoney;
        // The diamond cost is worked out from the remaining time, truncated to whole seconds,
        // before the tap, and must equal what the instant button takes.
        int cost = RoomManager.GetRoomInstantConstructionCost((int)lab.ConstructionTimer.TimeRemaining);
        Tap(19, 16);
        Assert.Equal(GameState.RoomDetails, GameStateManager.Instance.CurrentGameState);
        Assert.Same(lab, Game.CurrentRoom);
        UIController.Instance.RoomUIController.InstantButtonClicked();
        Assert.True(cost > 0);
        Assert.Equal(diamonds - cost, Player.PremiumMoney);
        Assert.Contains(lab, RoomManager.PlacedRooms);
    }

    [Fact]
    public void ARoomIsUpgradedMovedAndStoredThenPlacedAgainAtItsLevel()
    {
        StartPlaying();
        Room gp = PlaceNewRoom(RoomType.GP, 10, 18, turn: true);
        FinishAtOnce(10, 18);

        Tap(10, 18);
        RoomUpgradeUIController upgrade = UIController.Instance.RoomUpgradeUIController;
        upgrade.ToggleVisibility(true);
        long money = Player.Money;
        upgrade.UpgradeButtonClicked();
        // The confirm accepts paying diamonds in place of the blueprints the new player lacks; the
        // upgrade then charges its money cost as well.
        GenericAdvisorDialog.Instance.OnConfirmClick(); // no blueprints yet: diamonds make up for them
        Assert.True(gp.IsBeingUpgraded);
        Assert.Equal(money - gp.GetNextUpgradeLevel().UpgradeCost, Player.Money);
        // The wait is the upgrade time for level 0, the level the room is upgraded from.
        Wait(RoomManager.GetRoomUpgradeTime(0));
        Assert.Equal(1, gp.Level);
        Assert.False(gp.IsBeingUpgraded);
        upgrade.ToggleVisibility(false);

        // Moving needs the tapped room selected while its details panel is hidden; with nothing
        // selected StartItemMovement refuses, as the cancelled move test shows.
        UIController.Instance.RoomUIController.ToggleVisibility(false);
        Assert.True(Game.StartItemMovement());
        Assert.Equal(GameState.RoomMovement, GameStateManager.Instance.CurrentGameState);
        Game.MoveCurrentItemToCell(19, 16);
        Assert.True(Game.ConfirmItemPlacement());
        Assert.Same(Cell(19, 16), gp.CenterCell);
        Assert.Equal(gp.ItemId, Cell(19, 16).OwningRoomId);
        // After the move the old cells are freed and the new centre cell belongs to the room.
        Assert.False(Cell(10, 18).IsRoomOwned);

        // Stored from the movement bar: taken out of the hospital, kept with its type and level.
        Tap(19, 16);
        UIController.Instance.RoomUIController.ToggleVisibility(false);
        Assert.True(Game.StartItemMovement());
        Frames(1);
        Assert.True(Game.StoreCurrentRoom());
        Assert.Equal(GameState.Idle, GameStateManager.Instance.CurrentGameState);
        Assert.DoesNotContain(gp, RoomManager.PlacedRooms);
        Assert.False(Cell(19, 16).IsRoomOwned);
        money = Player.Money;
        // Buying a GP while one is stored brings the stored room back for free at its kept level,
        // leaving no stored rooms.
        Room again = PlaceNewRoom(RoomType.GP, 10, 18);
        Assert.Equal(money, Player.Money);
        Assert.Contains(again, RoomManager.PlacedRooms);
        Assert.Equal(1, again.Level);
        Assert.Empty(RoomManager.StoredRooms);
    }

    [Fact]
    public void PropsAreBoughtPlacedMovedAndStored()
    {
        StartPlaying();
        long money = Player.Money;
        Prop bench = PlaceNewProp(PropType.WaitingBench, 7, 30);
        Prop bin = PlaceNewProp(PropType.Bin, 12, 34);
        Prop machine = PlaceNewProp(PropType.VendingMachine, 20, 30);
        long paid = PropDefinition.GetPropPrice(PropType.WaitingBench, 0) + PropDefinition.GetPropPrice(PropType.Bin, 0) + PropDefinition.GetPropPrice(PropType.VendingMachine, 0);
        Assert.Equal(money - paid, Player.Money);
        // Placed props are listed in the order they were placed.
        Assert.Equal(new[] { bench, bin, machine }, PropManager.PlacedProps);
        Assert.Same(machine, Cell(20, 30).PlacedProp);

        Tap(7, 30);
        Assert.Equal(GameState.PropDetails, GameStateManager.Instance.CurrentGameState);
        Assert.True(Game.StartItemMovement());
        Game.MoveCurrentItemToCell(7, 33);
        Assert.True(Game.ConfirmItemPlacement());
        Assert.Same(bench, Cell(7, 33).PlacedProp);
        Assert.True(Cell(7, 30).IsPropFree);

        money = Player.Money;
        machine.ItemDeleted();
        Assert.DoesNotContain(machine, PropManager.PlacedProps);
        Assert.True(Cell(20, 30).IsPropFree);
        // The refund is the price times PropRefundFactor, truncated to an int; a price of 150 with
        // a factor of 0.25 would give 37.5, refunded as 37.
        Assert.Equal(money + (int)(PropDefinition.GetPropPrice(PropType.VendingMachine, 0) * GalvoviaSettings.PropRefundFactor), Player.Money);
    }

    [Fact]
    public void AHandymanCleansTheFloorAndEmptiesAFullBin()
    {
        StartPlaying();
        Handyman handyman = HireHandyman();
        Prop bin = PlaceNewProp(PropType.Bin, 8, 33);
        // A full bin and a floor at maximum filth give the handyman two jobs; the floor cell must
        // lie inside the closet's range, or it would not be his to clean.
        bin.StoredFilth = bin.FilthCapacity;
        GridCell floor = Cell(9, 28);
        Assert.True(floor.CanGetFilthy);
        Assert.Contains(floor, ((HandymanCloset)handyman.AssignedRoom).CellsInRange);
        floor.Filth = GalvoviaSettings.MaxCellFilth;
        Assert.Contains(floor, FilthManager.FilthyCells[floor.BlockRegion]);

        // The handyman needs simulated walking time for both jobs, so up to 240 s of game time is
        // stepped.
        RunUntil(() => bin.StoredFilth == 0 && !floor.IsReallyFilthy, 240f);
        Assert.Equal(0, bin.StoredFilth);
        Assert.Equal(GalvoviaSettings.MinCellFilth, floor.Filth);
        Assert.DoesNotContain(floor, FilthManager.FilthyCells[floor.BlockRegion]);
        Assert.False(FilthManager.BinIsBeingCleaned(bin));
    }

    [Fact]
    public void ThePaintShopSellsAndAppliesFloorAndWallPaints()
    {
        StartPlaying();
        PaintShopUIPanel panel = UIController.Instance.PaintShopUIPanel;
        panel.OpenPaintShop();
        panel.ChangePaintShopMode((int)PaintShopMode.Floors);
        Frames(2); // the list starts, then builds its cards
        var cards = ShownPaintCards();
        Assert.Equal(3, cards.Length); // Basic, Wood, Marble (Festive is extra content)

        // Previewing only changes the preview paint; the floor paint in use stays Basic until the
        // marble is bought.
        Click(cards[2], "previewButton");
        Assert.Equal(FloorPaintType.Marble, PaintShop.Instance.CurrentPreviewFloorPaint);
        Assert.Equal(FloorPaintType.Basic, PaintShop.Instance.CurrentFloorPaint);
        long diamonds = Player.PremiumMoney;
        Click(cards[2], "buyButton");
        Assert.Equal(diamonds - PaintDefinition.GetFloorDefinition(FloorPaintType.Marble).GetPrice(), Player.PremiumMoney);
        Assert.Equal(FloorPaintType.Marble, PaintShop.Instance.CurrentFloorPaint);
        // The cards stay on screen after a buy and an apply.
        cards = ShownPaintCards();
        Assert.Equal(3, cards.Length);
        // Basic is owned already, so applying it switches the floor back without charging
        // anything.
        Click(cards[0], "applyButton");
        Assert.Equal(FloorPaintType.Basic, PaintShop.Instance.CurrentFloorPaint);
        Assert.Equal(3, ShownPaintCards().Length);

        panel.ChangePaintShopMode((int)PaintShopMode.InnerWalls);
        Frames(1);
        var wallCard = ShownPaintCards()[1];
        long money = Player.Money;
        Click(wallCard, "buyButton");
        GenericAdvisorDialog.Instance.OnConfirmClick(); // the missing blueprints are bought with diamonds
        // Two owned inner wall paints means the basic one plus the newly bought one, which also
        // becomes the current paint.
        Assert.Equal(2, PaintShop.Instance.OwnedInnerWallPaints.Count);
        Assert.NotEqual(InnerWallPaintType.Basic, PaintShop.Instance.CurrentInnerWallPaint);
        Assert.True(Player.Money < money);
        panel.ToggleVisibility(false);
        // Closing the shop keeps the applied floor paint instead of a previewed one.
        Assert.Equal(FloorPaintType.Basic, PaintShop.Instance.CurrentFloorPaint);
    }

    [Fact]
    public void AHandymanHiredFromTheListWaitsInsideUntilAssigned()
    {
        StartPlaying();
        Room closet = PlaceNewRoom(RoomType.HandymanCloset, 6, 30, turn: true);
        FinishAtOnce(6, 30);
        HireFromList(6, 30);

        // The new hand waits at the entrance for the inactive wander interval, then wanders only to
        // cells inside: reaching the entrance unassigned would take him out of the hospital.
        Handyman handyman = (Handyman)StaffManager.Instance.GetStaffMembersOfType(PersonType.Handyman).Single();
        // A handyman who has just been hired starts at the entrance without a destination.
        Assert.Same(Hospital.Instance.HospitalEntrance, handyman.CurrentCell);
        Assert.Null(handyman.CurrentDestination);
        // Fifty random draws must each be a valid wandering target, so he cannot drift back to the
        // entrance while unassigned.
        for (int i = 0; i < 50; i++) Assert.True(PathManager.IsCellValidWanderingTarget(handyman.NewRandomDestination()));
        // The loop waits until his cell has a block id of zero or more, meaning he has moved off
        // the entrance cell onto a block.
        RunUntil(() => handyman.CurrentCell.BlockId >= 0, 30f);
        Assert.Contains(handyman, StaffManager.Instance.GetStaffMembersOfType(PersonType.Handyman));

        Click(Live<StaffSelectionListItem>());
        UIController.Instance.RoomStaffUIController.AssignStaffButtonClicked();
        Game.RevertToIdle();
        Assert.Same(closet, handyman.AssignedRoom);
    }

    [Fact]
    public void ABrokenDownRoomIsFixedByAHandyman()
    {
        StartPlaying();
        Handyman handyman = HireHandyman();
        Room reception = RoomManager.GetPlacedRoomsOfType(RoomType.Reception).Single();
        bool wasActive = reception.IsRoomActive;
        // A condition of zero breaks the room down and takes it out of service.
        reception.RoomCondition = 0;
        Assert.True(reception.IsBrokenDown);
        Assert.False(reception.IsRoomActive);

        // One frame is enough for an idle handyman to claim the repair and start walking to it.
        Frames(1);
        Assert.Same(handyman, reception.FixingHandyman);
        Assert.Equal(Handyman.HandymanState.WalkingToFix, handyman.CurrentHandymanState);
        RunUntil(() => !reception.IsBrokenDown, 60f);
        Assert.False(reception.IsBrokenDown);
        Assert.Equal(GalvoviaSettings.MaxRoomCondition, reception.RoomCondition);
        // A finished repair restores full condition and the room's earlier active state, and the
        // handyman drops the room as his target.
        Assert.Equal(wasActive, reception.IsRoomActive);
        Assert.Null(handyman.CurrentTargetRoom);
    }

    [Fact]
    public void AHandymanOnHisWayToABinFixesABrokenRoomOnlyOnceHeHasEmptiedIt()
    {
        StartPlaying();
        Handyman handyman = HireHandyman();
        Prop bin = PlaceNewProp(PropType.Bin, 8, 33);
        bin.StoredFilth = bin.FilthCapacity;
        // The repair is started only once the handyman is already heading for the full bin.
        RunUntil(() => handyman.CurrentTargetProp == bin, 60f);
        Assert.Same(bin, handyman.CurrentTargetProp);
        Room reception = RoomManager.GetPlacedRoomsOfType(RoomType.Reception).Single();
        reception.RoomCondition = 0;

        RunUntil(() => reception.FixingHandyman != null, 240f);
        Assert.Same(handyman, reception.FixingHandyman);
        // When he finally claims the repair, the bin is already empty, so the emptying job was
        // finished first.
        Assert.Equal(0, bin.StoredFilth);
        RunUntil(() => !reception.IsBrokenDown, 120f);
        Assert.False(reception.IsBrokenDown);
    }

    [Fact]
    public void ARoomNeedsItsLevelARoomUnderItsLimitAndNoOtherConstruction()
    {
        StartGame();
        LocalLogin();
        TutorialManager.Instance.SkipAllTutorials();
        Assert.True(Player.Level < RoomDefinition.GetRoomUnlockLevel(RoomType.Lab));
        Assert.False(Game.BuyNewRoom(RoomType.Lab));
        // The starting hospital already has as many pharmacies as this level allows, so another
        // cannot be bought.
        Assert.Equal(RoomDefinition.GetAllowedRoomsForType(RoomType.Pharmacy, Player.Level), RoomManager.GetPlacedRoomsCount(RoomType.Pharmacy));
        Assert.False(Game.BuyNewRoom(RoomType.Pharmacy));

        Player.ReceiveExp(200000);
        PlaceNewRoom(RoomType.GP, 10, 18, turn: true);
        // While a construction site is open, no other room can be bought, even with the Lab's
        // level reached.
        Assert.False(RoomManager.CanPurchaseRoom(RoomType.Lab));
        Assert.False(Game.BuyNewRoom(RoomType.Lab));
        Assert.Equal(GameState.Idle, GameStateManager.Instance.CurrentGameState);

        long diamonds = Player.PremiumMoney;
        Player.PremiumMoney = 0;
        Tap(10, 18);
        // With no diamonds, the instant button leaves the site standing; once the diamonds are
        // back, the same button finishes it.
        UIController.Instance.RoomUIController.InstantButtonClicked();
        Assert.Single(RoomManager.ConstructionSites);
        Player.PremiumMoney = diamonds;
        UIController.Instance.RoomUIController.InstantButtonClicked();
        Game.RevertToIdle();
        Assert.Empty(RoomManager.ConstructionSites);
        Assert.True(Game.BuyNewRoom(RoomType.Lab));
        // At InstantTimerCostFreeTime or less remaining, finishing instantly costs nothing.
        Assert.Equal(0, RoomManager.GetRoomInstantConstructionCost((int)GalvoviaSettings.InstantTimerCostFreeTime));
    }

    [Fact]
    public void AnItemOnATakenSpotIsRefusedAndADroppedOneCostsNothing()
    {
        StartPlaying();
        long money = Player.Money;
        Room pharmacy = RoomManager.GetPlacedRoomsOfType(RoomType.Pharmacy).Single();
        Assert.True(Game.BuyNewRoom(RoomType.GP));
        Room gp = Game.CurrentRoom;
        Game.MoveCurrentItemToCell(16, 22);
        // The spot overlaps the pharmacy, so the placement is refused and the game stays in
        // RoomPlacement until reverted.
        Assert.False(gp.IsPositionValid());
        Assert.False(Game.ConfirmItemPlacement());
        Assert.Equal(GameState.RoomPlacement, GameStateManager.Instance.CurrentGameState);
        Game.RevertToIdle();
        // Reverting drops the unplaced room unregistered and leaves the pharmacy's cells as they
        // were.
        Assert.False(gp.IsRegistered);
        Assert.Equal(pharmacy.ItemId, Cell(16, 22).OwningRoomId);

        Assert.True(Game.BuyNewProp(PropType.WaitingBench, 0));
        Prop bench = Game.CurrentProp;
        Game.MoveCurrentItemToCell(16, 25); // the pharmacy's door
        Assert.False(Game.ConfirmItemPlacement());
        Game.RevertToIdle();
        Assert.False(bench.IsRegistered);
        // Neither refused item was charged, so money is only taken when a placement is confirmed.
        Assert.Equal(money, Player.Money);
        Assert.Equal(GameState.Idle, GameStateManager.Instance.CurrentGameState);
    }

    [Fact]
    public void ACancelledMovePutsTheRoomBack()
    {
        StartPlaying();
        Assert.False(Game.StartItemMovement());
        Room pharmacy = RoomManager.GetPlacedRoomsOfType(RoomType.Pharmacy).Single();
        Tap(16, 22);
        UIController.Instance.RoomUIController.ToggleVisibility(false);
        Assert.True(Game.StartItemMovement());
        Game.MoveCurrentItemToCell(10, 18);
        // After moving and turning, the new spot is valid, but reverting without confirming puts
        // the pharmacy back at its old centre and exit and keeps it open.
        Game.RotateCurrentItem();
        Assert.True(pharmacy.IsPositionValid());
        Game.RevertToIdle();
        Assert.Same(Cell(16, 22), pharmacy.CenterCell);
        Assert.Same(Cell(16, 25), pharmacy.RoomExit);
        Assert.Equal(pharmacy.ItemId, Cell(16, 22).OwningRoomId);
        Assert.False(Cell(10, 18).IsRoomOwned);
        Assert.True(pharmacy.IsRoomOpen);
    }

    [Fact]
    public void FilthNearABinGoesIntoItUntilItIsFullAndAHalfFullBinIsWorthEmptying()
    {
        StartPlaying();
        Prop bin = PlaceNewProp(PropType.Bin, 12, 34);
        GridCell near = Cell(13, 34);
        near.Filth = GalvoviaSettings.MediumCellFilth;
        // Filth put on a cell next to a bin goes straight into the bin, so the cell stays at
        // minimum filth and the bin holds what was put on it.
        Assert.Equal(GalvoviaSettings.MinCellFilth, near.Filth);
        Assert.Equal(GalvoviaSettings.MediumCellFilth, bin.StoredFilth);

        // Half is rounded up: a capacity of 10 gives 5 and 11 gives 6, and the bin becomes worth
        // emptying from that amount.
        int half = (bin.FilthCapacity + 1) / 2;
        bin.StoredFilth = half - 1;
        Assert.False(bin.CanBeEmptied());
        bin.StoredFilth = half;
        Assert.True(bin.CanBeEmptied());
        Assert.Same(bin, FilthManager.GetFilthiestBinInRegion(near.BlockRegion));
        // The first lookup claims the bin for emptying, so asking again for the same region finds
        // no bin.
        Assert.Null(FilthManager.GetFilthiestBinInRegion(near.BlockRegion)); // claimed already

        bin.StoredFilth = bin.FilthCapacity;
        // Once the bin is full it takes no more, so the filth stays on the cell and the cell joins
        // the filthy list.
        near.Filth = GalvoviaSettings.MaxCellFilth;
        Assert.True(near.IsReallyFilthy);
        Assert.Contains(near, FilthManager.FilthyCells[near.BlockRegion]);
    }
}
