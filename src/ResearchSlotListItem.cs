using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One guess slot. Its contents live in ResearchCraftManager, indexed by this object's sibling
/// position, so the slot order under the parent defines slot numbers.
/// </summary>
public class ResearchSlotListItem : MonoBehaviour
{
    [SerializeField] private Image GlowImage;
    [SerializeField] private Image ItemIcon;

    private int slotIndex;
    public WarehouseItemType FilledItem
    {
        get { return ResearchCraftManager.Instance.GetItemGuess(slotIndex); }
        private set { ResearchCraftManager.Instance.SetItemGuess(slotIndex,value); }
    }

    void Start()
    {
        // Reordering children in the hierarchy changes which guess each slot edits.
        int index = this.transform.GetSiblingIndex();
        slotIndex = index;
        ToggleGlowImage(false);
    }

    public void Refresh()
    {
        //Refresh the filled image
        SetItem(FilledItem);
    }

    /*
     * User Actions 
     */

    public void SetItem(WarehouseItemType item)
    {
        // Guesses are frozen while a research timer runs.
        if (!ResearchCraftManager.Instance.ResearchSlot.IsAvailable)
            return;

        Sprite sprite = WarehouseItemDefinition.GetItemSprite(item);
        // Items without a sprite, which NONE may be, are not stored and the icon is hidden.
        // Clearing changes the stored value, and the refresh hides the old icon.
        if (sprite != null)
        {
            FilledItem = item;
            ItemIcon.gameObject.SetActive(true);
            ItemIcon.sprite = sprite;
        }
        else
        {
            ItemIcon.gameObject.SetActive(false);
        }
    }

    public void ClearSlot()
    {
        if (!ResearchCraftManager.Instance.ResearchSlot.IsAvailable)
            return;

        FilledItem = WarehouseItemType.NONE;
        Refresh();
    }


    public void SetSelected(bool selected)
    {
        ToggleGlowImage(selected);
    }

    public void ToggleGlowImage(bool flag)
    {
        if (GlowImage != null)
            GlowImage.gameObject.SetActive(flag);
    }

    public bool IsSet()
    {
        return (FilledItem != WarehouseItemType.NONE);
    }
}
