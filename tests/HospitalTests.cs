/*
 * Drives the game through its own UI and checks state kept across play. One test restores a
 * hospital after quitting, with the hour away simulated during load; the other buys a block region
 * only once the player's level unlocks it, at its exact price.
 */
using Xunit;

public class HospitalTests : GameTest
{
    [Fact]
    public void TheAutosavedHospitalComesBackAfterARestartWithTheTimeAway()
    {
        OpenStaffedHospital();
        string name = PlayerProfile.CurrentPlayer.Name;
        PlayerProfile.CurrentPlayer.Pay(1000, Currency.Regular);
        Program.Run(30f);
        // Spent just before quitting: leaving the app saves it too.
        PlayerProfile.CurrentPlayer.Pay(1000, Currency.Regular);
        long money = PlayerProfile.CurrentPlayer.Money;

        Restart();
        // This is set after the restart but before login, so the loaded hospital counts an hour
        // away; the range asserted below leaves room for the seconds the test itself takes.
        long anHourAgo = TimeManager.DateTimeToUnixTimeStamp(System.DateTime.UtcNow) - 3600;
        PlayerPrefsManager.SetLocalLogoutTimestamp(anHourAgo.ToString());
        LocalLogin();
        Assert.Equal(name, PlayerProfile.CurrentPlayer.Name);
        Assert.Equal(money, PlayerProfile.CurrentPlayer.Money);
        // These are the starting reception, the GP and the staffed pharmacy.
        Assert.Equal(3, RoomManager.PlacedRooms.Count);
        Assert.InRange(HospitalTimeSimulator.GetSecondsToSimulate(), 3599f, 3700f);
        // Past the tutorials, the hour away was played through while the hospital loaded.
        Assert.True(HospitalTimeSimulator.PatientsAdmitted > 0);
        Assert.True(HospitalTimeSimulator.PatientsCured + HospitalTimeSimulator.PatientsCureFailed > 0);
    }

    [Fact]
    public void BuyingABlockRegionTakesItsPriceAndOpensItsBlocks()
    {
        StartGame();
        LocalLogin();
        var blocks = BlockManager.Instance;
        Assert.False(blocks.IsBlockRegionLevelUnlocked(1));
        PurchaseBlockPanel.Instance.Refresh(1);
        PurchaseBlockPanel.Instance.PurchaseButtonClicked();
        // At the starting level the region is locked, so the click buys nothing.
        Assert.All(blocks.GetBlocksInRegion(1), b => Assert.False(b.IsOpen));

        PlayerProfile.CurrentPlayer.ReceiveExp(20000);
        long money = PlayerProfile.CurrentPlayer.Money;
        int price = blocks.GetBlockRegionPrice(1);
        PurchaseBlockPanel.Instance.Refresh(1);
        PurchaseBlockPanel.Instance.PurchaseButtonClicked();
        Assert.Equal(money - price, PlayerProfile.CurrentPlayer.Money);
        Assert.All(blocks.GetBlocksInRegion(1), b => Assert.True(b.IsOpen));
        // A region already bought can't be bought again.
        Assert.False(blocks.PurchaseBlockRegion(1));
    }
}
