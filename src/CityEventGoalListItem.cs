/*
 * Shows one event goal row: name, description, point value, item or patient image, a progress bar
 * toward the next tier, and buttons to hand over a stored item or jump to where the goal can be
 * worked on. Refresh stores the goal and fills every part. FixedUpdate then keeps redrawing only
 * the progress bar while the game loop allows updates. Giving an item reports it to
 * CityEventManager, removes one unit from the warehouse, redraws the row and has the leaderboard
 * recompute the player's score.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CityEventGoalListItem : MonoBehaviour {
    [SerializeField] Image GoalItemImage;
    [SerializeField] Image GoalPatientImage;
    [SerializeField] TextMeshProUGUI GoalName;
    [SerializeField] TextMeshProUGUI GoalDesc;
    [SerializeField] TextMeshProUGUI GoalValue;
    [SerializeField] LoaderBarWithIcon GoalStatsBar;
    [SerializeField] GameObject GiveItemGoalPanel;
    [SerializeField] TextMeshProUGUI ItemStoredLabel;
    [SerializeField] Button GiveItemButton;
    [SerializeField] Button GoToButton;
    [SerializeField] TextMeshProUGUI GoToButtonLabel;

    /// <summary>
    /// Cached in Awake, and only when a give button is assigned.
    /// </summary>
    Image giveItemButtonImage;
    /// <summary>
    /// Stays null until Refresh is called; while it is null, FixedUpdate does nothing.
    /// </summary>
    CityEventGoal currentGoal;

    void Awake() {
        if(GiveItemButton != null) {
            giveItemButtonImage = GiveItemButton.GetComponent<Image>();
        }
    }

    void RefreshLocalizedLabels() {
        if(GoToButtonLabel != null) {
            string gotoButtonLabelText = LocalizationManager.GetText("UI_STAFFSELECTION_BUTTON_GOTO_TEXT");
            GoToButtonLabel.text = gotoButtonLabelText;
        }
    }

    /// <summary>
    /// A null goal is still stored, which stops the FixedUpdate redraws, but the labels keep their
    /// previous content.
    /// </summary>
    public void Refresh(CityEventGoal goal) {
        currentGoal = goal;
        if(currentGoal == null) {
            return;
        }
        RefreshGoalName(currentGoal);
        RefreshGoalDesc(currentGoal);
        RefreshGoalValue(currentGoal);
        RefreshGoalImage(currentGoal);
        RefreshGoalStatsBar(currentGoal);
        RefreshGiveItemPanel(currentGoal);
        RefreshGoToButton(currentGoal);
    }

    /// <summary>
    /// The bar is redrawn every physics step so that progress shows without a full Refresh, but
    /// only while GameLoopController permits updates.
    /// </summary>
    void FixedUpdate() {
        if(currentGoal == null || !GameLoopController.ShouldRunUpdate()) {
            return;
        }

        RefreshGoalStatsBar(currentGoal);
    }

    void RefreshGoalName(CityEventGoal goal) {
        if(GoalName != null) {
            string goalNameString = goal.GetGoalName();
            GoalName.text = goalNameString;
        }
    }

    void RefreshGoalDesc(CityEventGoal goal) {
        if(GoalDesc != null) {
            string goalDescString = goal.GetGoalDesc();
            GoalDesc.text = goalDescString;
        }
    }

    void RefreshGoalValue(CityEventGoal goal) {
        if(GoalValue != null) {
            // A GoalValue of 25 is shown as "+25".
            string goalValueString = string.Format("+{0}", goal.GoalValue);
            GoalValue.text = goalValueString;
        }
    }

    void RefreshGoalImage(CityEventGoal goal) {
        if(GoalItemImage !=  null) {
            // The item image and the patient image are toggled independently, and both take their
            // sprite from GetGoalSprite.
            bool hasItem = goal.TargetItem != WarehouseItemType.NONE;
            GoalItemImage.gameObject.SetActive(hasItem);
            if(hasItem) {
                Sprite goalImage = goal.GetGoalSprite();
                GoalItemImage.sprite = goalImage;
            }
        }
        if(GoalPatientImage != null) {
            bool hasIllness = goal.TargetIllness != IllnessType.None;
            GoalPatientImage.gameObject.SetActive(hasIllness);
            if(hasIllness) {
                Sprite goalImage = goal.GetGoalSprite();
                GoalPatientImage.sprite = goalImage;
            }
        }
    }


    /// <summary>
    /// The tier is chosen from TimesScored, and the fill is the times scored over that tier's
    /// target. For example, 3 scored against a target of 10 gives a 0.3 fill and the text "3/10"
    /// followed by the goal name. The title shows the bonus points for that tier with a trophy
    /// icon. This reads CityEventManager.CurrentEvent, so a current event must exist.
    /// </summary>
    void RefreshGoalStatsBar(CityEventGoal goal) {
        if(GoalStatsBar != null) {
            int times = goal.TimesScored;
            int targetTier = CityEventManager.CurrentEvent.GetGoalTargetTier(goal.TimesScored);
            int tierTargetScore = CityEventManager.CurrentEvent.GetGoalTierTargetScore(targetTier);
            int tierBonusPoints = CityEventManager.CurrentEvent.GetGoalTierBonusPoints(goal.GoalValue, targetTier);
            GoalStatsBar.ChangeBarFill((float)times/(float)tierTargetScore);
            string statsString = string.Format("{0}/{1} {2}", times, tierTargetScore, goal.GetGoalName());
            GoalStatsBar.ChangeText(statsString);
            string bonusPointsString = string.Format(LocalizationManager.GetText("UI_EVENTS_NEXT_BONUS_TEXT") + " {0} {1}", tierBonusPoints, UIUtil.GetInlineIcon(UIUtil.IconType.Trophy));
            GoalStatsBar.ChangeTitleText(bonusPointsString);
        }
    }


    void RefreshGiveItemPanel(CityEventGoal goal) {
        if(GiveItemGoalPanel != null) {
            // The panel appears only for item goals, and only while the manager responds to player
            // actions. The give button depends solely on having at least one unit stored.
            bool showGiveItemPanel = goal.TargetItem != WarehouseItemType.NONE && CityEventManager.ShouldRespondToPlayerActions();
            GiveItemGoalPanel.SetActive(showGiveItemPanel);
        }
        bool hasItem = Warehouse.PlayerWarehouse.GetItemStocks(goal.TargetItem) > 0;
        if(GiveItemButton != null) {
            GiveItemButton.gameObject.SetActive(hasItem);
        }

        if(ItemStoredLabel != null) {
            int storedItemTotal = Warehouse.PlayerWarehouse.GetItemStocks(goal.TargetItem);
            string itemStoreLabelString = string.Format(LocalizationManager.GetText("ROOM_MISC_STORED_TEXT"), storedItemTotal);
            ItemStoredLabel.text = itemStoreLabelString;
        }
    }

    public void RefreshGoToButton(CityEventGoal goal) {
        if(GoToButton != null) {
            // The go-to button appears when the goal action can't be performed right now and the
            // manager responds to player actions.
            bool canGoTo = !goal.CanPerformGoalAction() && CityEventManager.ShouldRespondToPlayerActions();
            GoToButton.gameObject.SetActive(canGoTo);
        }
    }

    /// <summary>
    /// Stock is checked again at click time. The manager is notified before the unit is removed.
    /// Refresh then reads the new stock, so the button hides once the last unit is gone. Finally
    /// the leaderboard score is recomputed from the manager's current score.
    /// </summary>
    public void OnGiveItemButtonClick() {
        if(currentGoal.TargetItem == WarehouseItemType.NONE) {
            return;
        }
        if (Warehouse.PlayerWarehouse.GetItemStocks(currentGoal.TargetItem) > 0) {
            CityEventManager.ItemGiven(currentGoal.TargetItem);
            Warehouse.PlayerWarehouse.RemoveItem(currentGoal.TargetItem, 1);
            Refresh(currentGoal);
            UIController.Instance.CityEventsPanel.EventLeaderboardPanel.RefreshLeaderboardScore();
        }
    }

    /// <summary>
    /// The events panel is closed first. Item goals open the warehouse production view, illness
    /// goals open the city UI, and any other goal only closes the panel.
    /// </summary>
    public void OnGoToButtonClick() {
        UIController.Instance.CityEventsPanel.ToggleVisibility(false);
        if(currentGoal.TargetItem != WarehouseItemType.NONE) {
            UIController.Instance.WarehouseShopController.ToggleVisibility(true);
            UIController.Instance.WarehouseShopController.ToggleProductionPanel(true);
            UIController.Instance.WarehouseShopController.Refresh();

        }
        else if(currentGoal.TargetIllness != IllnessType.None) {
            UIController.Instance.CityUIController.ToggleVisibility(true);
        }
    }

    public void ToggleVisibility(bool flag) {
        gameObject.SetActive(flag);
    }

}
