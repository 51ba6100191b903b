/*
 * Collects the research tree nodes under researchTreeParent, gives each one the same click
 * handler, and on show refreshes every node and the title. Clicking a node that is not yet
 * discovered fills the info panel with that recipe; clicks on discovered nodes are dropped.
 * Refresh needs the node list that Start builds, so it depends on Start having run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ResearchTreePanel : MonoBehaviour
{
    [SerializeField]
    private GameObject researchTreeParent;

    #region Private members

    private List<ResearchTreeListItem> researchTreeItems;

    [SerializeField]
    private ResearchItemInfoPanel ResearchInfoPanel;

    /// <summary>
    /// Title text
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI titleText;


    #endregion Private members

    #region MonoBehaviour methods

    /// <summary>
    /// On Start
    /// </summary>
	private void Start()
    {
        // Only nodes active at Start are collected, since inactive children are skipped by
        // default; nodes added later are not picked up.
        ResearchTreeListItem[] tmpItems = researchTreeParent.GetComponentsInChildren<ResearchTreeListItem>();
        researchTreeItems = new List<ResearchTreeListItem>(tmpItems);
        Action<ResearchCraftType> addedOnClick = (ResearchCraftType craftType) =>
        {
            ResearchTreeItemClicked(craftType);
        };

        for (int i = 0; i < researchTreeItems.Count; i++)
        {
            researchTreeItems[i].AddOnClickAction(addedOnClick);
        }
    }
    #endregion MonoBehaviour methods

    #region Public methods

    public void Refresh()
    {
        RefreshResearchTree();
        // Refreshing also makes the panel visible and sets the localized title in yellow.
        ToggleVisibility(true);
        titleText.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("UI_RESEARCH_TITLE_TEXT"));
    }

    /// <summary>
    /// Refresh items
    /// </summary>
    private void RefreshResearchTree()
    {
        for (int i = 0; i < researchTreeItems.Count; i++)
        {
            researchTreeItems[i].Refresh();
        }
    }

    /// <summary>
    /// Research tree item clicked
    /// </summary>
    public void ResearchTreeItemClicked(ResearchCraftType craftType)
    {
        bool isDiscovered = ResearchCraftManager.Instance.IsRecipeDiscovered(craftType);
        if (isDiscovered)
        {
            return;
        }

        ResearchInfoPanel.Refresh(craftType);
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
        // The info panel is closed on both show and hide, so it opens only after a node is
        // clicked.
        ResearchInfoPanel.ToggleVisibility(false);
        Refresh();
    }

    /// <summary>
    /// Raised when screen is hidden 
    /// </summary>
    public void OnHide()
    {
        ResearchInfoPanel.ToggleVisibility(false);
    }

    #endregion Public methods
}
