/*
 * Sets the equipment list's width and horizontal position by whether the selected slot is a staff
 * booster slot, and shows or hides the boost card, its shadow and the left edge shadow to match.
 * ReloadData applies this layout first and then hands over to the base reload.
 */
using UnityEngine;

public class EquipmentListControllerStaffItems : EquipmentListController
{
	public GameObject listView;
	public StaffStatsVideoActionButton StaffBoostCard;
	public GameObject StaffBoostCardShadow;

	public GameObject LeftEdgeShadow;

	public void RefreshListDisplay()
	{
		if(listView == null)
		{
			return;
		}
		RectTransform listRect = listView.GetComponent<RectTransform>();

		// With no slot assigned, the list keeps whatever layout and card visibility it already
		// had.
		if(slot != null)
		{
			// Only the x values change: booster slots get a 790 wide list anchored at 88, other
			// slots a 980 wide list at -5. The vertical position and height stay as they are.
			bool isStaffBooster = slot.GetSlotType() == EquipmentSlotType.StaffBooster;
			if(isStaffBooster)
			{
				Vector2 anchoredPos = listRect.anchoredPosition;
				anchoredPos.x = 88;
				listRect.anchoredPosition = anchoredPos;

				Vector2 deltaSize = listRect.sizeDelta;
				deltaSize.x = 790;
				listRect.sizeDelta = deltaSize;
			}
			else
			{
				Vector2 anchoredPos = listRect.anchoredPosition;
				anchoredPos.x = -5f;
				listRect.anchoredPosition = anchoredPos;

				Vector2 deltaSize = listRect.sizeDelta;
				deltaSize.x = 980;
				listRect.sizeDelta = deltaSize;
			}

			if(StaffBoostCard != null)
			{
				StaffBoostCard.gameObject.SetActive(isStaffBooster);
			}
			if(StaffBoostCardShadow != null)
			{
				StaffBoostCardShadow.gameObject.SetActive(isStaffBooster);
			}
			if(LeftEdgeShadow != null)
			{
				LeftEdgeShadow.gameObject.SetActive(!isStaffBooster);
			}
		}
	}

	override protected void ReloadData()
	{
		RefreshListDisplay();
		base.ReloadData();
	}
}
