/*
 * Describes one illness: localization keys for its name and description, its health numbers, the
 * rooms a patient must visit and the warehouse items that cure it. The constructor replaces null
 * room and cure lists with empty ones. Helpers read these lists to pick the treatment room, to
 * test a cure and, through RoomManager, to find rooms not yet placed. A nested comparer treats two
 * illnesses as equal by IllnessType alone.
 */
using System;
using System.Collections.Generic;

public class Illness
{
    private string nameKey;
    private string descriptionKey;
    public int RequiredReputation;
    public int AverageStartingHealth;
    public float HealthLossAmount = 1f;
    public float HealthLossInterval;
    public IllnessClass IllnessClass = IllnessClass.Regular;

    public List<RoomType> RoomsToVisit;
    public IllnessType IllnessType;

    public List<WarehouseItemType> EffectiveCures;

    public Illness(string name, string description,
        IllnessType type, int startingHealth, float healthLossTime, float healthLossAmount, int requiredReputation,
        List<RoomType> roomsToVisit = null, List<WarehouseItemType> effectiveCures = null, IllnessClass illnessClass = IllnessClass.Regular)
    {
        Name = name;
        Description = description;
        IllnessType = type;
        AverageStartingHealth = startingHealth;
        HealthLossInterval = healthLossTime;
        HealthLossAmount = healthLossAmount;

        RequiredReputation = requiredReputation;
        RoomsToVisit = roomsToVisit;

        if(RoomsToVisit == null)
        {
            RoomsToVisit = new List<RoomType>();
        }

        EffectiveCures = effectiveCures;
        if (EffectiveCures == null)
        {
            EffectiveCures = new List<WarehouseItemType>();
        }

        IllnessClass = illnessClass;
    }

    /// <summary>
    /// The setter stores a localization key and the getter returns the translated text, so reading
    /// Name after assigning x gives the text for key x, not x.
    /// </summary>
    public string Name
    {
        get { return LocalizationManager.GetText(nameKey); }
        set { nameKey = value; }
    }

    public string Description
    {
        get { return LocalizationManager.GetText(descriptionKey); }
        set { descriptionKey = value; }
    }

    /// <summary>
    /// The last room in RoomsToVisit is the treatment room, and an empty list falls back to
    /// Pharmacy; for rooms [A, B] this returns B.
    /// </summary>
    public virtual RoomType TreatmentRoomType
    {
        get
        {
            if (RoomsToVisit == null || RoomsToVisit.IsEmpty())
                return RoomType.Pharmacy;
            else
                return RoomsToVisit[RoomsToVisit.Count - 1];
        }
    }

    public virtual bool CanBeCured()
    {
        return true;
    }

    public bool IsCureEffective(WarehouseItemType itemType)
    {
        if (EffectiveCures == null)
            return false;
        else
            return EffectiveCures.Contains(itemType);
    }

    /// <summary>
    /// Collects each entry of RoomsToVisit for which RoomManager reports zero placed rooms; a type
    /// listed twice and missing appears twice.
    /// </summary>
    public List<RoomType> GetMissingRooms()
    {
        List<RoomType> missingRooms = new List<RoomType>();
        if (RoomsToVisit == null)
            return missingRooms;

        for (int i = 0; i < RoomsToVisit.Count; i++)
        {
            RoomType roomType = RoomsToVisit[i];
            int roomCount = RoomManager.GetPlacedRoomsCount(roomType);
            if (roomCount <= 0)
            {
                missingRooms.Add(roomType);
            }
        }
        return missingRooms;
    }

    public class IllnessComparer : IEqualityComparer<Illness>
    {
        /// <summary>
        /// Two illnesses with the same IllnessType match even when their other fields differ; the
        /// hash is the enum's integer value, which keeps it consistent with Equals.
        /// </summary>
        public bool Equals(Illness x, Illness y)
        {
            return x.IllnessType == y.IllnessType;
        }

        public int GetHashCode(Illness obj)
        {
            return (int) obj.IllnessType;
        }
    }
}
