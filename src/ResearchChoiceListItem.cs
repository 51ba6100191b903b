/*
 * A single ingredient choice button on the guessing screen. Init resets it and wires its click to
 * the controller's ItemChoiceClicked, and SetIconAndCount later assigns an item, its sprite and
 * the player's stock.
 */
using UnityEngine;

using TMPro;

public class ResearchChoiceListItem : WarehouseUIItem
{
    public TextMeshProUGUI ItemCount;
    public GameObject WarningSign;

    private CraftingGuessUIController controller;

    public void Init(CraftingGuessUIController contr)
    {
        controller = contr;
        ItemType = WarehouseItemType.NONE;
        WarningSign.SetActive(false);
        if(ItemCount != null)
        {
            ItemCount.text = string.Empty;
            // The count's parent container is hidden here; SetIconAndCount shows it for a positive
            // count.
            ItemCount.transform.parent.gameObject.SetActive(false);
        }

        // The delegate reads the stored controller field at click time and passes the clicked item
        // on.
        System.Action<WarehouseUIItem> func = delegate (WarehouseUIItem item)
        {
            controller.ItemChoiceClicked(item);
        };
        AddOnClickAction(func);
    }

    public void SetIconAndCount(WarehouseItemType item, int count)
    {
        ItemType = item;
        ItemImage.sprite = WarehouseItemDefinition.GetItemSprite(item);
        if(ItemCount!=null)
        {
            ItemCount.text = count.ToString();
            // The count badge shows only for positive stock, so a zero count still gets its text
            // written but stays hidden.
            ItemCount.transform.parent.gameObject.SetActive(count > 0);
        }
    }
}
