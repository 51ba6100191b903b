/// <summary>
/// An animation state for a person; NONE is its only value.
/// </summary>
public enum PersonAnimState
{
    NONE
}
