using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The signed-in player: name and ids, coins, diamonds, experience with the level it gives, and
/// reputation. Paying and receiving only change these values; callers update the HUD themselves.
/// Level is zero-based (level 0 is shown as 1) and always follows Experience through
/// GalvoviaSettings.PlayerLevels, the total experience needed for each level above 0.
/// </summary>
public class PlayerProfile
{
    /// <summary>
    /// Diamonds given for every level reached.
    /// </summary>
    public const int LevelUpDiamondReward = 2;

    private const string RandomNamePrefix = "Player";
    private static readonly Regex RandomNamePattern = new Regex("^" + RandomNamePrefix + "[0-9]{6}$");

    private static PlayerProfile currentPlayer;

    /// <summary>
    /// With no player loaded (a fresh local game, or after the login screen cleared it) a new,
    /// newly registered player is created on first use.
    /// </summary>
    public static PlayerProfile CurrentPlayer
    {
        get
        {
            if (currentPlayer == null)
            {
                currentPlayer = new PlayerProfile();
            }
            return currentPlayer;
        }
        set { currentPlayer = value; }
    }

    public string Name;
    public string Id;
    public string FriendlyId;
    public string HospitalID;

    public long Money;
    public long PremiumMoney;
    public int Reputation;

    public bool IsCheater;
    public bool IsPayer;
    public bool IsNewlyRegistered;
    public bool HasResetData;

    private long experience;
    public int Level { get; private set; }

    public PlayerProfile()
    {
        Name = string.Empty;
        Id = string.Empty;
        FriendlyId = string.Empty;
        HospitalID = string.Empty;
        IsNewlyRegistered = true;
    }

    /// <summary>
    /// Setting the experience directly moves the level with it but grants no level-up.
    /// </summary>
    public long Experience
    {
        get { return experience; }
        set
        {
            experience = value;
            Level = GetPlayerLevelForExp(experience);
        }
    }

    /// <summary>
    /// Makes the player from a saved or server container. The name was saved with its non-ASCII
    /// characters encoded.
    /// </summary>
    public static void InitPlayerFromServer(PlayerContainer container, bool newPlayer)
    {
        PlayerProfile player = new PlayerProfile();
        player.Name = container.PlayerName != null ? StringUtil.DecodeEncodedNonAsciiCharacters(container.PlayerName) : string.Empty;
        player.Id = container.PlayerId ?? string.Empty;
        player.FriendlyId = container.FriendlyId ?? string.Empty;
        player.HospitalID = container.HospitalId ?? string.Empty;
        player.Money = container.Money;
        player.PremiumMoney = container.PremiumMoney;
        player.Experience = container.Exp;
        player.Reputation = container.Reputation;
        player.IsPayer = container.IsPayer;
        player.IsCheater = container.IsCheater;
        player.IsNewlyRegistered = newPlayer;

        CurrentPlayer = player;
    }

    /// <summary>
    /// Gives a new player the starting values and a random name once the first hospital is built.
    /// </summary>
    public void InitNewlyRegisteredUser()
    {
        Money = GalvoviaSettings.StartingMoney;
        PremiumMoney = GalvoviaSettings.StartingPremiumMoney;
        Experience = GalvoviaSettings.StartingExp;
        Reputation = GalvoviaSettings.StartingReputation;
        HasResetData = false;

        if (string.IsNullOrEmpty(Name))
        {
            Name = RandomNamePrefix + Random.Range(0, 1000000).ToString("D6");
        }

        if (GalvoviaSettings.StartingWarehouseItemCount > 0)
        {
            for (int i = 0; i < WarehouseItemDefinition.ProducableItems.Count; i++)
            {
                Warehouse.PlayerWarehouse.AddItem(WarehouseItemDefinition.ProducableItems[i], GalvoviaSettings.StartingWarehouseItemCount);
            }
        }

        IsNewlyRegistered = false;
    }

    /// <summary>
    /// True while the player still has the name given at registration.
    /// </summary>
    public bool IsNameRandom()
    {
        return string.IsNullOrEmpty(Name) || RandomNamePattern.IsMatch(Name);
    }

    #region Currencies

    public bool CanPay(long price, Currency currency)
    {
        if (price <= 0)
        {
            return true;
        }

        if (currency == Currency.Premium)
        {
            return PremiumMoney >= price;
        }
        return Money >= price;
    }

    /// <summary>
    /// Takes the price only when the player has enough; otherwise nothing changes.
    /// </summary>
    public bool Pay(long price, Currency currency)
    {
        if (!CanPay(price, currency))
        {
            return false;
        }
        if (price <= 0)
        {
            return true;
        }

        if (currency == Currency.Premium)
        {
            PremiumMoney -= price;
        }
        else
        {
            Money -= price;
        }
        return true;
    }

    /// <summary>
    /// A negative amount takes coins away.
    /// </summary>
    public void ReceiveMoney(long amount)
    {
        Money += amount;
    }

    public void ReceivePremiumMoney(long amount)
    {
        PremiumMoney += amount;
    }

    #endregion

    #region Experience and levels

    /// <summary>
    /// Each level reached on the way pays its reward and shows the level-up popup.
    /// </summary>
    public void ReceiveExp(long amount)
    {
        if (amount <= 0)
        {
            return;
        }

        int previousLevel = Level;
        Experience = experience + amount;

        for (int level = previousLevel + 1; level <= Level; level++)
        {
            LevelReached(level);
        }

        if (Level > previousLevel && !GalvoviaSettings.IsTesting && UIController.Instance != null)
        {
            UIController.Instance.PlayerLeveledUp();
        }
    }

    private void LevelReached(int level)
    {
        ReceivePremiumMoney(LevelUpDiamondReward);
        if (!GalvoviaSettings.IsTesting && UIController.Instance != null)
        {
            UIController.Instance.PlayerReceivedPremiumMoney(LevelUpDiamondReward);
        }

        if (level == GalvoviaSettings.BlueprintStoreUnlockLevel)
        {
            BlueprintStore.Instance.BlueprintStoreBecameUnlocked();
        }

        AnalyticsManager.SendAlleTroPlayerLevelUpEvent(level);
        AnalyticsManager.SendOnlineAnalytics(AnalyticsManager.GetLevelupRatingEvent(),
            AnalyticsManager.CreateCureRateReportDictionary(level, PlayerStatsManager.GetOverallCureRate()));
    }

    public bool IsMaxLevel()
    {
        return Level >= GalvoviaSettings.PlayerLevels.Length;
    }

    /// <summary>
    /// Total experience at which the current level began; 0 for level 0.
    /// </summary>
    public long ExpRequiredForCurrentLevel()
    {
        if (Level <= 0)
        {
            return 0;
        }
        return GalvoviaSettings.PlayerLevels[Mathf.Min(Level, GalvoviaSettings.PlayerLevels.Length) - 1];
    }

    /// <summary>
    /// Total experience needed for the next level; at the top level, that level's own threshold.
    /// </summary>
    public long ExpRequiredForNextLevel()
    {
        if (IsMaxLevel())
        {
            return GalvoviaSettings.PlayerLevels[GalvoviaSettings.PlayerLevels.Length - 1];
        }
        return GalvoviaSettings.PlayerLevels[Level];
    }

    /// <summary>
    /// The number of level thresholds the experience has reached, e.g. 0 for 699 and 1 for 700.
    /// </summary>
    public static int GetPlayerLevelForExp(long exp)
    {
        int level = 0;
        while (level < GalvoviaSettings.PlayerLevels.Length && exp >= GalvoviaSettings.PlayerLevels[level])
        {
            level++;
        }
        return level;
    }

    /// <summary>
    /// The level number shown to the player: levels count from 1 on screen.
    /// </summary>
    public static int GetUserDisplayLevel(int level)
    {
        return level + 1;
    }

    /// <summary>
    /// The shown level at which rooms of this type can first be bought.
    /// </summary>
    public static int GetUserDisplayLevel(RoomType roomType)
    {
        return GetUserDisplayLevel(RoomDefinition.GetRoomUnlockLevel(roomType));
    }

    #endregion

    #region Reputation

    /// <summary>
    /// Reputation stays within the settings' limits and is only lost when the settings allow it.
    /// Reaching a new reputation rank pays its reward and shows the rank-up dialog.
    /// </summary>
    public void ReceiveReputation(int amount)
    {
        if (!PlayerReputationManager.CanGainReputation(Reputation, amount))
        {
            return;
        }

        int previousReputation = Reputation;
        Reputation = Mathf.Clamp(Reputation + amount, GalvoviaSettings.MinReputation, GalvoviaSettings.MaxReputation);

        PlayerReputationManager.ReputationChanged(previousReputation, Reputation);
    }

    #endregion
}
