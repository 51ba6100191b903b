/*
 * Holds a staff member's saved state in two forms. One is the compact Stats and Status arrays,
 * which are what PrepareContainerForSave leaves to be serialized. The other is a set of named
 * nullable fields, which InitPerson copies onto a Staff object. UpdateLoadedContainer links the
 * two: it fills the named fields from the arrays when the arrays exist, or builds the arrays from
 * the named fields when they don't. It must run before InitPerson, or every stat reaches the
 * object as zero. Static helpers roll random stats for a new staff member from a level-based point
 * budget, and GetStaffCost derives a repeatable price from those stats and the name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Hospital staff data container that stores the cross-platform identification, variable data and state data required for being able to reconstruct the current state of the hospital staff object on any platform.
/// </summary>
public abstract class StaffContainer : PersonContainer
{
    /// <summary>
    /// Array of statistics for the staff member. Index 0 is Skill, index 1 is Charisma and index 2 is stamina without <see cref="GalvoviaSettings.BaseStaminaBonus"/>.
    /// </summary>
    [JsonProperty("stats")]
    public int[] Stats;

    /// <summary>
    /// Array of status values for the staff member. Index 0 is model variation, index 1 is whether the staff is active or not and index 2 is the energy value.
    /// </summary>
    [JsonProperty("status")]
    public int[] Status;

    /// <summary>
    /// The Id of the room the staff member is assigned to.
    /// </summary>
    [JsonProperty("assigned_room_id", NullValueHandling = NullValueHandling.Ignore)]
    public long? AssignedRoomId;

    /// <summary>
    /// The tick time the current rest timer will end.
    /// </summary>
    [JsonProperty("rest_end_time", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public long RestEndTime;

    /// <summary>
    /// List of equipment the staff has. May be null !
    /// </summary>
    [JsonProperty("equipment", NullValueHandling = NullValueHandling.Ignore)]
    public List<EquipmentContainer> Equipment;
        
    /// <summary>
    /// These keyed fields stay null unless they were read from JSON or filled by
    /// UpdateLoadedContainer. They are nulled again before saving, so NullValueHandling.Ignore
    /// leaves them out of the output.
    /// </summary>
    [JsonProperty("skill", NullValueHandling = NullValueHandling.Ignore)]
    private int? skill = null;

    [JsonProperty("charisma", NullValueHandling = NullValueHandling.Ignore)]
    private int? charisma = null;

    [JsonProperty("stamina", NullValueHandling = NullValueHandling.Ignore)]
    private int? stamina = null;

    [JsonProperty("model_variation", NullValueHandling = NullValueHandling.Ignore)]
    private int? modelVariation = null;

    [JsonProperty("is_active", NullValueHandling = NullValueHandling.Ignore)]
    public bool? IsActive = null;

    [JsonProperty("energy", NullValueHandling = NullValueHandling.Ignore)]
    private int? currentEnergy = null;

    /// <summary>
    /// Stamina is modified on initialization with the stamina bonus.
    /// </summary>
    [JsonIgnore]
    public int Stamina
    {
        get
        {
            // The stored stamina leaves out the base bonus, which is added only here. A stored 4
            // with a bonus of 2 reads as 6.
            return stamina.GetValueOrDefault() + GalvoviaSettings.BaseStaminaBonus;
        }
    }

    /// <summary>
    /// Refers to staffs skill meter.
    /// </summary>
    [JsonIgnore]
    public int Skill
    {
        get
        {
            return skill.GetValueOrDefault();
        }

        protected set
        {
            skill = value;
        }
    }

    /// <summary>
    /// Refers to staffs charisma meter.
    /// </summary>
    [JsonIgnore]
    public int Charisma
    {
        get
        {
            return charisma.GetValueOrDefault();
        }

        protected set
        {
            charisma = value;
        }
    }

    /// <summary>
    /// Refers to uniforms variation.
    /// </summary>
    [JsonIgnore]
    public int ModelVariation
    {
        get
        {
            return modelVariation.GetValueOrDefault();
        }

        protected set
        {
            modelVariation = value;
        }
    }
    
    /// <summary>
    /// Refers to how much energy the staff has left.
    /// </summary>
    [JsonIgnore]
    public int CurrentEnergy
    {
        get
        {
            return currentEnergy.GetValueOrDefault();
        }
        protected set
        {
            currentEnergy = value;
        }
    }

    /// <summary>
    /// The type of person this container belongs to.
    /// </summary>
    public abstract PersonType PersonType { get; }

    /// <summary>
    /// Subclasses build their concrete Staff type from this container.
    /// </summary>
    public abstract Staff CreateStaffFromContainer(bool loadedFromServer);

    /// <summary>
    /// Json.NET calls this constructor before it copies the JSON values over these defaults. Any
    /// value that is present in the data replaces the full happiness and the random variation.
    /// </summary>
    [JsonConstructor]
    public StaffContainer() : base()
    {
        Happiness = (int)GalvoviaSettings.MaxStaffHappiness;
        // The integer Range excludes its upper bound, so the variation is 0 to 3.
        ModelVariation = UnityEngine.Random.Range(0, 4);

        Equipment = null;
        AssignedRoomId = null;
        RestEndTime = 0;
    }

    /// <summary>
    /// Runs the Person capture first, then records only the array forms. The named fields stay null
    /// until UpdateLoadedContainer copies the arrays into them.
    /// </summary>
    public StaffContainer(Staff staff) : base(staff)
    {
        if (staff == null)
        {
            return;
        }
                
        Stats = new int[3];
        Stats[0] = staff.Skill;
        Stats[1] = staff.Charisma;
        // The bonus is removed so that adding it back in the Stamina property restores the same
        // total.
        Stats[2] = staff.Stamina - GalvoviaSettings.BaseStaminaBonus;

        Status = new int[3];
        Status[0] = staff.ModelVariation;
        // Stores 1 if the staff member has an assigned room and 0 if not.
        Status[1] = Convert.ToInt32(staff.AssignedRoom != null);
        Status[2] = (int)staff.CurrentEnergy;

        if (staff.AssignedRoom != null)
        {
            AssignedRoomId = staff.AssignedRoom.ItemId;
        }

        if(staff.RestTimer != null)
        {
            // Saved as a Unix timestamp. A value of 0 means no rest timer, and
            // DefaultValueHandling.Ignore omits 0 from the JSON.
            RestEndTime = TimeManager.DateTimeToUnixTimeStamp(staff.RestTimer.EndTime);

        }
        else
        {
            RestEndTime = 0;
        }

        if (staff.EquipmentSlots != null)
        {
            Equipment = new List<EquipmentContainer>();
            for (int i = 0; i < staff.EquipmentSlots.Count; i++)
            {
                // Empty slots are skipped, so list positions don't match slot positions.
                if (staff.EquipmentSlots[i].HasEquipment())
                {
                    Equipment.Add(new EquipmentContainer(staff.EquipmentSlots[i].GetCurrentEquipment()));
                }
            }
        }

        // An empty list becomes null so the equipment key is left out of the serialized data.
        if(Equipment != null && Equipment.Count == 0)
        {
            Equipment = null;
        }
    }
    
    /// <summary>
    /// Initializes a staff member object using this container.
    /// </summary>
    /// <param name="person">Staff member object to initialize from this container.</param>
    public override void InitPerson(Person person)
    {
        // The base call runs first; it sets the identity, cell, targets and name. The staff-only
        // steps below are skipped for a null person or one that isn't a Staff.
        base.InitPerson(person);

        if(person == null)
        {
            return;
        }

        Staff staff = person as Staff;
        if(staff == null)
        {
            return;
        }

        // Equipment is applied through the subclass hook before the stats are assigned.
        InitStaffEquipment(staff);

        staff.Charisma = charisma.GetValueOrDefault();
        staff.Skill = skill.GetValueOrDefault();
        staff.Stamina = stamina.GetValueOrDefault();
        staff.ModelVariation = modelVariation.GetValueOrDefault();
        staff.CurrentEnergy = currentEnergy.GetValueOrDefault();

        // The material swap happens only after the variation and other stats are set, and only
        // when a model controller exists.
        if (staff.ModelController != null)
        {
            staff.ModelController.ReplaceModelMaterial();
        }
    }

    protected abstract void InitStaffEquipment(Staff staff);

    public virtual int GetPortraitIndex()
    {
        return 0;
    }

    /// <summary>
    /// Each stat starts at a floor based on the level, and the rest of the budget is split randomly
    /// among them. GetMinStaffAttribute and GetStaffDistributionPoints each roll their own random
    /// level, so the floor and the budget come from separate draws.
    /// </summary>
    public static void AssignRandomStaffStats(StaffContainer container, int staffMemberLevel)
    {
        if(container == null)
        {
            return;
        }
        int minStat = GetMinStaffAttribute(staffMemberLevel);

        int stamina = minStat;
        int skill = minStat;
        int charisma = minStat;

        int statPoints = GetStaffDistributionPoints(staffMemberLevel);

        // Example: a floor of 5 and a budget of 24 leave 9 points to hand out.
        int pointsLeft = statPoints - stamina - skill - charisma;

        if (pointsLeft > 0)
        {
            int maxAmount = GalvoviaSettings.MaxStaffAttribute - minStat; //how much a single stat can have maximum
            int[] distributedPoints = DistributePointsRandomly(pointsLeft, 3, maxAmount);
            if (distributedPoints == null || distributedPoints.Length < 3)
            {
                Debug.LogError("Error distributing " + pointsLeft + " points for new staff member!");
            }
            else
            {
                stamina += distributedPoints[0];
                skill += distributedPoints[1];
                // Charisma gets only half of its random share, rounded down. Shares of 4, 3 and 2
                // give stamina 9, skill 8 and charisma 6.
                charisma += distributedPoints[2] / 2; //Charisma penalty
            }
        }
        
        // Charisma loses 1 point, then 1 more for each threshold passed above levels 5, 10 and 17,
        // for at most 4 in total. At level 12 the 6 drops to 3 before clamping.
        charisma--;

        if(staffMemberLevel > 5)
        {
            charisma--;
        }
        if (staffMemberLevel > 10)
        {
            charisma--;
        }
        if (staffMemberLevel > 17)
        {
            charisma--;
        }

        // Stamina is capped at the maximum minus the bonus, so the Stamina property, which adds
        // the bonus back, never passes the maximum attribute.
        container.stamina = Mathf.Clamp(stamina, GalvoviaSettings.MinStaffAttribute, GalvoviaSettings.MaxStaffAttribute - GalvoviaSettings.BaseStaminaBonus);
        container.Skill = Mathf.Clamp(skill, GalvoviaSettings.MinStaffAttribute, GalvoviaSettings.MaxStaffAttribute);
        container.Charisma = Mathf.Clamp(charisma, GalvoviaSettings.MinStaffAttribute, GalvoviaSettings.MaxStaffAttribute);
    }

    /// <summary>
    /// Returns null for a negative point total or stat count. Each stat before the last draws a
    /// random amount, and the last stat takes whatever is left. Stats after the points run out stay
    /// 0.
    /// </summary>
    public static int[] DistributePointsRandomly(int points, int statsCount, int maxStat)
    {
        if(points < 0 || statsCount < 0)
        {
            return null;
        }
        int[] stats = new int[statsCount];
        int pointLeft = points;

        int limit;

        if (maxStat > points)
        {
            limit = 1;
        }
        else
        {
            // The lower bound for each draw comes from the budget minus one stat's maximum, split
            // across the other stats. With 20 points, 3 stats and a maximum of 8, the limit is 6,
            // so the first two draws are 6 or 7 and the last stat gets the remainder, 6 to 8.
            limit = (points - maxStat) / (statsCount - 1);
        }

        for (int i = 0; i < statsCount; i++)
        {
            stats[i] = 0;
            if (pointLeft <= 0)
            {
                continue;
            }
            int randAmount;
            if (i == statsCount - 1)
            {
                randAmount = pointLeft;
            }
            else
            {
                // The integer Range excludes its upper bound. With a limit of 1 and 9 points left,
                // the draw is 1 to 8.
                randAmount = UnityEngine.Random.Range(limit, Mathf.Min(pointLeft, maxStat));
            }
            stats[i] = randAmount;
            pointLeft -= randAmount;
        }
        return stats;
    }

    /// <summary>
    /// Returns a quarter of a freshly rolled budget, but never less than the minimum attribute.
    /// </summary>
    public static int GetMinStaffAttribute(int playerLevel)
    {
        int staffDistributionPoints = GetStaffDistributionPoints(playerLevel);
        if (staffDistributionPoints < 0)
        {
            return GalvoviaSettings.MinStaffAttribute;
        }
        return Mathf.Max(GalvoviaSettings.MinStaffAttribute, (staffDistributionPoints / 4));
    }

    /// <summary>
    /// A negative level returns the minimum budget. Otherwise the budget grows in a straight line
    /// from the minimum to the maximum across the player levels.
    /// </summary>
    public static int GetStaffDistributionPoints(int staffMemberLevel)
    {
        if(staffMemberLevel < 0)
        {
            return GalvoviaSettings.MinStaffDistributionPoints;
        }
        
        int maxLevel = GalvoviaSettings.PlayerLevels.Length - 1;

        float increment = (float) (GalvoviaSettings.MaxStaffDistributionPoints - GalvoviaSettings.MinStaffDistributionPoints) / (float)maxLevel;

        // The integer Range draws from five levels below, but no lower than 1, up to two levels
        // above. For level 10 that is 5 to 12.
        int staffLevel = UnityEngine.Random.Range(Mathf.Max(1, staffMemberLevel - 5), staffMemberLevel + 3);
        // A draw of two levels above is moved down to one above. That caps the range at level plus
        // one and makes that value twice as likely.
        if(staffLevel == staffMemberLevel + 2)
        {
            staffLevel--;
        }

        // Example: a minimum of 10, a maximum of 70 and 31 player levels give an increment of 2. A
        // staff level of 11 then gives ceil(10 + 22) = 32.
        return Mathf.CeilToInt(GalvoviaSettings.MinStaffDistributionPoints + increment * staffLevel);
    }

    public virtual string GetName()
    {
        return Name;
    }

    public virtual int GetStaffCost()
    {
        // Uses the stored stamina without the bonus.
        int attributePoints = stamina.GetValueOrDefault() + Skill + Charisma;
        float multiplier = GalvoviaSettings.StaffCostPerAttributePoint;
        float quadratic = multiplier * attributePoints;
        quadratic = Mathf.Pow(quadratic, 2);
        // The squared price is rounded down to a multiple of 25. With 30 points and a multiplier
        // of 2 that is 60 squared, or 3600.
        quadratic -= quadratic % 25;

        // The seed depends only on the stats and the first character of the name. The same stats
        // and name give the same random offset on every call, so the price stays stable.
        int seedNumber = stamina.GetValueOrDefault() * 3 + Skill * 2 + Charisma;

        if(Name != null)
        {
            seedNumber += Name[0];
        }

        System.Random random = new System.Random(seedNumber);

        int halfPoints = attributePoints / 2;

        // Next excludes its upper bound. With 30 points the offset is a multiple of 5 from -75 to
        // 70.
        int randomValue = random.Next(-halfPoints, halfPoints) * 5;

        quadratic += randomValue;
        

        // The cost never goes below the minimum staff cost, however large a negative offset is.
        quadratic = Mathf.Max(quadratic, GalvoviaSettings.MinStaffMemberCost);
        
        return (int)quadratic;
    }

    public virtual Currency GetStaffCurrency()
    {

        return Currency.Regular;
    }

    public override void UpdateLoadedContainer()
    {
        base.UpdateLoadedContainer();

        // Builds the arrays from the named fields when the loaded data had none. When the arrays
        // are present, they fill the named fields instead.
        if (Stats == null)
        {
            Stats = new int[3];
            Stats[0] = skill.GetValueOrDefault();
            Stats[1] = charisma.GetValueOrDefault();
            Stats[2] = stamina.GetValueOrDefault();
        }
        else
        {
            skill = Stats[0];
            charisma = Stats[1];
            stamina = Stats[2];
        }

        if (Status == null)
        {
            Status = new int[3];
            Status[0] = modelVariation.GetValueOrDefault();
            Status[1] = Convert.ToInt32(IsActive.GetValueOrDefault());
            Status[2] = currentEnergy.GetValueOrDefault();
        }
        else
        {
            modelVariation = Status[0];
            // Any nonzero value counts as active.
            IsActive = Convert.ToBoolean(Status[1]);
            currentEnergy = Status[2];
        }
    }

    public override void PrepareContainerForSave()
    {
        base.PrepareContainerForSave();

        // Clears the named fields so only the Stats and Status arrays are serialized.
        // UpdateLoadedContainer must run again before InitPerson can read real values.
        skill = null;
        charisma = null;
        stamina = null;
        modelVariation = null;
        IsActive = null;
        currentEnergy = null;
    }

    /// <summary>
    /// The portrait is looked up by person type, gender and the subclass portrait index.
    /// </summary>
    public override Sprite GetPortrait()
    {
        return PersonManager.GetStaffPortrait(PersonType, Gender, GetPortraitIndex());
    }

}
