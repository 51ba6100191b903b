/// <summary>
/// Saved as a number in PropContainer.Prp, in the order PropDefinition registers the props. Invalid
/// must be 0: PropContainer clears its prop_type field to Invalid so that DefaultValueHandling.Ignore
/// leaves it out of the JSON. It names no prop of its own, since every value needs a definition
/// (PooledResourceManager sizes a model pool for each).
/// </summary>
public enum PropType
{
    VendingMachine = 0,
    Invalid = VendingMachine,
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
