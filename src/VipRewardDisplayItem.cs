/*
 * Adds a received marker to a reward card: RefreshReceived shows one of two images and hides the
 * other, skipping either one if it is unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipRewardDisplayItem : GiftRewardDisplayItem
{
    [SerializeField]
    GameObject receivedImage;

    [SerializeField]
    GameObject notReceivedImage;

    public void RefreshReceived(bool received)
    {
        if(receivedImage != null)
        {
            receivedImage.SetActive(received);
        }
        if(notReceivedImage != null)
        {
            notReceivedImage.SetActive(!received);
        }
    }
}
