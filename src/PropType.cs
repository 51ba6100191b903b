/// <summary>
/// Saved as a number in PropContainer.Prp, in the order PropDefinition registers the props. Invalid
/// must stay 0: PropContainer clears its prop_type field to Invalid so that DefaultValueHandling.Ignore
/// leaves it out of the JSON.
/// </summary>
public enum PropType
{
    Invalid = 0,
    VendingMachine,
    WaitingBench,
    Statue,
    LobbyDesk,
    Plant,
    Bin,
    ConstructionSite,
    GPCenterProp,
    ORLCenterProp,
    MRICenterProp,
    ORCenterProp,
    PharmacyCenterProp,
    PulmoCenterProp,
    LabCenterProp,
    XRayCenterProp,
    InfirmaryCenterProp,
    CardioCenterProp,
    HandyCenterProp,
    StaffRoomCenterProp,
    ToiletCenterProp,
    CafeCenterProp,
    PsychiatristCenterProp,
    WardCenterProp,
    GastrologistCenterProp,
    UltrasoundCenterProp,
    OphtamologyCenterProp,
    DermatologyCenterProp,
    CTCenterProp,
    LaserCenterProp
}
