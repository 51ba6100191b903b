/*
 * Relays the start and end of the gift box opening animation to UnityEvents assigned in the
 * inspector, plays the package-arrived sound when opening starts, and hides the assigned gift box
 * element on close.
 */
using UnityEngine;

public class GiftBoxAnimationController : MonoBehaviour
{
    public DoozyUI.UIElement giftBox;

    public UnityEngine.Events.UnityEvent OnGiftOpened;

    public UnityEngine.Events.UnityEvent OnGiftStart;

    public void BoxOpeningStarted()
    {
        if(OnGiftStart != null)
        {
            OnGiftStart.Invoke();
        }
        AudioManager.Instance.PlaySoundFX(AudioManager.SoundFXType.WhPackageArrived);
    }

    public void BoxOpeningFinished()
    {
        if(OnGiftOpened != null)
        {
            OnGiftOpened.Invoke();
        }
    }

    public void CloseBox()
    {
        if(giftBox != null)
        {
            UIUtil.ShowHideUiElement(giftBox, false);
        }
    }
}
