/*
 * Base scroller cell for one warehouse item: Init sets the item type and redraws name and image,
 * and a Button on the same object is wired in Awake to OnClick. Clicks pass through the
 * overridable CanClick gate before reaching the single stored click action. Subclasses extend
 * Refresh, OnClick and CanClick.
 */
using System;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This shows just a basic cell view
/// </summary>
public class WarehouseUIItem : EnhancedScrollerCellView
{
    public Image Background;
    public Image ItemImage;
    public TextMeshProUGUI NameText;

    public WarehouseItemType ItemType;

    private Action<WarehouseUIItem> onClickAction;

    protected virtual void Awake()
    {
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClick);
        }
    }

    public void Init(WarehouseItemType type)
    {
        this.ItemType = type;

        Refresh();
    }

    public virtual void Refresh()
    {
        RefreshItemName();
        RefreshItemImage();
    }

    protected virtual void RefreshItemName()
    {
        if(this.NameText != null)
        {
            if (ItemType == WarehouseItemType.none)
            {
                this.NameText.text = string.Empty;
            } else
            {
                this.NameText.text = WarehouseItemDefinition.GetItemName(ItemType);
            }
        }
    }

    protected virtual void RefreshItemImage()
    {
        if (this.ItemImage == null)
        {
            return;
        }
        // The none type hides the image, but the sprite lookup below still runs for every type.
        if (ItemType == WarehouseItemType.none)
        {
            this.ItemImage.gameObject.SetActive(false);
        }
        else
        {
            this.ItemImage.gameObject.SetActive(true);
        }
        Sprite itemSprite = WarehouseItemDefinition.GetItemSprite(ItemType);
        this.ItemImage.sprite = itemSprite;
    }

    public void AddOnClickAction(Action<WarehouseUIItem> action)
    {
        if(action == null)
        {
            return;
        }
        // Replaces any earlier action, which keeps reused cells to one handler.
        onClickAction = action;
    }

    public virtual void OnClick()
    {
        if (!CanClick())
        {
            return;
        }

        if(onClickAction != null)
        {
            onClickAction(this);
        }
    }

    protected virtual bool CanClick()
    {
        return true;
    }
}
