/*
 * Card and scroller cell for a single beauty quality level. It shows the level's icon, a glow for
 * very good levels, name, description, required beauty and bonus effects. Refresh looks the level
 * up by index and returns without changes for an index that has no level, so the card keeps
 * whatever it showed before. Every display field is optional and skipped when unassigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BeautyLevelListItem : EnhancedUI.EnhancedScroller.EnhancedScrollerCellView
{
    [SerializeField]
    private Image levelIcon;
    [SerializeField]
    private Image iconGlow;
    [SerializeField]
    private TextMeshProUGUI yourLevelTitle;
    /// <summary>
    /// Set per card instance rather than derived from the index. It picks the "next level" header
    /// instead of "your level".
    /// </summary>
    [SerializeField]
    private bool isNextLevelTitle;
    [SerializeField]
    private TextMeshProUGUI levelName;
    [SerializeField]
    private TextMeshProUGUI levelDesc;
    [SerializeField]
    private TextMeshProUGUI levelReqBeauty;
    [SerializeField]
    private BeautyEffectsPanel levelEffects;

    public void Refresh(int beautyLevelIndex)
    {
        BeautyQualityLevel beautyLevel = AestheticsDefinition.GetBeautyQualityLevel(beautyLevelIndex);
        if (beautyLevel == null)
        {
            return;
        }
        
        // Refresh icons
        RefreshLevelIcon(beautyLevel.GetIcon());
        RefreshIconGlow(beautyLevel.IsVeryGood);
        
        // Texts
        RefreshLevelName(beautyLevel.GetName());
        RefreshLevelDesc(beautyLevel.GetDescription());
        RefreshYourLevelTitle();

        // Beauty requirement
        int beautyLevelRequirement = AestheticsNeedManager.Instance.GetBeautyLevelReqBeauty(beautyLevel);
        RefreshLevelRequiredBeauty(beautyLevelRequirement);
        
        // Effects
        RefreshLevelEffects(beautyLevel);
    }
    
    private void RefreshLevelIcon(Sprite icon)
    {
        if (levelIcon != null)
        {
            levelIcon.sprite = icon;
        }
    }

    private void RefreshIconGlow(bool showGlow)
    {
        if (iconGlow != null)
        {
            iconGlow.gameObject.SetActive(showGlow);
        }
    }

    private void RefreshLevelName(string name)
    {
        if (levelName != null)
        {
            levelName.text = name;
        }
    }

    private void RefreshLevelDesc(string desc)
    {
        if (levelDesc != null)
        {
            levelDesc.text = desc;
        }
    }

    private void RefreshLevelRequiredBeauty(int reqBeauty)
    {
        if (levelReqBeauty != null)
        {
            levelReqBeauty.text = reqBeauty.ToString();
        }
    }

    private void RefreshLevelEffects(BeautyQualityLevel beautyLevel)
    {
        if (levelEffects != null)
        {
            levelEffects.Refresh(beautyLevel);
        }
    }

    /// <summary>
    /// When unassigned, the header is left untouched.
    /// </summary>
    private void RefreshYourLevelTitle()
    {
        if (yourLevelTitle == null) return;

        if (isNextLevelTitle)
        {
            yourLevelTitle.text = LocalizationManager.GetText("GENERIC_NEXTLEVEL_TEXT");
        }
        else
        {
            yourLevelTitle.text = LocalizationManager.GetText("GENERIC_YOURLEVEL_TEXT");
        }
    }
}
