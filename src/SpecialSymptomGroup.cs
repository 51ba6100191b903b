/// <summary>
/// SpecialSymptomManager groups symptoms under Type1..Type7, ResourcesManager loads the icons under
/// the body part names and the advisor keys its lines under Body_*; the three spellings name the same
/// groups (Type1 holds the head symptoms, Type2 the lab ones, and so on), so they share values.
/// </summary>
public enum SpecialSymptomGroup
{
    None = 0,
    Head = 1,
    Lab,
    Chest,
    General,
    Abdomen,
    Temperature,
    Throat,
    Type1 = Head,
    Type2 = Lab,
    Type3 = Chest,
    Type4 = General,
    Type5 = Abdomen,
    Type6 = Temperature,
    Type7 = Throat,
    Body_Head = Head,
    Body_Lab = Lab,
    Body_Chest = Chest,
    Body_General = General,
    Body_Abdomen = Abdomen,
    Body_Temp = Temperature
}
