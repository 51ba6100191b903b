/*
 * Displays one effect row: RefreshEffects sets the icon, name and value, then activates the row,
 * which the panel's HideEffects may have turned off.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WarehouseItemEffectsUIItem : MonoBehaviour
{
	[SerializeField]
	private Image EffectIcon;

	[SerializeField]
	private TextMeshProUGUI EffectName;

	[SerializeField]
	private TextMeshProUGUI EffectValue;

	public void RefreshEffects(Sprite sprite, string name, string value)
	{
		this.RefreshIcon(sprite);
		this.RefreshEffectName(name);
		this.RefreshEffectValue(value);
		base.gameObject.SetActive(true);
	}

	private void RefreshIcon(Sprite sprite)
	{
		if (this.EffectIcon != null)
		{
			this.EffectIcon.sprite = sprite;
		}
	}

	private void RefreshEffectName(string name)
	{
		if (this.EffectName != null)
		{
			this.EffectName.text = name;
		}
	}

	private void RefreshEffectValue(string value)
	{
		if (this.EffectValue != null)
		{
			// A null value hides the parent of the value text, so a row can show just its icon and
			// name; the old text is kept but not visible.
			this.EffectValue.transform.parent.gameObject.SetActive(value != null);
			if (value != null)
			{
				this.EffectValue.text = value;
			}
		}
	}
}
