using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the hired staff by type and works out the numbers of their work: doctor checks, handyman
/// times and supplies. Created on first use.
/// </summary>
public class StaffManager
{
    private static StaffManager instance;

    public static StaffManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StaffManager();
            }
            return instance;
        }
    }

    private Dictionary<PersonType, List<Staff>> staffMembers = new Dictionary<PersonType, List<Staff>>();

    #region Members

    public void AddStaffMember(Staff staff)
    {
        if (staff == null)
        {
            return;
        }
        List<Staff> members = GetStaffMembersOfType(staff.PersonType);
        if (!members.Contains(staff))
        {
            members.Add(staff);
        }
    }

    public void RemoveStaffMember(Staff staff)
    {
        foreach (List<Staff> members in staffMembers.Values)
        {
            members.Remove(staff);
        }
    }

    /// <summary>
    /// The live list of hired members of the type (never null).
    /// </summary>
    public List<Staff> GetStaffMembersOfType(PersonType personType)
    {
        List<Staff> members;
        if (!staffMembers.TryGetValue(personType, out members))
        {
            members = new List<Staff>();
            staffMembers[personType] = members;
        }
        return members;
    }

    /// <summary>
    /// Members with a room who are not leaving.
    /// </summary>
    public List<Staff> GetActiveStaffMembersOfType(PersonType personType)
    {
        return GetStaffMembersOfType(personType).FindAll(staff => staff.AssignedRoom != null && !staff.IsFired());
    }

    /// <summary>
    /// Members without a room who are not leaving.
    /// </summary>
    public List<Staff> GetInactiveStaffMembersOfType(PersonType personType)
    {
        return GetStaffMembersOfType(personType).FindAll(staff => staff.AssignedRoom == null && !staff.IsFired());
    }

    /// <summary>
    /// The members who may be put in a room of the type: unassigned ones first, then the others.
    /// </summary>
    public List<Staff> GetStaffSelectionListForRoom(RoomType roomType)
    {
        PersonType personType;
        if (roomType == RoomType.HandymanCloset)
        {
            personType = PersonType.Handyman;
        }
        else
        {
            personType = RoomDefinition.GetIsRoomDoctorNurse(roomType) ? PersonType.Nurse : PersonType.Doctor;
        }
        List<Staff> selection = GetInactiveStaffMembersOfType(personType);
        selection.AddRange(GetActiveStaffMembersOfType(personType));
        return selection;
    }

    public int GetUnhappyStaffCount()
    {
        int count = 0;
        foreach (List<Staff> members in staffMembers.Values)
        {
            for (int i = 0; i < members.Count; i++)
            {
                if (members[i].IsUnhappy && !members[i].IsFired())
                {
                    count++;
                }
            }
        }
        return count;
    }

    public void ScatterPatientsAroundGridItem(GridItem item)
    {
        List<Person> people = new List<Person>();
        foreach (List<Staff> members in staffMembers.Values)
        {
            for (int i = 0; i < members.Count; i++)
            {
                people.Add(members[i]);
            }
        }
        PersonManager.ScatterPeopleAroundGridItem(item, people);
    }

    #endregion

    #region Work numbers

    /// <summary>
    /// Share of the attribute range an attribute reaches: 0 at the minimum, 1 at the maximum.
    /// </summary>
    private static float AttributeRatio(float attribute)
    {
        return Mathf.Clamp01((attribute - GalvoviaSettings.MinStaffAttribute) / (GalvoviaSettings.MaxStaffAttribute - GalvoviaSettings.MinStaffAttribute));
    }

    /// <summary>
    /// Health a doctor's treatment gives: from MinDoctorHealthGain to MaxDoctorHealthGain with the
    /// skill, varied by up to a quarter either way.
    /// </summary>
    public int DoctorSkillCheck(int skill)
    {
        float gain = Mathf.Lerp(GalvoviaSettings.MinDoctorHealthGain, GalvoviaSettings.MaxDoctorHealthGain, AttributeRatio(skill));
        gain *= Random.Range(0.75f, 1.25f);
        return Mathf.RoundToInt(gain);
    }

    /// <summary>
    /// How the patient found the doctor: 1 nice, 0 nothing to say, -1 unkind, -2 bad. A charisma
    /// roll against a random draw over the attribute range.
    /// </summary>
    public int DoctorCharismaCheck(int charisma)
    {
        float roll = Random.Range(GalvoviaSettings.MinDoctorCharismaHappinessGain, GalvoviaSettings.MaxDoctorCharismaHappinessGain);
        float difference = charisma - roll;
        float range = GalvoviaSettings.MaxDoctorCharismaHappinessGain - GalvoviaSettings.MinDoctorCharismaHappinessGain;
        if (difference >= range * 0.25f)
        {
            return 1;
        }
        if (difference <= -range * 0.75f)
        {
            return -2;
        }
        if (difference <= -range * 0.5f)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Seconds to clean a cell: up to MaxHandymanCellCleanTime for the filthiest cell, halved at
    /// the best skill.
    /// </summary>
    public float GetCleaningTime(float skill, int filth)
    {
        float filthRatio = Mathf.Clamp01((float)filth / GalvoviaSettings.MaxCellFilth);
        return GalvoviaSettings.MaxHandymanCellCleanTime * filthRatio * (1f - 0.5f * AttributeRatio(skill));
    }

    /// <summary>
    /// Seconds to fix a room: from MaxHandymanFixingTime at the lowest skill to
    /// MinHandymanFixingTime at the best, plus the patience given.
    /// </summary>
    public float GetFixingTime(float skill, float patience)
    {
        return Mathf.Lerp(GalvoviaSettings.MaxHandymanFixingTime, GalvoviaSettings.MinHandymanFixingTime, AttributeRatio(skill)) + patience;
    }

    public float GetResupplyTime()
    {
        return GalvoviaSettings.HandymanResupplyTime;
    }

    /// <summary>
    /// The base supplies plus one for every 10 points of stamina.
    /// </summary>
    public int GetMaxSupplies(int stamina)
    {
        return GalvoviaSettings.BaseHandymanSupplies + stamina / 10;
    }

    /// <summary>
    /// Diamonds to end a staff member's rest now: the rest time left times the staff-room or
    /// walking rate, rounded up.
    /// </summary>
    public static int GetInstantTreatmentCost(float remainingTime, Staff staff)
    {
        if (remainingTime <= 0f)
        {
            return 0;
        }
        bool inStaffRoom = staff != null && staff.CurrentTargetRoom != null && staff.CurrentTargetRoom.RoomType == RoomType.StaffRoom;
        float rate = inStaffRoom ? GalvoviaSettings.InstantRestingCostPerSecondStaffRoom : GalvoviaSettings.InstantRestingCostPerSecondRoaming;
        return Mathf.Max(1, Mathf.CeilToInt(remainingTime * rate));
    }

    #endregion
}
