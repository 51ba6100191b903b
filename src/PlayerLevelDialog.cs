/*
 * Fills the player-level dialog with three parts: the level title, an experience bar for progress
 * within the current level, and cards listing what the next level unlocks (or a max-level panel
 * instead). Refresh runs these three parts in that order, and OnShow calls it. The unlock cards
 * are not created here; Awake collects the ones already placed under NextLevelUnlocksPanel, so
 * their count caps how many unlocks can be listed. Showing the dialog hides the main left and
 * right buttons, and hiding it restores them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class PlayerLevelDialog : MonoBehaviour
{
    public TextMeshProUGUI CurrentLevelTitle;
    public TextMeshProUGUI ExperienceToNextHeadline;
    public TextMeshProUGUI UnlockedAtNextHeadline;
    public TextMeshProUGUI MaxLevelReachedText;
    public LoaderBarWithIcon PlayerExpProgressBar;

    public GameObject NextLevelUnlocksPanel;
    /// <summary>
    /// Fixed set of cards gathered in Awake. Rooms are filled in first and props after them, and
    /// unused cards are hidden.
    /// </summary>
    List<SimpleItemDisplayCard> NextLevelUnlocks;
    
    public GameObject MaxLevelInfoPanel;

    private void Awake()
    {
        NextLevelUnlocks = new List<SimpleItemDisplayCard>();
        // GetComponentsInChildren skips inactive children by default, so cards that are disabled
        // when Awake runs are never collected.
        NextLevelUnlocks.AddRange(NextLevelUnlocksPanel.GetComponentsInChildren<SimpleItemDisplayCard>());
    }

    public void Refresh()
    {
        RefreshCurrentLevelTitle();
        RefreshExpBar();
        RefreshExpUnlockables();
    }

    private void RefreshCurrentLevelTitle()
    {
        if (CurrentLevelTitle != null)
        {
            string levelTitle = string.Format(LocalizationManager.GetText("LEVEL_TEXT"), 
                PlayerProfile.GetUserDisplayLevel(PlayerProfile.CurrentPlayer.Level));
            CurrentLevelTitle.text = levelTitle;
        }

        // Both headlines are set even when CurrentLevelTitle is not assigned.
        ExperienceToNextHeadline.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("UI_PLAYERLEVEL_XPTONEXT_TEXT"));
        UnlockedAtNextHeadline.text = UIUtil.GetColoredText(Constants.HexColorYellow, LocalizationManager.GetText("UI_PLAYERLEVEL_UNLOCKEDNEXT_TEXT"));
    }

    /// <summary>
    /// Refreshes the bar with player's current exp
    /// </summary>
    public void RefreshExpBar()
    {
        // The bar keeps its previous fill and text while the game loop reports that updates should
        // not run.
        if (GameLoopController.ShouldRunUpdate() == false)
        {
            return;
        }

        if (PlayerExpProgressBar != null)
        {
            float fill;
            string progressText;

            if (PlayerProfile.CurrentPlayer.IsMaxLevel() == false)
            {
                long currentExp = PlayerProfile.CurrentPlayer.Experience;
                long currentLevelExp = PlayerProfile.CurrentPlayer.ExpRequiredForCurrentLevel();
                long nextLevelExp = PlayerProfile.CurrentPlayer.ExpRequiredForNextLevel();

                progressText = string.Format("{0} / {1}", currentExp, nextLevelExp);
                // Example: the level starts at 1000 exp, the next at 1500, and the player has
                // 1200. The text reads 1200 / 1500, using total exp, while the fill is 200 / 500 =
                // 0.4, using progress within the level.
                fill = (float)(currentExp - currentLevelExp) / (float)(nextLevelExp - currentLevelExp);
            }
            else
            {
                progressText = LocalizationManager.GetText("HOSPITAL_MAXLEVEL_TEXT");
                // At max level the bar is shown full with a localized label instead of numbers.
                fill = 1;
            }

            PlayerExpProgressBar.ChangeBarFill(fill);
            PlayerExpProgressBar.ChangeText(progressText);
        }
    }

    private void RefreshExpUnlockables()
    {
        bool isMaxLevel = PlayerProfile.CurrentPlayer.IsMaxLevel();
        // Exactly one of the two panels is active: the unlock list below max level, the info panel
        // at max level.
        NextLevelUnlocksPanel.gameObject.SetActive(isMaxLevel == false);
        MaxLevelInfoPanel.gameObject.SetActive(isMaxLevel);

        if (isMaxLevel)
        {
            MaxLevelReachedText.text = LocalizationManager.GetText("LEVELUP_UI_MAXLEVEL_TEXT");
        }
        else
        {
            int nextLevel = PlayerProfile.CurrentPlayer.Level + 1;

            List<RoomType> roomTierUnlocksAtLevel = RoomDefinition.GetRoomsWhichUnlockAtLevel(nextLevel);
            List<PropType> propsWhichUnlocksAtLevel = PropDefinition.GetPropsWhichUnlockAtLevel(nextLevel);

            // Both lists are read for the next level, not the current one, so the dialog previews
            // upcoming unlocks.
            int totalUnlockCount = propsWhichUnlocksAtLevel.Count + roomTierUnlocksAtLevel.Count;
            int i = 0;

            int roomIndex = 0;
            int propIndex = 0;

            Sprite icon = null;
            string name = string.Empty;

            // Rooms are shown first, then props.
            for (; i < totalUnlockCount && i < NextLevelUnlocks.Count; i++)
            {
                if (roomIndex < roomTierUnlocksAtLevel.Count)
                {
                    icon = RoomDefinition.GetRoomIcon(roomTierUnlocksAtLevel[roomIndex]);
                    name = RoomDefinition.GetRoomName(roomTierUnlocksAtLevel[roomIndex]);
                    NextLevelUnlocks[i].Init(icon, name, true, false);
                    roomIndex++;
                }
                else if (propIndex < propsWhichUnlocksAtLevel.Count)
                {
                    // A prop can have several tiers, so the tier that unlocks at nextLevel picks
                    // the icon and name.
                    int tier = PropDefinition.GetPropVariationWhichUnlocksAtLevel(propsWhichUnlocksAtLevel[propIndex], nextLevel);
                    icon = PropDefinition.GetPropIcon(propsWhichUnlocksAtLevel[propIndex], tier);
                    name = PropDefinition.GetPropName(propsWhichUnlocksAtLevel[propIndex], tier);
                    NextLevelUnlocks[i].Init(icon, name, true, false);
                    propIndex++;
                }
            }

            // Slots left after the last unlock are hidden, so a level with fewer unlocks shows
            // fewer cards.
            for (; i < NextLevelUnlocks.Count; i++)
            {
                if (NextLevelUnlocks[i] != null)
                {
                    NextLevelUnlocks[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public void ToggleVisibility(bool flag)
    {
        // If guided tutorial is active, show/hide will be handled from there
        if (TutorialManager.Instance.IsGuidedTutorialActive)
        {
            return;
        }

        UIUtil.ShowHideUiElement(GetComponent<UIElement>(), flag);
    }

    public void OnShow()
    {
        // Side buttons are hidden while the dialog is open and restored in OnHide.
        UIController.Instance.ToggleMainLeftRightButtons(false);

        Refresh();
    }

    public void OnHide()
    {
        UIController.Instance.ToggleMainLeftRightButtons(true);
    }
}
