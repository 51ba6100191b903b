/*
 * Dialog for the hospital's beauty, with data read from AestheticsNeedManager. It shows the
 * current beauty value, a card for the current level, a card for the next level (hidden at max
 * level), and the current level's bonus effects. OnShow rebuilds everything through Refresh.
 * ToggleVisibility shows or hides the attached UIElement and checks whether the beauty tutorial
 * should start when showing.
 */
using DoozyUI;
using UnityEngine;
using TMPro;

public class BeautyLevelDialog : UISingleton<BeautyLevelDialog> 
{
    public TextMeshProUGUI CurrentBeautyText;
    public BeautyLevelListItem CurrentLevelDisplay;
    public BeautyLevelListItem NextLevelDisplay;
    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI CenterInfoText;

    [SerializeField]
    private BeautyEffectsPanel beautyEffects;

    public void Refresh()
    {
        RefreshTitleText();

        RefreshCurrentBeautyLevel();
        RefreshNextBeautyLevel();
        RefreshBeautyBonusEffects();
    }

    private void RefreshTitleText()
    {
        // Unlike the other fields here, TitleText is not null-checked.
        TitleText.text = LocalizationManager.GetText("UI_BEAUTY_HEADLINE");
    }

    private void RefreshCurrentBeautyLevel()
    {
        if (CurrentBeautyText != null)
        {
            CurrentBeautyText.text = AestheticsNeedManager.Instance.HospitalBeautyValue.ToString();
        }

        if (CurrentLevelDisplay != null)
        {
            CurrentLevelDisplay.Refresh(AestheticsNeedManager.Instance.GetCurrentBeautyQualityLevelIndex());
        }
    }

    /// <summary>
    /// At max level the next card is hidden and not refreshed, and the centre text switches to the
    /// max-level message. Otherwise the card shows the level at current index + 1.
    /// </summary>
    private void RefreshNextBeautyLevel()
    {
        bool isMaxLevel = AestheticsNeedManager.Instance.IsMaxBeautyQuality();
        RefreshCenterPanelInfoText(isMaxLevel);
        
        if (NextLevelDisplay != null)
        {
            NextLevelDisplay.gameObject.SetActive(!isMaxLevel);
        }

        if (isMaxLevel)
        {
            return;
        }
        
        if (NextLevelDisplay != null)
        {
            NextLevelDisplay.Refresh(AestheticsNeedManager.Instance.GetCurrentBeautyQualityLevelIndex() + 1);
        }
    }

    private void RefreshCenterPanelInfoText(bool isMaxLevel)
    {
        if (CenterInfoText != null)
        {
            string centerInfoTrest = string.Empty;
            if (isMaxLevel)
            {
                centerInfoTrest = LocalizationManager.GetText("UI_BEAUTY_MAX_LEVEL_INFO_TEXT");
            }
            else
            {
                centerInfoTrest = LocalizationManager.GetText("UI_BEAUTY_INFO_TEXT");
            }
            CenterInfoText.text = centerInfoTrest;
        }
    }

    
    /// <summary>
    /// The effects panel always shows the current level's bonuses, not the next level's.
    /// </summary>
    private void RefreshBeautyBonusEffects()
    {
        if (beautyEffects != null)
        {
            BeautyQualityLevel currentBeautyLevel = AestheticsNeedManager.Instance.GetCurrentBeautyQualityLevel();
            beautyEffects.Refresh(currentBeautyLevel);
        }
    }

    /// <summary>
    /// The tutorial check runs only when showing, and it runs before the element is shown.
    /// </summary>
    public void ToggleVisibility(bool flag)
    {
        if(flag) TutorialActionManager.CheckBeautyTutorialStart();
        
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
