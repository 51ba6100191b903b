/// <summary>
/// Saved as a number (RoomContainer), in the order RoomDefinition registers the rooms; None is 0, the
/// value a missing saved type loads as. NONE is the other spelling of None. PharmaFactory, Treatment
/// and Recovery have no RoomDefinition.
/// </summary>
public enum RoomType
{
    None = 0,
    NONE = None,
    GP,
    ORL,
    MRI,
    Pharmacy,
    Lab,
    Pulmo,
    XRay,
    Toilet,
    HandymanCloset,
    Cafe,
    StaffRoom,
    OperatingRoom,
    TreatmentRoom,
    Cardiologist,
    Ward,
    Psychologist,
    Gastro,
    Reception,
    Laser,
    CT,
    Ophtamology,
    Dermatology,
    Ultrasound,
    PharmaFactory,
    Treatment,
    Recovery
}
