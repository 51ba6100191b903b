/*
 * Singleton panel that hosts the scrolling beauty levels list. OnShow reloads the list, scrolls it
 * near the player's current level and sets the localized title.
 */
using DoozyUI;
using UnityEngine;
using TMPro;

public class BeautyLevelsListPanel : UISingleton<BeautyLevelsListPanel> 
{
    [SerializeField]
    private BeautyLevelsListController beautyLevelsList;
    
    [SerializeField]
    private TextMeshProUGUI TitleText;

    public void Refresh()
    {
        int currentBeautyLevelIndex = AestheticsNeedManager.Instance.GetCurrentBeautyQualityLevelIndex();

        if (beautyLevelsList != null)
        {
            // Targets the row before the current level. For example, current level 3 jumps to row
            // 2.
            beautyLevelsList.ReloadViewWithScroll(currentBeautyLevelIndex - 1);
        }

        TitleText.text = LocalizationManager.GetText("UI_BEAUTY_LEVELS_HEADLINE");
    }

    public void ToggleVisibility(bool flag)
    {
        UIElement thisUiElement = GetComponent<UIElement>();
        UIUtil.ShowHideUiElement(thisUiElement, flag);
    }

    public void OnShow()
    {
        Refresh();
    }
    
    public void OnHide()
    {
        
    }
}
