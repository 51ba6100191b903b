/*
 * Event cell showing the current city event's "+value" for its item; clicking reports the item to
 * CityEventManager, skipping CanClick and the click action.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class WarehouseUIItemEventTarget : WarehouseUIItem
{
    [SerializeField]
    private TextMeshProUGUI ItemEventValue;

    public override void Refresh()
    {
        base.Refresh();
        RefreshItemEventValue();
    }

    private void RefreshItemEventValue()
    {
        if(ItemEventValue != null)
        {
            int value = CityEventManager.CurrentEvent.GetItemValue(ItemType);
            string text = string.Format("+{0}", value);
            ItemEventValue.text = text;
        }
    }

    public override void OnClick()
    {
        CityEventManager.ItemGiven(ItemType);
    }
}
