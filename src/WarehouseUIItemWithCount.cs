/*
 * Shows an item with its stock, either as stock against a required amount or as a plain count.
 */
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
		// With a positive requirement, the text stays red until stock reaches it, e.g. 3 of 5
		// shows "3/5" in red. Otherwise a stock of 3 shows "x3", or "3" when prependX is false.
		if (required > 0)
		{
			string color = (stocked >= required) ? Constants.HexColorWhite : Constants.HexColorRed;
			text = UIUtil.GetColoredText(color, new string[]
			{
				stocked.ToString(),
				"/",
				required.ToString()
			});
		}
		else
		{
			string prefix = (!prependX) ? string.Empty : "x";
			text = prefix + stocked.ToString();
		}
		this.ItemCountText.text = text;
	}
}
