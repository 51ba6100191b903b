/*
 * Shows one gift box type as a list row: how many the player owns, plus its name and description
 * from GiftManager. It also shows either an open button or a get-more button, depending on whether
 * the count is above zero. Init stores the type and refreshes the row. Refresh recomputes every
 * label and button from the current manager state, so it must be called again after counts change.
 * The click handlers check the count again before acting, so a stale button cannot open an empty
 * box or send a player who has boxes to the shop.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GiftBoxListItem : MonoBehaviour
{
    public GiftBoxType Ticket;

    public TextMeshProUGUI TicketCountText;

    public TextMeshProUGUI TicketDescriptionText;

    public TextMeshProUGUI TicketNameText;

    public GameObject ButtonOpen;

    public GameObject ButtonMore;

    public TextMeshProUGUI ButtonOpenText;

    public TextMeshProUGUI ButtonMoreText;

    public void Init(GiftBoxType ticket)
    {
        Ticket = ticket;
        Refresh();
    }

    public void Refresh()
    {
        RefreshTicketCount();
        RefreshTicketDescription();
        RefreshTicketName();
        RefreshButtons();
    }

    void RefreshTicketCount()
    {
        int count = GiftManager.Instance.GetGiftBoxCount(Ticket);

        if(TicketCountText != null)
        {
            TicketCountText.text = count.ToString();
        }
    }

    void RefreshTicketDescription()
    {
        if(TicketDescriptionText != null)
        {
            string desc = GiftManager.GetGiftBoxDescription(Ticket);
            TicketDescriptionText.text = desc;
        }
    }

    void RefreshTicketName()
    {
        if(TicketNameText != null)
        {
            string name = GiftManager.GetGiftBoxName(Ticket);
            TicketNameText.text = name;
        }
    }

    void RefreshButtons()
    {
        int count = GiftManager.Instance.GetGiftBoxCount(Ticket);
        // A zero or negative count shows only the get-more button. ButtonOpen and ButtonMore must
        // be assigned, unlike the text fields, which are null-checked.
        bool positiveResource = count > 0;
        if(positiveResource)
        {
            ButtonOpen.SetActive(true);
            ButtonMore.SetActive(false);
        }
        else
        {
            ButtonOpen.SetActive(false);
            ButtonMore.SetActive(true);
        }

        if(ButtonOpenText != null)
        {
            ButtonOpenText.text = LocalizationManager.GetText("UI_GIFTBOX_OPEN_TEXT");
        }
        if(ButtonMoreText != null)
        {
            ButtonMoreText.text = LocalizationManager.GetText("GENERIC_ALERT_GETMORE_TEXT");
        }
    }

    public void OnClickOpen()
    {
        int count = GiftManager.Instance.GetGiftBoxCount(Ticket);
        bool positiveResource = count > 0;
        if(positiveResource)
        {
            UISingleton<GiftBoxUIController>.Instance.GiftBoxClicked(Ticket);
        }
    }

    public void OnClickMore()
    {
        int count = GiftManager.Instance.GetGiftBoxCount(Ticket);
        bool positiveResource = count > 0;
        if(!positiveResource)
        {
            // Hides every other UI element before showing the shop switched to its gift mode.
            UIController.Instance.HideAllUIElements();
            UIController.Instance.ShopUIController.ToggleVisibility(true);
            UIController.Instance.ShopUIController.ChangeStoreMode(ShopController.StoreMode.SHOP_GIFT);
        }
    }
}
