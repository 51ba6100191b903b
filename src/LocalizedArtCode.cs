/// <summary>
/// None is zero, the default value; the others follow as one to three.
/// </summary>
public enum LocalizedArtCode
{
    None,
    LevelUp,
    GreatJob,
    QuestComplete
}
