/*
 * Base for buyable cards in a scrolling shop list. Subclasses supply the name, price, sprite and
 * purchase attempt, while this class hooks the card's Button to a click handler and writes those
 * values into whichever UI fields are assigned. Refresh updates name, image, lock state, price and
 * back text in that order. Currency, lock state and the texts have defaults that subclasses can
 * override.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine.UI;

public abstract class ShopCard : EnhancedScrollerCellView {

	[SerializeField] protected TextMeshProUGUI cardNameText;
	[SerializeField] protected TextMeshProUGUI cardBackNameText;
	[SerializeField] protected TextMeshProUGUI cardPriceText;
	[SerializeField] protected Image cardImage;
	[SerializeField] protected Image bgImage;
	[SerializeField] protected TextMeshProUGUI cardBackText;
	[SerializeField] protected GameObject LockedPanel;
	[SerializeField] protected TextMeshProUGUI LockedText;

	/// <summary>
	/// Returns whether the purchase went through, and Clicked plays a success or failure sound from
	/// that result.
	/// </summary>
	protected abstract bool TryToPurchase();
	protected abstract string GetName();
	protected abstract long GetPrice();
	protected abstract Sprite GetSprite();

	/// <summary>
	/// A card without a Button component never reacts to taps.
	/// </summary>
	protected virtual void Start() {
		Button button = GetComponent<Button>();
		if (button != null) {
			button.onClick.AddListener(Clicked);
		}
	}

	protected virtual void Clicked() {
		if (TryToPurchase()) {
			AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.SimpleBlip);
		} else {
			AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.InvalidPlacement);
		}
	}

	public virtual void Refresh() {
		RefreshCardName();
		RefreshCardImage();
		RefreshLockedDisplay();
		RefreshCardPrice();
		RefreshCardBack();
	}

	protected virtual void RefreshCardName() {
		string name = GetName();
		if (cardNameText != null) {
			cardNameText.text = name;
		}

		if (cardBackNameText != null) {
			cardBackNameText.text = name;
		}
	}

	protected virtual void RefreshCardImage() {
		if (cardImage != null) {
			cardImage.sprite = GetSprite();
		}
	}

	protected virtual void RefreshCardPrice() {
		if (cardPriceText != null) {
			string colorHex = Constants.HexColorWhite;
			// The price turns red when the player can't pay it in the card's currency, and stays
			// white otherwise.
			if (!PlayerProfile.CurrentPlayer.CanPay(GetPrice(), GetCurrency())) {
				colorHex = Constants.HexColorRed;
			}

			cardPriceText.text = UIUtil.GetColoredText(colorHex, GetPrice().ToString());
		}
	}

	protected virtual void RefreshLockedDisplay() {
		bool locked = IsLocked();

		if (LockedText != null) {
			LockedText.text = GetLockedText();
		}

		// Locked cards switch their card and background images to the grayscale material. Unlocked
		// ones get null, which puts the default UI material back.
		RefreshCardColor(locked);

		if (LockedPanel != null) {
			LockedPanel.gameObject.SetActive(locked);
		}
	}

	protected virtual string GetLockedText() {
		return string.Empty;
	}

	protected virtual void RefreshCardColor(bool locked) {
		Material material = locked ? ResourcesManager.Instance.GrayscaleMat : null;

		if (cardImage != null) {
			cardImage.material = material;
		}

		if (bgImage != null) {
			bgImage.material = material;
		}
	}

	protected virtual void RefreshCardBack() {
		if (cardBackText != null) {
			cardBackText.text = GetBackText();
		}
	}

	protected virtual Currency GetCurrency() {
		return Currency.Regular;
	}

	protected virtual bool IsLocked() {
		return false;
	}

	protected virtual string GetBackText() {
		return string.Empty;
	}
}
