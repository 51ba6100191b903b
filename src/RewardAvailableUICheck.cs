using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

/// <summary>
/// Shows the reward-available badge whenever a daily reward can be claimed, polled on every fixed
/// step.
/// </summary>
public class RewardAvailableUICheck : MonoBehaviour
{
    public UIElement RewardAvailableIcon;

    // Update is called every x seconds (fixed timestep)
    void FixedUpdate()
    {
        UIUtil.ShowHideUiElement(RewardAvailableIcon, DailyLoginManager.Instance.IsRewardAvailableForClaiming);
    }

}
