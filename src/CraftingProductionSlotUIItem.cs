using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// This class is responsible for the UI of a production slot in the crafting store.
/// </summary>
public class CraftingProductionSlotUIItem : WarehouseProductionSlotUIItem
{
    [SerializeField] private TextMeshProUGUI instantText;
    public GameObject SlotLockedObject;
    public TextMeshProUGUI UnlockNewSlotCostText;
    public GameObject SlotUnlockedObject;
    
    /// <summary>
    /// The action of the delegate
    /// After we press something, we will launch this action
    /// </summary>
    private System.Action onClickAction;

    /// <summary>
    /// Both the claim and the instant buttons route to the same action.
    /// </summary>
    private void Awake()
    {
        // Add on click listener for claim button.
        var claimBtn = ClaimTextPanel.GetComponent<Button>();
        if (claimBtn != null)
        {
            claimBtn.onClick.AddListener(OnClick);
        }

        // Add on click listener for instant button.
        var instantBtn = InstantButtonPanel.GetComponent<Button>();
        if (instantBtn != null)
        {
            instantBtn.onClick.AddListener(OnClick);
        }
    }
    
    /// <summary>
    /// Refresh localized texts in UI elements.
    /// </summary>
    public override void RefreshLocalizedLabels()
    {
        EmptySlotText.text = LocalizationManager.GetText("UI_CRAFTING_SLOT_READY_TEXT");
        instantText.text = LocalizationManager.GetText("GENERIC_INFO_INSTANT_ACTION_INFO");
        if (ClaimItemText != null)
        {
            ClaimItemText.text = LocalizationManager.GetText("UI_CRAFTING_SLOT_COLLECT_TEXT");
        }
    }

    /// <summary>
    /// Refresh the slots and unlock new slot button before calling the internal update.
    /// </summary>
    protected override void UpdateStep()
    {
        RefreshSlotDisplay();
        RefreshUnlockNewSlotButton();
        base.UpdateStep();
    }

    /// <summary>
    /// Shows the locked slot object when there is no production slot,
    /// and the unlocked slot object otherwise.
    /// </summary>
    private void RefreshSlotDisplay()
    {
        // A null production slot means the slot is not yet bought.
        bool shouldBeLocked = productionSlot == null;

        if (SlotLockedObject != null)
        {
            SlotLockedObject.gameObject.SetActive(shouldBeLocked);
        }

        if (SlotUnlockedObject != null)
        {
            SlotUnlockedObject.gameObject.SetActive(!shouldBeLocked);
        }
    }

    /// <summary>
    /// Refresh the unlock new slot button
    /// The price is colored by whether the player can pay for the new slot.
    /// </summary>
    private void RefreshUnlockNewSlotButton()
    {
        // Price is only worked out while the slot is locked.
        var shouldShowLockedNewSlot = productionSlot == null;
        if (!shouldShowLockedNewSlot)
        {
            return;
        }

        int unlockSlotPrice = UIController.Instance.CraftingUIController.ActiveProduction.GetProductionSlotUnlockPrice();
        // White when the player can pay the premium price, red otherwise.
        var priceColorHex = PlayerProfile.CurrentPlayer.CanPay(unlockSlotPrice, Currency.Premium) ? Constants.HexColorWhite : Constants.HexColorRed;
        if (UnlockNewSlotCostText != null)
        {
            UnlockNewSlotCostText.text = UIUtil.GetColoredText(priceColorHex, unlockSlotPrice.ToString());
        }
    }
    
    /// <summary>
    /// Refresh the UI when the player claimed an item
    /// </summary>
    protected override void RefreshUIOnClaim()
    {
        UIController.Instance.CraftingUIController.Refresh();
    }

    /// <summary>
    /// The on click action of the unlock new slot button
    /// </summary>
    public void UnlockNewSlotButtonClicked()
    {
        UIController.Instance.CraftingUIController.UnlockNewSlotClicked();
    }

    /// <summary>
    /// Sets the action invoked when the claim or instant button of this slot is clicked.
    /// </summary>
    /// <param name="action">Action.</param>
    public void AddOnClickAction(System.Action action)
    {
        // A null action is ignored, keeping the previous one; a new action replaces the old one,
        // not adds to it.
        if (action == null)
        {
            return;
        }
        onClickAction = action;
    }

    /// <summary>
    /// Raises the on click event.
    /// </summary>
    private void OnClick()
    {
        // Access the on click action if it is not null.
        if (onClickAction != null)
        {
            onClickAction();
        }
    }
}
