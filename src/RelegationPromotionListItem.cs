/*
 * A scroller cell that labels a zone boundary in a league list: true shows the promotion zone
 * text, false the relegation zone text.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;

public class RelegationPromotionListItem : EnhancedScrollerCellView
{
  [SerializeField] private TextMeshProUGUI CellLabel;

	public void Refresh(bool isPromotion)
	{
		string cellLabelText = string.Empty;

		if (isPromotion)
		{
			cellLabelText = LocalizationManager.GetText("UI_LEAGUES_PROMOTION_ZONE_TEXT");
		}
		else
		{
			cellLabelText = LocalizationManager.GetText("UI_LEAGUES_RELEGATION_ZONE_TEXT");
		}

		if (CellLabel != null)
		{
			CellLabel.text = cellLabelText;
		}
	}
}
