/*
 * Ingredient cell whose Refresh shows a stock count supplied by the caller.
 */
using UnityEngine;
using TMPro;

public class WarehouseUIItemCraftingIngredient : WarehouseUIItem
{
    public TextMeshProUGUI StoredText;

    public void Refresh(int stocked)
    {
        base.Refresh();
        if (StoredText != null && Warehouse.PlayerWarehouse != null)
        {
            StoredText.text = stocked.ToString();
        }
    }
}
