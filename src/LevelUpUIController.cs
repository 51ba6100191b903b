using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;
using System.Linq;

/// <summary>
/// Level-up popup that lists the rooms and props unlocked at the player's new level.
/// </summary>
public class LevelUpUIController : MonoBehaviour
{
    public GameObject UnlockedItemsList;
    List<SimpleItemDisplayCard> itemCards;

    public TextMeshProUGUI PanelHeader;
    public TextMeshProUGUI ButtonGreat;

    // flag
    public bool IsShown;

    private void Awake()
    {
        // Preinit all currently available item slots
        itemCards = new List<SimpleItemDisplayCard>();

        // A fixed pool of ten cards; any unlocks past the tenth are not shown.
        for (int i = 0; i < 10; i++)
        {
            GameObject itemCardGameObject = Instantiate(ResourcesManager.Instance.SimpleDisplayCardPrefab,
                UnlockedItemsList.transform.position, Quaternion.identity);
            itemCardGameObject.transform.SetParent(UnlockedItemsList.transform, false);

            SimpleItemDisplayCard itemCard = itemCardGameObject.GetComponent<SimpleItemDisplayCard>();
            itemCards.Add(itemCard);
        }

        IsShown = false;
    }

    public void Refresh()
    {
        int currentLevel = PlayerProfile.CurrentPlayer.Level;


        if (PanelHeader != null)
        {
            PanelHeader.text = string.Format(LocalizationManager.GetText("LEVELUP_UI_CONGRATS_TEXT"),
                PlayerProfile.GetUserDisplayLevel(currentLevel));
        }

        if (ButtonGreat != null)
        {
            ButtonGreat.text = LocalizationManager.GetText("GENERIC_GREAT_TEXT");
        }

        // Get all items unlocks for level, show it one by one. 
        if (UnlockedItemsList != null)
        {
            List<RoomType> roomTierUnlocksAtLevel = RoomDefinition.GetRoomsWhichUnlockAtLevel(currentLevel);
            List<PropType> propsWhichUnlocksAtLevel = PropDefinition.GetPropsWhichUnlockAtLevel(currentLevel);

            int itemsCreated = 0;

            // Rooms fill the pool first, then props take whatever slots are left.
            bool shouldShowRoomIcon = (roomTierUnlocksAtLevel != null);

            if (shouldShowRoomIcon)
            {
                for (int i = 0; i < roomTierUnlocksAtLevel.Count && itemsCreated < itemCards.Count; i++)
                {
                    int roomTier = RoomDefinition.AllowedRoomsForLevel(roomTierUnlocksAtLevel[i], currentLevel);
                    // Tier 1 means the room can be bought now; other tiers show as an upgrade of a
                    // room the player may already have.
                    bool isPurchasable = (roomTier == 1);

                    SimpleItemDisplayCard itemCard = itemCards[itemsCreated++];
                    itemCard.Init(RoomDefinition.GetRoomIcon(roomTierUnlocksAtLevel[i]),
                        RoomDefinition.GetRoomName(roomTierUnlocksAtLevel[i]), isPurchasable, !isPurchasable);
                }
            }

            bool shouldShowProps = (propsWhichUnlocksAtLevel != null);

            if (shouldShowProps)
            {
                for (int i = 0; i < propsWhichUnlocksAtLevel.Count && itemsCreated < itemCards.Count; i++)
                {
                    // make sure this prop can be purchased in the game in some tier
                    if (PropDefinition.PurchasableProps.Contains(propsWhichUnlocksAtLevel[i]) == false)
                    {
                        continue;
                    }

                    SimpleItemDisplayCard itemCard = itemCards[itemsCreated++];

                    // get prop info
                    int tier = PropDefinition.GetPropVariationWhichUnlocksAtLevel(propsWhichUnlocksAtLevel[i], currentLevel);

                    Sprite propIcon = PropDefinition.GetPropIcon(propsWhichUnlocksAtLevel[i], tier);
                    string name = PropDefinition.GetPropName(propsWhichUnlocksAtLevel[i], tier);

                    itemCard.Init(propIcon, name, true, false);
                }
            }

            // Disable empty leftover item cards for which content wasnt revealed
            for (; itemsCreated < itemCards.Count; itemsCreated++)
            {
                SimpleItemDisplayCard itemCard = itemCards[itemsCreated];
                itemCard.gameObject.SetActive(false);
            }

            ToggleVisibility(true);
        }
    }

    static string[] doozyElements = new string[]
    {
            "levelup_black_mask",
            "levelup_title_big",
            "levelup_top_text",
            "levelup_unlocked_items",
            "levelup_confirm_button"
    };

    public void ToggleVisibility(bool flag)
    {
        // UIManager level-up part
        for (int i = 0; i < doozyElements.Length; i++)
        {
            UIUtil.ShowHideUiElement(doozyElements[i], flag);
        }

        // make sure player level dialog is hidden
        if (flag)
        {
            // The level dialog and this popup must not be open at the same time.
            UIController.Instance.PlayerLevelDialog.ToggleVisibility(false);
        }
    }

    // Called from UI onShow-onHide properties.
    public void OnShow()
    {
        UIController.Instance.ShouldShowDelayedLevelUp = false;
        IsShown = true;
    }

    public void OnHide()
    {
        CheckUnlockedGameplay();
        IsShown = false;
    }

    /// <summary>
    /// Only one follow-up runs per level up; the first matching level wins, so the rate dialog and
    /// daily streak panel are not offered on unlock levels.
    /// </summary>
    private void CheckUnlockedGameplay()
    {
        // check if we should see special patient (ambulance or emergency)
        int currentLevel = PlayerProfile.CurrentPlayer.Level;

        if (currentLevel == GalvoviaSettings.AmbulanceUnlockLevel)
        {
            SpecialPatientGenerator.AmbulanceBecameUnlocked();
        }
        else if (currentLevel == GalvoviaSettings.HelicopterUnlockLevel)
        {
            TutorialActionManager.CheckVIPTutorialStart();
        }
        else if (currentLevel == 3)    // lvl3 unlocks the name change dialog
        {
            UIController.Instance.PlayerNameDialog.ZoomToDialog();
        }
        else if (currentLevel == 12)    // lvl 12 unlocks research feature
        {
            // show tutorial dialog for the Research.
            TutorialActionManager.CheckResearchTutorialStart();

        } 
        // show rate game dialog from level 8 on. if not shown, then if daily reward is available show it.
        // players can only see 1 dialog on their level up
        else if(currentLevel >= 8 && RateGameUIController.Instance.TryShowDialog())
        {
        }
        else if(DailyLoginManager.Instance.IsRewardAvailableForClaiming)
        {
            UIController.Instance.DailyStreakUIPanel.ToggleVisibility(true);
        }
    }
}
