/// <summary>
/// Thoughts in the order PatientThoughtManager defines them; saved as numbers with the patient.
/// The Missing* names are the comment table's spellings of the No* thoughts.
/// </summary>
public enum ThoughtType
{
    None = 0,
    NoBench,
    BadSeating,
    Drink,
    NoDrink,
    Coffee,
    NoCoffee,
    Snacks,
    NoSnacks,
    Cafe,
    NoCafe,
    KindPlayer,
    LongQueue,
    Toilet,
    NoToilet,
    FilthyFloor,
    BeautifulHospital,
    UglyHospital,
    NiceDoctor,
    UnkindDoctor,
    BadDoctor,
    WrongSpecialIllness,
    LongQueueForFood,
    LongQueueForToilet,
    LongQueueForMedical,
    GoingToToilet,
    GoingToCafe,
    GoingToDrinks,
    GoingToCoffee,
    GoingToSnacks,
    BinUnreachable,
    NiceProp,
    MissingChair = NoBench,
    MissingDrink = NoDrink,
    MissingToilet = NoToilet,
    MissingCafe = NoCafe
}
