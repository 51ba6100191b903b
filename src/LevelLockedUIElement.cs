using UnityEngine;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Base class for a ui element that is locked based off of player level
/// </summary>
public class LevelLockedUIElement : MonoBehaviour
{
    /// <summary>
    /// The level required to unlock this UI element
    /// </summary>
    [SerializeField]
    private int requiredLevel;

    /// <summary>
    /// The tutorial index required to unlock this UI element
    /// </summary>
    [SerializeField]
    private int requiredTutorialId;

    /// <summary>
    /// The tutorial frame required to unlock this UI element
    /// </summary>
    [SerializeField]
    private int requiredTutorialFrame;

    [SerializeField]
    private bool tutorialMustBeActive;

    /// <summary>
    /// Register self with level locked manager
    /// </summary>
    private void Start()
    {
        LevelLockedUIManager.Instance.AddLevelLockedUIElement(this);
    }

    /// <summary>
    /// Updates the lock state of UI element
    /// </summary>
    public void UpdateStep()
    {
        var isActive = gameObject.activeSelf;
        // SetActive is called only when the state differs, since this runs every fixed step.
        if (isActive != IsUnlocked())
        {
            gameObject.SetActive(IsUnlocked());
        }
    }

    /// <summary>
    /// Figures out whether the ui element should be locked or not
    /// </summary>
    /// <returns><c>true</c> if this instance is unlocked; otherwise, <c>false</c>.</returns>
    public bool IsUnlocked()
    {
        // Level is checked first; a low level locks regardless of tutorial progress.
        var playerLevel = PlayerProfile.CurrentPlayer.Level;
        if (playerLevel < GetUnlockLevel())
        {
            return false;
        }

        var currentTutorialId = TutorialManager.Instance.CurrentTutorialIndex;
        if (currentTutorialId < requiredTutorialId)
        {
            return false;
        }
        else if (currentTutorialId == requiredTutorialId)
        {
            if (tutorialMustBeActive && !TutorialManager.Instance.IsGuidedTutorialActive)
            {
                return false;
            }
            var currentTutorialFrame = TutorialManager.Instance.CurrentTutorialFrame;
            return currentTutorialFrame >= requiredTutorialFrame;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Gives back required level.  Can be overridden by child if level unlock number should be based off something different
    /// </summary>
    /// <returns>The unlock level.</returns>
    public virtual int GetUnlockLevel()
    {
        return requiredLevel;
    }
}
