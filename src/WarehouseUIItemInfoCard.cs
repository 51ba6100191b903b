/*
 * Fills an info card for one item type from WarehouseItemDefinition: icon, name, type description,
 * description text and the effects panel. Each part is skipped when its field is not assigned, so
 * cards may omit any of them. Calling Init again with another type overwrites every assigned part.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WarehouseUIItemInfoCard : MonoBehaviour
{
    public Image ImageIcon;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI DescriptionText;
    public TextMeshProUGUI ItemTypeText;
    public WarehouseItemEffectsPanel EffectsPanel;

    public void Init(WarehouseItemType itemType)
    {
        if (ImageIcon != null)
        {
            ImageIcon.sprite = WarehouseItemDefinition.GetItemSprite(itemType);
        }

        if (NameText != null)
        {
            NameText.text = WarehouseItemDefinition.GetItemName(itemType);
        }

        if(ItemTypeText != null)
        {
            string itemTypeText = WarehouseItemDefinition.GetItemTypeDesc(itemType);
            ItemTypeText.text = itemTypeText;
        }
        
        if (DescriptionText != null)
        {
            DescriptionText.text = WarehouseItemDefinition.GetItemDescription(itemType);
        }
        
        if(EffectsPanel != null)
        {
            EffectsPanel.Refresh(itemType);
        }
    }
}
