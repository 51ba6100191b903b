/// <summary>
/// Leagues button needs a special level locked component that derives its value
/// from a level locked data container singleton
/// </summary>
public class LevelLockedLeaguesButton : LevelLockedUIElement
{
    public override int GetUnlockLevel()
    {
        // Without a league manager the button has no level gate.
        if (LeagueManager.Instance != null)
        {
            return LeagueManager.Instance.MinLeaguePlayerLevel;
        }
        else
        {
            return 0;
        }
    }
}
