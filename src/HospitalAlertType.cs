/// <summary>
/// The kinds of advisor alert that each HospitalAlert is tagged with.
/// </summary>
public enum HospitalAlertType
{
    AmbulanceAvailable,
    StaffUnhappy,
    WarehouseOverflow,
    LowHospitalBeauty,
    RenameHospital,
    VisitPaintShop,
    PatientDied,
    ResearchUnlocked,
    VIPUnlocked
}
