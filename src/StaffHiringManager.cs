using System.Collections.Generic;

/// <summary>
/// The candidates the player can hire (doctors, nurses, handymen), renewed when the refresh timer
/// runs out.
/// </summary>
public static class StaffHiringManager
{
    public static List<StaffContainer> DoctorSelection = new List<StaffContainer>();
    public static List<StaffContainer> NurseSelection = new List<StaffContainer>();
    public static List<StaffContainer> HandymanSelection = new List<StaffContainer>();
    public static TimeObject RefreshTimer;

    /// <summary>
    /// A hospital is loaded with no candidates: its save puts its lists back, or new ones are drawn.
    /// </summary>
    public static void Clear()
    {
        DoctorSelection.Clear();
        NurseSelection.Clear();
        HandymanSelection.Clear();
        RefreshTimer = null;
    }

    public static void UpdateStep(float deltaTime)
    {
        if (RefreshTimer == null || RefreshTimer.HasFinished)
        {
            GenerateNewHiringLists();
            InitRefreshTimer();
        }
    }

    /// <summary>
    /// Starts a new refresh period; empty lists are filled at once.
    /// </summary>
    public static void InitRefreshTimer()
    {
        RefreshTimer = new TimeObject(TimeManager.Now, TimeManager.GetFutureDateTime(GalvoviaSettings.StaffListRefreshTime));
        if (DoctorSelection.Count == 0 && NurseSelection.Count == 0 && HandymanSelection.Count == 0)
        {
            GenerateNewHiringLists();
        }
    }

    public static void GenerateNewHiringLists()
    {
        DoctorSelection.Clear();
        NurseSelection.Clear();
        HandymanSelection.Clear();
        for (int i = 0; i < GalvoviaSettings.HiringListDoctors; i++)
        {
            DoctorSelection.Add(DoctorContainer.NewRandomDoctor());
            NurseSelection.Add(DoctorContainer.NewRandomNurse());
        }
        for (int i = 0; i < GalvoviaSettings.HiringListHandymen; i++)
        {
            HandymanSelection.Add(HandymanContainer.NewRandomHandyman());
        }
    }

    /// <summary>
    /// Puts a loaded candidate on the list of its type (the lists start empty for each load: Clear).
    /// </summary>
    public static void AddStaffToList(StaffContainer container)
    {
        if (container == null)
        {
            return;
        }
        List<StaffContainer> list = GetListForType(container.PersonType);
        if (!list.Contains(container))
        {
            list.Add(container);
        }
    }

    private static List<StaffContainer> GetListForType(PersonType personType)
    {
        if (personType == PersonType.Nurse)
        {
            return NurseSelection;
        }
        if (personType == PersonType.Handyman)
        {
            return HandymanSelection;
        }
        return DoctorSelection;
    }

    /// <summary>
    /// The (already paid) candidate joins the staff: it leaves the list and enters the hospital
    /// unassigned.
    /// </summary>
    public static Staff HireStaff(StaffContainer container)
    {
        if (container == null)
        {
            return null;
        }
        GetListForType(container.PersonType).Remove(container);
        if (container.ItemId <= 0)
        {
            container.ItemId = Person.IdGenerator++;
        }
        Staff staff = container.CreateStaffFromContainer(false);
        if (staff != null)
        {
            staff.EnterHospital();
        }
        return staff;
    }
}
