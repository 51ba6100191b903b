/// <summary>
/// In the order ResourceOptions maps the models to their folders.
/// </summary>
public enum PatientModelType
{
    RegularMale,
    BlackFemale,
    WalkerGrandma,
    WheelchairGrandpa,
    AsianHipster,
    WhiteFemale,
    RichAsianFemale,
    Arab,
    AsianPsy,
    Madonna,
    Usain,
    AsianHipsterSunglasses,
    AsianSchoolgirl,
    BlackFemaleGlasses,
    WalkerGrandmaBun,
    RegularMaleBuff,
    RegularMaleHat,
    WheelchairGrandpaShortHair,
    WheelchairGrandpaGlassesHair,
    RichAsianFemaleShortHair
}
