/*
 * Shows the panel for buying a block region and carries out the purchase. Refresh stores the
 * chosen region in currentRegionId. Every refresh step and the click handlers read that field, so
 * Refresh must run before a click acts on the right region. Each refresh step asks BlockManager
 * for the price, blueprint cost or unlock state and writes localized text into the linked fields.
 * A click either buys outright when affordable or hands off to GenericAdvisorDialog, whose
 * callback buys without deducting the cost. DoBlockPurchase then returns the game to idle and
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;
using System;
using System.Collections.Generic;
using static Warehouse;

public class PurchaseBlockPanel : UISingleton<PurchaseBlockPanel>
{
	public TextMeshProUGUI CostText;
	public TextMeshProUGUI BlueprintsCostText;
	public TextMeshProUGUI UnlockLevelText;
	public GameObject RegularBuyButton;
	public TextMeshProUGUI BuyButtonLabel;
	public TextMeshProUGUI PurchaseInfoText;
	public TextMeshProUGUI PanelTitleText;
	public Image BlockFloorImage;

	/// <summary>
	/// Names of the UI elements that ToggleVisibility shows or hides together.
	/// </summary>
	private static readonly string[] PurchaseBlockUIElements = 
		new string[] { "block_cards", "block_black_mask"};

	/// <summary>
	/// Set only by Refresh; keeps the last region shown until the next Refresh.
	/// </summary>
	private int currentRegionId;

	public void Refresh(int selectedRegionId)
	{
		currentRegionId = selectedRegionId;
		RefreshCostText();
		RefreshBlueprintsCostText();
		RefreshLevelUnlockedText();
		RefreshPurchaseButtons();
		RefreshInfoTexts();
		RefreshFloorImage();
		// Showing the panel also hides the main left and right buttons, as ToggleVisibility ties
		// them to the opposite of the panel.
		ToggleVisibility(true);
	}

	private void RefreshInfoTexts()
	{
		if (PanelTitleText != null)
		{
			string titleText = LocalizationManager.GetText("BLOCK_PURCHASE_UI_TITLE");
			PanelTitleText.text = titleText;
		}

		if (PurchaseInfoText != null)
		{
			string infoText = LocalizationManager.GetText("BLOCK_PURCHASE_UI_INFO_TEXT");
			PurchaseInfoText.text = infoText;
		}
	}

	private void RefreshCostText()
	{
		int price = BlockManager.Instance.GetBlockRegionPrice(currentRegionId);
		// UIUtil colors the price according to the player's regular money.
		string colored = UIUtil.GetMoneyBasedColoredText(price, Currency.Regular);
		string moneyCost = LocalizationManager.GetText("BLOCK_PURCHASE_UI_MONEY_COST");

		string fullText = string.Format("{0}: {1} {2}", 
			UIUtil.GetColoredText(Constants.HexColorYellow, moneyCost),
			colored,
			UIUtil.GetInlineIcon(UIUtil.IconType.Coin));
		
		CostText.text = fullText;
	}

	private void RefreshBlueprintsCostText()
	{
		int cost = BlockManager.Instance.GetBlockBlueprintsPrice(currentRegionId);
		int playerBlueprints = PlayerWarehouse.GetItemStocks(WarehouseItemType.Misc_Blueprint);
		// Red when the player holds fewer blueprints than required: 3 held against a cost of 5
		// shows "3/5" in red, while 5 or more held shows in white.
		string color = playerBlueprints < cost ? Constants.HexColorRed : Constants.HexColorWhite;
		string blueprintsCost = LocalizationManager.GetText("BLOCK_PURCHASE_UI_BLUEPRINT_COST");

		string fullText = string.Format("{0}: {1}", 
			UIUtil.GetColoredText(Constants.HexColorYellow, blueprintsCost),
			UIUtil.GetColoredText(color, new string[] {playerBlueprints.ToString(), "/", cost.ToString()}));

		BlueprintsCostText.text = fullText;
	}

	private void RefreshLevelUnlockedText()
	{
		bool levelUnlocked = BlockManager.Instance.IsBlockRegionLevelUnlocked(currentRegionId);
		
		if (!levelUnlocked)
		{
			int unlockLevel = BlockManager.Instance.GetBlockRegionUnlockLevel(currentRegionId);
			int displayLevel = PlayerProfile.GetUserDisplayLevel(unlockLevel);
			string text = LocalizationManager.GetText("GENERIC_ALERT_LOCKED_REACHLEVEL");
			// The localized string is a format string; its first placeholder receives the level
			// from PlayerProfile.GetUserDisplayLevel, not the raw unlock level.
			string fullText = string.Format(text, displayLevel);

			UnlockLevelText.text = fullText;
			UnlockLevelText.gameObject.SetActive(true);
		}
		else
		{
			UnlockLevelText.gameObject.SetActive(false);
		}
	}

	public void RefreshFloorImage()
	{
		if (BlockFloorImage != null)
		{
			Sprite floorSprite = PaintDefinition.GetFloorDefinition(PaintShop.Instance.CurrentFloorPaint).GetSprite();
			BlockFloorImage.sprite = floorSprite;
		}
	}

	private void RefreshPurchaseButtons()
	{
		bool levelUnlocked = BlockManager.Instance.IsBlockRegionLevelUnlocked(currentRegionId);
		// While the region's level is locked the buy button is hidden entirely, so its label is
		// left untouched.
		RegularBuyButton.SetActive(levelUnlocked);

		if (!levelUnlocked)
		{
			return;
		}

		bool canAfford = BlockManager.Instance.CanAffordBlockRegion(currentRegionId);

		string regularButtonText = LocalizationManager.GetText("BLOCK_PURCHASE_UI_EXPAND_BUTTON");
		// If the player cannot afford the region, the label shows the diamond price of the
		// shortfall instead. GenericAdvisorDialog folds the missing blueprints and missing coins
		// into one diamond cost.
		if (!canAfford)
		{
			int blueprintsCost = BlockManager.Instance.GetBlockBlueprintsPrice(currentRegionId);

			Dictionary<WarehouseItemType, int> missingItems = 
				GenericAdvisorDialog.GetMissingItems(
					new Dictionary<WarehouseItemType, int>() {
						{WarehouseItemType.Misc_Blueprint, blueprintsCost}
					});

			int regionCost = BlockManager.Instance.GetBlockRegionPrice(currentRegionId);
			long missingCoins = GenericAdvisorDialog.GetMissingCoins(regionCost);
			int diamondCost = GenericAdvisorDialog.GetResourcesDiamondCost(missingCoins, missingItems);

			regularButtonText = LocalizationManager.GetText("GENERIC_INFO_MISSING_RESOURCES") 
				+ "\n" + diamondCost + UIUtil.GetInlineIcon(UIUtil.IconType.Diamond);
		}
	
		if (BuyButtonLabel != null)
		{
			BuyButtonLabel.text = regularButtonText;
		}
	}

	public void PurchaseButtonClicked()
	{
		bool levelUnlocked = BlockManager.Instance.IsBlockRegionLevelUnlocked(currentRegionId);
		// Matches RefreshPurchaseButtons hiding the button, so a locked region is not bought from
		// here.
		if (!levelUnlocked)
		{
			return;
		}

		bool canAfford = BlockManager.Instance.CanAffordBlockRegion(currentRegionId);

		if (!canAfford)
		{
			int blueprintsCost = BlockManager.Instance.GetBlockBlueprintsPrice(currentRegionId);

			Dictionary<WarehouseItemType, int> requiredItems = 
				new Dictionary<WarehouseItemType, int>() {
					{WarehouseItemType.Misc_Blueprint, blueprintsCost}
				};

			int regionCost = BlockManager.Instance.GetBlockRegionPrice(currentRegionId);
			// Runs only if the player accepts the missing-resources dialog. The region is
			// purchased with deductCost false, and DoBlockPurchase is told not to subtract money
			// either.
			Action ontryBuyCallback = () => {
                    BlockManager.Instance.PurchaseBlockRegion(currentRegionId, deductCost: false);
                    DoBlockPurchase(currentRegionId, false);
                };		

			GenericAdvisorDialog.Instance.ShowMissingResourcesDialog(regionCost, requiredItems, 
				ontryBuyCallback, "Construction", "BlockPurchase", string.Empty);
		}
		else if (BlockManager.Instance.PurchaseBlockRegion(currentRegionId))
		{
			// Reached only when PurchaseBlockRegion returns true; DoBlockPurchase then subtracts
			// the price from the displayed money.
			DoBlockPurchase(currentRegionId);
		}
	}

	public void InstantBlockPurchaseButtonClicked()
	{
		PurchaseButtonClicked();
	}

	private void DoBlockPurchase(int regionId, bool deductCost = true)
	{
		// Leaves the purchase state and clears the selection before the panel elements are hidden.
		GameStateManager.Instance.CurrentGameState = GameState.Idle;
		GameController.Instance.DeselectCurrentItem();
		ToggleVisibility(false);

		if (deductCost)
		{
			int blockRegionCost = BlockManager.Instance.GetBlockRegionPrice(currentRegionId);

			// The price reaches the UI as a negative amount received, e.g. a price of 500 is
			// passed as -500.
			UIController.Instance.PlayerReceivedMoney(-blockRegionCost);
		}
	}

	public void OnHide()
	{
		// Closing the panel returns the game controller to its idle state.
		GameController.Instance.RevertToIdle();
	}

	public void ToggleVisibility(bool flag)
	{
		for (int i = 0; i < PurchaseBlockUIElements.Length; i++)
		{
			UIUtil.ShowHideUiElement(PurchaseBlockUIElements[i], flag);
		}

		// The main left and right buttons are shown exactly when the panel is hidden.
		UIController.Instance.ToggleMainLeftRightButtons(!flag);
	}
}
