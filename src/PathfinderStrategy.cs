/// <summary>
/// Auto is set to zero explicitly, so a default or unset value means Auto.
/// </summary>
public enum PathfinderStrategy
{
    Auto = 0,
    AStar,
    Instant
}
