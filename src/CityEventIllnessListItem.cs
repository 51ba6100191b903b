using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An illness item in the list used for city events, shows the illness name & portrait like the regular illness list,
/// but also a chance value for the current city event.
/// </summary>
public class CityEventIllnessListItem : IllnessListItem
{
    [SerializeField]
    TextMeshProUGUI IllnessValueLabel;


    public override void Refresh(IllnessListData data)
    {
        base.Refresh(data);

        RefreshIllnessValue(data.IllnessType);
    }

    /// <summary>
    /// The value comes from the current city event, so a city event must be running whenever this
    /// item is refreshed.
    /// </summary>
    void RefreshIllnessValue(IllnessType illness)
    {
        if (IllnessValueLabel != null)
        {
            int value = CityEventManager.CurrentEvent.GetIllnessValue(illness);
            IllnessValueLabel.text = "+" + value;
        }
    }
}
