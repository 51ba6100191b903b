using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hospital's rooms: placed (finished) rooms, construction sites and rooms taken out into
/// storage, with the costs and times of building and upgrading.
/// </summary>
public static class RoomManager
{
    public static List<Room> PlacedRooms = new List<Room>();
    public static List<Room> ConstructionSites = new List<Room>();
    public static List<StoredRoomContainer> StoredRooms = new List<StoredRoomContainer>();

    #region Lookups

    /// <summary>
    /// Finished rooms of the type, plus its construction sites when asked.
    /// </summary>
    public static int GetPlacedRoomsCount(RoomType roomType, bool includeConstructionSites = false)
    {
        int count = PlacedRooms.FindAll(room => room.RoomType == roomType).Count;
        if (includeConstructionSites)
        {
            count += GetConstructionSitesCount(roomType);
        }
        return count;
    }

    public static List<Room> GetPlacedRoomsOfType(RoomType roomType)
    {
        return PlacedRooms.FindAll(room => room.RoomType == roomType);
    }

    public static List<Room> GetPlacedRoomsInRegion(int regionId)
    {
        return PlacedRooms.FindAll(room => room.CenterCell != null && room.CenterCell.BlockRegion == regionId);
    }

    public static int GetConstructionSitesCount(RoomType roomType)
    {
        return GetConstructionSitesOfType(roomType).Count;
    }

    public static List<Room> GetConstructionSitesOfType(RoomType roomType)
    {
        return ConstructionSites.FindAll(room => room.RoomType == roomType);
    }

    /// <summary>
    /// Looks through the placed rooms, and the construction sites when asked; null if not found.
    /// </summary>
    public static Room GetRoomById(long id, bool includeConstructionSites = false)
    {
        Room room = PlacedRooms.Find(item => item.ItemId == id);
        if (room == null && includeConstructionSites)
        {
            room = ConstructionSites.Find(item => item.ItemId == id);
        }
        return room;
    }

    /// <summary>
    /// The placed room of the type with the highest level (the first of equals); null if none.
    /// </summary>
    public static Room GetMaxLeveledRoom(RoomType roomType)
    {
        Room best = null;
        for (int i = 0; i < PlacedRooms.Count; i++)
        {
            Room room = PlacedRooms[i];
            if (room.RoomType == roomType && (best == null || room.Level > best.Level))
            {
                best = room;
            }
        }
        return best;
    }

    public static int GetStoredRoomsOfType(RoomType roomType)
    {
        return StoredRooms.FindAll(stored => stored != null && stored.RoomType == roomType).Count;
    }

    /// <summary>
    /// Keeps a room of the type and level in storage; placing a room of that type takes it back.
    /// </summary>
    public static void StoreRoom(RoomType roomType, int level)
    {
        StoredRooms.Add(new StoredRoomContainer(roomType, level));
    }

    #endregion

    #region Purchase

    /// <summary>
    /// Only one construction site at a time when the setting asks for it.
    /// </summary>
    public static bool IsConstructionAllowed()
    {
        return !GalvoviaSettings.SingleConstructionSiteAllowed || ConstructionSites.Count == 0;
    }

    /// <summary>
    /// A room fits under the limit of the player's level and is either waiting in storage or can
    /// be built (construction allowed, type unlocked, price affordable).
    /// </summary>
    public static bool CanPurchaseRoom(RoomType roomType)
    {
        int level = PlayerProfile.CurrentPlayer.Level;
        int count = GetPlacedRoomsCount(roomType, true);
        if (count >= RoomDefinition.GetAllowedRoomsForType(roomType, level))
        {
            return false;
        }
        if (GetStoredRoomsOfType(roomType) > 0)
        {
            return true;
        }
        return IsConstructionAllowed()
            && level >= RoomDefinition.GetRoomUnlockLevel(roomType)
            && PlayerProfile.CurrentPlayer.CanPay(RoomDefinition.GetRoomPrice(roomType), Currency.Regular);
    }

    #endregion

    #region Times & Costs

    /// <summary>
    /// The definition's construction time scaled by the construction timer factor, in seconds.
    /// </summary>
    public static float GetRoomConstructionTime(RoomType roomType)
    {
        return RoomDefinition.GetRoomInitialConstructionTime(roomType) * GalvoviaSettings.ConstructionTimerFactor;
    }

    /// <summary>
    /// Upgrading to the level after the given one takes the base upgrade time per level reached.
    /// </summary>
    public static float GetRoomUpgradeTime(int level)
    {
        return GalvoviaSettings.RoomUpgradeTime * (level + 1);
    }

    /// <summary>
    /// Diamonds for finishing a construction: Mul * minutes^Exp + Add, rounded up, at least 1;
    /// free within the free time.
    /// </summary>
    public static int GetRoomInstantConstructionCost(int secondsRemaining)
    {
        if (secondsRemaining <= GalvoviaSettings.InstantTimerCostFreeTime)
        {
            return 0;
        }
        float minutes = secondsRemaining / 60f;
        float cost = GalvoviaSettings.InstantConstructionCostMul * Mathf.Pow(minutes, GalvoviaSettings.InstantConstructionCostExp) + GalvoviaSettings.InstantConstructionCostAdd;
        return Mathf.Max(1, Mathf.CeilToInt(cost));
    }

    /// <summary>
    /// Diamonds for finishing an upgrade: a price per second, rounded up, at least 1; free within
    /// the free time.
    /// </summary>
    public static int GetRoomInstantUpgradeCost(float secondsRemaining)
    {
        if (secondsRemaining <= GalvoviaSettings.InstantTimerCostFreeTime)
        {
            return 0;
        }
        return Mathf.Max(1, Mathf.CeilToInt(secondsRemaining * GalvoviaSettings.InstantConstructionCostPerSecond));
    }

    /// <summary>
    /// The construction seconds the given diamonds are worth (inverse of the instant cost), at most
    /// the whole time.
    /// </summary>
    public static int GetInstantConstructionTimeForDiamonds(float originalTime, int diamonds)
    {
        float value = (diamonds - GalvoviaSettings.InstantConstructionCostAdd) / GalvoviaSettings.InstantConstructionCostMul;
        float minutes = Mathf.Pow(Mathf.Max(0f, value), 1f / GalvoviaSettings.InstantConstructionCostExp);
        return (int)Mathf.Min(originalTime, minutes * 60f);
    }

    /// <summary>
    /// The upgrade seconds the given diamonds are worth, at most the whole time.
    /// </summary>
    public static int GetInstantUpgradeTimeForDiamonds(float originalTime, int diamonds)
    {
        return (int)Mathf.Min(originalTime, diamonds / GalvoviaSettings.InstantConstructionCostPerSecond);
    }

    #endregion
}
