/*
 * Shows the details of the sale held in PremiumSaleManager.CurrentSale. ToggleVisibility(true)
 * shows the dialog and then fills title, description, bonus panels, diamond counts, buy-now price
 * and value badge from that sale. Localized fixed labels are set once in Start, and FixedUpdate
 * rewrites the countdown text each physics step while the sale is active. Confirming opens the
 * shop at the sale package and hides the dialog, and the static ShouldShowPopupOnLoad tells
 * whether the dialog may pop up when the game loads.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PremiumSaleUIDialog : UISingleton<PremiumSaleUIDialog>
{

	#region Members

	/// <summary>
	/// Root element that ToggleVisibility shows and hides.
	/// </summary>
	[SerializeField] private DoozyUI.UIElement SaleInfoDialog;

	[SerializeField] private TextMeshProUGUI SaleTitleLabel;
	[SerializeField] private TextMeshProUGUI SaleDescLabel;
	[SerializeField] private TextMeshProUGUI PanelRemainingTimeLabel;

	[SerializeField] private TextMeshProUGUI BonusMoreLabel;
	[SerializeField] private TextMeshProUGUI ExpiresTitleLabel;
	[SerializeField] private TextMeshProUGUI BuyNowButtonText;

	[SerializeField] private TextMeshProUGUI DoubleValueText;

	[SerializeField] private TextMeshProUGUI BonusBlueprintsText;
	[SerializeField] private TextMeshProUGUI BonusBoxesText;
	[SerializeField] private TextMeshProUGUI BonusDiamondsText;
	[SerializeField] private TextMeshProUGUI BonusPaintsText;

	[SerializeField] private TextMeshProUGUI BaseDiamondsText;
	[SerializeField] private TextMeshProUGUI TotalDiamondsText;

	[SerializeField] private TextMeshProUGUI EpicSaleLabel;

	/// <summary>
	/// Takes DoubleValueBadge for NonPayer sales and HalfValueBadge for every other sale type.
	/// </summary>
	[SerializeField] private Image SaleValueBadge;
	[SerializeField] private Sprite DoubleValueBadge;
	[SerializeField] private Sprite HalfValueBadge;

	#endregion // Members





	#region Unity

	public void Start() {
		RefreshLocalizedLabels();
	}
	#endregion // Unity


	#region Label Refresh
	private void RefreshLocalizedLabels() {
		if(BonusMoreLabel != null) {
			string label = LocalizationManager.GetText("PREMIUMSALE_MORE_TEXT");
			// Formatting with an empty argument makes a {0} placeholder in the localized text
			// vanish.
			label = string.Format(label, string.Empty);
		
			BonusMoreLabel.text = label;
		}

		if(ExpiresTitleLabel != null) {
			string label = LocalizationManager.GetText("PREMIUMSALE_EXPIRES_TEXT"); 
			ExpiresTitleLabel.text = label;
		}

		if(DoubleValueText != null) {
			string label = LocalizationManager.GetText("DOUBLE_VALUE_TEXT");
			DoubleValueText.text = label;
		}

		if(EpicSaleLabel != null) {
			string label = LocalizationManager.GetText("SALE_TITLE");
			EpicSaleLabel.text = label;
		}
	}
	#endregion // Label Refresh




	#region Dialog Refresh
	/// <summary>
	/// Refreshes all relevant displays for the current sale.
	/// </summary>
	private void RefreshDialog() {
		// With no current sale nothing is rewritten, so every field keeps its previous value.
		PremiumSale currentSale = PremiumSaleManager.Instance.CurrentSale;
		if(currentSale == null) {
			return;
		}

		RefreshSaleBonuses(currentSale);
		RefreshBuyNowButton(currentSale);

		RefreshSaleTitle(currentSale.SaleTitle);
		RefreshSaleDesc(currentSale.SaleDesc);

		RefreshSaleValueBadge(currentSale);
	}

	private void RefreshSaleDesc(string desc) {
		if(SaleDescLabel != null) {
			SaleDescLabel.text = desc;
		}
	}

	private void RefreshSaleTitle(string title) {
		if(SaleTitleLabel != null) {
			SaleTitleLabel.text = title;
		}
	}

	private void RefreshSaleValueBadge(PremiumSale sale) {
		if(sale == null) {
			return;
		}

		if(SaleValueBadge == null) {
			return;
		}

		Sprite badgeSprite = ((sale.SaleType == PremiumSaleType.NonPayer) ? DoubleValueBadge : HalfValueBadge);
		SaleValueBadge.sprite = badgeSprite;

		// Handle the "Bonus More:" label
		if(BonusMoreLabel != null) {
			// The bonus label and the double-value text never show together: NonPayer sales show
			// the double-value text, and all other types show the bonus label.
			BonusMoreLabel.gameObject.SetActive(sale.SaleType != PremiumSaleType.NonPayer);
		}

		if(DoubleValueText != null) {
			DoubleValueText.gameObject.SetActive(sale.SaleType == PremiumSaleType.NonPayer);
		}
	}

	private void RefreshSaleBonuses(PremiumSale sale) {
		if(sale == null) {
			return;
		}

		// Diamond counts
		RefreshSaleDiamondCounts(sale);

		// Blueprints
		if(BonusBlueprintsText != null) {
			// Three blueprints reads "3x", and the parent panel hides when the count is 0 or less.
			string countString = sale.BonusBlueprints + "x";
			BonusBlueprintsText.text = countString;

			GameObject panel = BonusBlueprintsText.transform.parent.gameObject;
			panel.SetActive(sale.BonusBlueprints > 0);
		}

		// Bonus Diamonds
		if(BonusDiamondsText != null) {
			// Default to showing the diamond bonus flat-out - since we should usually only be targeting one DIAMOND PACKAGE.
			int bonusDiamonds = PremiumSaleManager.Instance.GetBonusSaleDiamonds(sale.TargetPackages[0]);
			string countString = bonusDiamonds + "x";
			BonusDiamondsText.text = countString;

			// The grandparent holds the whole diamond-bonus row and hides when the sale gives
			// blueprints, while the parent holds icon and counter and shows only for exactly one
			// target package.
			GameObject namePanel = BonusDiamondsText.transform.parent.parent.gameObject;

			// Don't show any diamond bonuses for blueprints!
			namePanel.SetActive(sale.BonusBlueprints <= 0);

			// Don't show the actual icon or counter if the sale targets multiple packages - since the bonus will
			// vary for each package and will become overly confusing and distracting
			GameObject countPanel = BonusDiamondsText.transform.parent.gameObject;
			countPanel.SetActive(sale.TargetPackages.Count == 1);
		}

		// Boxes
		if(BonusBoxesText != null) {
			// Shows how many boxes the sale gives, not what is in them, so a single box reads
			// "1x".
			string countString = sale.BonusBoxes.Length + "x";
			BonusBoxesText.text = countString;

			// We currently don't support multiple boxes, add a script here!
			Debug.Assert(sale.BonusBoxes.Length <= 1);

			{
				GameObject panel = BonusBoxesText.transform.parent.gameObject;
				panel.SetActive(sale.BonusBoxes.Length > 0);
			}
		}

		// Paints 
		if(BonusPaintsText != null) {
			string countString = LocalizationManager.GetText("PAINT_SHOP_SPECIAL_PACK");
			BonusPaintsText.text = countString;

			GameObject panel = BonusPaintsText.transform.parent.gameObject;
			panel.SetActive(sale.HasBonusPaints());
		}
	}

	private void RefreshSaleDiamondCounts(PremiumSale sale) {
		if(sale == null) {
			return;
		}

		// Only show the diamond count panels if we're only targeting a single package, as it's impossible to set up decent diamond common displays for multiple packages
		if(sale.TargetPackages == null || sale.TargetPackages.Count > 1) {
			BaseDiamondsText.transform.parent.gameObject.SetActive(false);
			return;
		}

		BaseDiamondsText.transform.parent.gameObject.SetActive(true);

		PremiumShopManager.PremiumShopDiamondPackage package = PremiumShopManager.GetDiamondPackage(sale.TargetPackages[0]);
		// An unknown package leaves the panel visible with its previous text.
		if(package == null) {
			return;
		}

		int baseDiamondValue = package.DiamondValue;

		// Base diamonds
		if(BaseDiamondsText != null) {
			string diamondString = baseDiamondValue.ToString();
			BaseDiamondsText.text = diamondString;
		}

		// Total diamonds
		if(TotalDiamondsText != null) {
			// DiamondsBonus is a fraction of the base, so base 100 with bonus 0.5 gives 100 + 50 =
			// 150. The cast truncates, so base 99 with 0.5 gives 99 + 49 = 148.
			int totalDiamonds = baseDiamondValue + (int)(baseDiamondValue * sale.DiamondsBonus);
			string diamondString = totalDiamonds.ToString();
			TotalDiamondsText.text = diamondString;
		}
	}

	private void RefreshBuyNowButton(PremiumSale sale) {
		if(sale == null) {
			return;
		}
		// The price goes on a second line only for a single-package sale with a known price. A
		// missing package returns before the label is written, so the button keeps its old text.
		string label = LocalizationManager.GetText("BUY_NOW_BUTTON_LABEL");

		if(sale.TargetPackages != null && sale.TargetPackages.Count <= 1) {
			PremiumShopManager.PremiumShopDiamondPackage package = PremiumShopManager.GetDiamondPackage(sale.TargetPackages[0]);
			if(package == null) {
				return;
			}

			if(package.Price != null) {
				label += "\n" + package.Price;
			}
		}

		if(BuyNowButtonText != null) {
			BuyNowButtonText.text = label;
		}
	}
	#endregion // Dialog Refresh


	#region Sale Timer
	private void RefreshRemainingTimeLabels(float remainingTime) {
		string timeString = StringUtil.GetTimeString(remainingTime);

		if(PanelRemainingTimeLabel != null) {
			PanelRemainingTimeLabel.text = timeString;
		}
	}

	/// <summary>
	/// The countdown updates only while a sale exists and reports itself active, so it stays at its
	/// last value once the sale ends.
	/// </summary>
	public void FixedUpdate() {
		PremiumSale currentSale = PremiumSaleManager.Instance.CurrentSale;
		if(currentSale == null || !currentSale.IsActive()) {
			return;
		}

		TimeObject saleTimer = currentSale.SaleTimer;
		if(saleTimer != null) {
			RefreshRemainingTimeLabels(saleTimer.TimeRemaining);
		}
	}
	#endregion // Sale Timer




	#region UI Buttons
	public void OnConfirmButtonClick() {
		// Open the shop UI, with the page scrolled to the current sale
		UIController.Instance.ShopUIController.BuyPackageOnSaleButtonClicked();
		// Hiding passes false, which skips RefreshDialog.
		ToggleVisibility(false);
	}
	#endregion // UI Buttons
	
	
	
	public void ToggleVisibility(bool flag) {
		UIUtil.ShowHideUiElement(SaleInfoDialog, flag);

		if(flag) {
			// Data is reloaded each time the dialog opens, and hiding leaves the fields as they
			// are.
			RefreshDialog();
		}
	}

	public void OnShow() {
	}

	public void OnHide() {
	}

	#region Static
	/// <summary>
	/// Any one of a guided tutorial, a shown level-up screen or an inactive sale keeps the popup
	/// from appearing.
	/// </summary>
	public static bool ShouldShowPopupOnLoad() {
		if(TutorialManager.Instance.IsGuidedTutorialActive) {
			return false;
		}

		if(UIController.Instance.LevelUpUIController.IsShown) {
			return false;
		}

		if(!PremiumSaleManager.Instance.IsCurrentSaleActive()) {
			return false;
		}

		return true;
	}

	#endregion // Static

}
