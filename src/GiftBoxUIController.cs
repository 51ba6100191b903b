/*
 * Drives the gift box screen as a scene singleton. The tickets panel lists the three box types.
 * Clicking one hides that panel and shows the rewards panel, with cards filled from GiftManager.
 * Confirming opens every shown package, reports the box as received and returns to the tickets
 * panel. CurrentGiftBox is the state shared between the click and the confirm step, so a confirm
 * must follow a click for the same box. The confirm button stays hidden until the last card's
 * animation completes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class GiftBoxUIController : UISingleton<GiftBoxUIController>
{
    public DoozyUI.UIElement GiftUIBlackMask;

    public DoozyUI.UIElement TicketsDisplayPanel;

    public DoozyUI.UIElement GiftRewardsPanel;

    public Button ConfirmRewardButton;

    public List<GiftRewardDisplayItem> RewardItems;

    public GiftBoxType CurrentGiftBox;

    public GiftBoxListItem RedTicketsItem;

    public GiftBoxListItem GreenTicketsItem;

    public GiftBoxListItem WhiteTicketsItem;

    public TextMeshProUGUI GiftBoxesHeadlineText;

    public void RefreshTicketItems()
    {
        RedTicketsItem.Refresh();
        GreenTicketsItem.Refresh();
        WhiteTicketsItem.Refresh();
    }

    public void GiftBoxClicked(GiftBoxType ticket)
    {
        if(GiftManager.Instance.GetGiftBoxCount(ticket) <= 0)
        {
            // should not happen since we don't have buttons on empty gift boxes, but let's be safe
            return;
        }

        // Recorded here because ConfirmRewardsButtonClicked later reports the received box from
        // this field.
        CurrentGiftBox = ticket;

        ToggleTicketsPanel(false);

        OpenGiftBoxClicked();
    }

    public void OpenGiftBoxClicked()
    {
        ToggleRewardsPanel(true);

        List<RewardItemWithQuality> rewards = GiftManager.Instance.GetGiftBoxRewards(CurrentGiftBox);
        AnimateGiftRewardCards(rewards);

        ToggleRewardsPanel(true);
        AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.PatientHealed);
    }

    public void ConfirmRewardsButtonClicked()
    {
        foreach(GiftRewardDisplayItem rewardDisplayItem in RewardItems)
        {
            if(rewardDisplayItem != null && rewardDisplayItem.Package != null)
            {
                rewardDisplayItem.Package.OpenPackage();
                // Clearing Package means a second confirm skips this card instead of opening the
                // same reward again.
                rewardDisplayItem.Package = null;
            }
        }

        GiftManager.Instance.GiftBoxRewardsReceived(CurrentGiftBox);

        ToggleRewardsPanel(false);
        ToggleTicketsPanel(true);

        // Checked after the rewards are opened, so the warehouse screen appears if the warehouse
        // reports overflow at that point.
        if(Warehouse.PlayerWarehouse.ShouldShowOverflowDialog())
        {
            UISingleton<WarehouseUIController>.Instance.ToggleVisibility(true);
        }
    }

    public void ToggleTicketsPanel(bool flag)
    {
        UIUtil.ShowHideUiElement(TicketsDisplayPanel, flag);
        if(flag)
        {
            RefreshTicketItems();
        }
    }

    public void ToggleRewardsPanel(bool flag)
    {
        UIUtil.ShowHideUiElement(GiftRewardsPanel, flag);
    }

    void AnimateGiftRewardCards(List<RewardItemWithQuality> rewards)
    {
        ConfirmRewardButton.gameObject.SetActive(false);

        if(rewards == null)
        {
            return;
        }

        int index = 0;
        // Fills cards pairwise until either list runs out. For example, 3 rewards and 5 cards fill
        // cards 0 to 2 and leave index at 3 for the deactivation loop below.
        for(; index < rewards.Count && index < RewardItems.Count; index++)
        {
            GiftRewardDisplayItem rewardDisplayItem = RewardItems[index];
            rewardDisplayItem.Init(rewards[index]);

            DOTweenAnimation anim = rewardDisplayItem.GetComponent<DOTweenAnimation>();
            if(anim != null)
            {
                UIUtil.StartStopDoTweenAnim(anim, true);
            }
            rewardDisplayItem.gameObject.SetActive(true);

            // Only the last filled card gets the listener that reveals the confirm button. Earlier
            // cards have their listeners cleared, so cards reused from a previous opening do not
            // reveal it early.
            if(index == rewards.Count - 1)
            {
                anim.onComplete.AddListener(()=> {ConfirmRewardButton.gameObject.SetActive(true);});
            }
            else
            {
                anim.onComplete.RemoveAllListeners();
            }
        }

        // Deactivate the leftover cards
        for(; index < RewardItems.Count; index++)
        {
            GiftRewardDisplayItem rewardDisplayItem = RewardItems[index];
            rewardDisplayItem.Package = null;
            rewardDisplayItem.gameObject.SetActive(false);
        }
    }

    public void ToggleVisibility(bool flag)
    {
        ToggleTicketsPanel(flag);
        ToggleRewardsPanel(false);
        UIController.Instance.ToggleMainLeftRightButtons(!flag);
        UIUtil.ShowHideUiElement(GiftUIBlackMask, flag);
    }
}
