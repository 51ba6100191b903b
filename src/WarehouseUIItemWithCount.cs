using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WarehouseUIItemWithCount : WarehouseUIItem
{
	public TextMeshProUGUI ItemCountText;

	public void RefreshItemCount(int stocked, int required = -1, bool prependX = true)
	{
		base.Refresh();
		string text = string.Empty;
		// With a requirement of 1 or more, shows "stocked/required", red when short. For example,
		// 2 of 3 gives "2/3" in red. A requirement of 0 or less shows only the stock, as in "x2".
		if (required > 0)
		{
			string value = (stocked >= required) ? Constants.HexColorWhite : Constants.HexColorRed;
			text = UIUtil.GetColoredText(value, new string[]
			{
				stocked.ToString(),
				"/",
				required.ToString()
			});
		}
		else
		{
			string text2 = (!prependX) ? string.Empty : "x";
			text = text2 + stocked.ToString();
		}
		// ItemCountText must be assigned; it is not null-checked.
		this.ItemCountText.text = text;
	}
}
