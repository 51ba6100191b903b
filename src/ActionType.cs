/// <summary>
/// Kind of a recorded player analytics action. No action is recorded yet, so only None exists.
/// </summary>
public enum ActionType
{
    None
}
