/*
 * Switches the research screen between three states: locked, the guessing panel while a research
 * is running, and the research tree otherwise. Showing the screen culls the camera's view; hiding
 * it closes both panels and restores the camera cull mask.
 */
using UnityEngine;

public class ResearchUIController : MonoBehaviour
{
    public GameObject WorldResearchButton;
    public CraftingGuessUIController CraftingGuessPanel;
    public CraftingResearchLockedPanel LockedPanel;

    [SerializeField]
    private ResearchTreePanel ResearchTreePanel;

    #region Public methods

    public void Refresh()
    {
        // When research is locked, the whole screen is hidden and the camera is not culled.
        bool IsResearchLocked = LockedPanel.RefreshResearchLockedPanel();
        if (IsResearchLocked)
        {
            ToggleVisibility(false);
        }
        else
        {
            CameraManager.Instance.CullEverything();

            bool isResearching = ResearchCraftManager.Instance.IsResearchUnderway();
            CraftingGuessPanel.ToggleVisibility(isResearching);
            // Exactly one of the guess panel and the tree is shown, chosen by whether a research
            // is underway.
            ResearchTreePanel.ToggleVisibility(!isResearching);
        }
    }

    /// <summary>
    /// On Research world button clicked
    /// </summary>
    public void ResearchWorldButtonClicked()
    {
        // If the research tutorial starts instead, the screen is not opened.
        if (TutorialActionManager.CheckResearchTutorialStart())
        {
            return;
        }

        ToggleVisibility(true);
    }

    /// <summary>
    /// Toggle visibility
    /// </summary>
    /// <param name="flag"></param>
    public void ToggleVisibility(bool flag)
    {
        var myElement = GetComponent<DoozyUI.UIElement>();

        UIUtil.ShowHideUiElement(myElement, flag);
    }

    /// <summary>
    /// Raix screen is shown
    /// </summary>
    public void OnShow()
    {
        Refresh();
    }

    /// <summary>
    /// Raised when screen is hidden 
    /// </summary>
    public void OnHide()
    {
        CraftingGuessPanel.ToggleVisibility(false);
        ResearchTreePanel.ToggleVisibility(false);
        CameraManager.Instance.ResetCameraCullMask();
    }

    #endregion Public methods
}
