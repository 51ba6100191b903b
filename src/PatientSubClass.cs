/// <summary>
/// The subclasses ResourceOptions gives art to, then those IllnessManager gives illnesses to, each in
/// its table's order.
/// </summary>
public enum PatientSubClass
{
    None,
    RegularMale,
    RegularFemale,
    OldMale,
    OldFemale,
    UpperMiddleMale,
    UpperMiddleFemale,
    RichFemale,
    RichMale,
    VipFemale,
    VipMale,
    GerdMale,
    ErectileDisfunctionMale,
    OedipusComplexMale,
    AdhdMale,
    SickMan,
    VIP,
    MidLife,
    Elder
}
