/*
 * Fills one card with the icon and level name for a patient need, given the need type and its
 * integer quality code, and activates the card only after both are set.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

public class PatientNeedCard : MonoBehaviour
{
    public Image NeedImage;
    public TMPro.TextMeshProUGUI NeedName;

    public void Init(PatientNeedType needType, int quality)
    {
        PatientNeedManager.PatientNeedLevel needLevel = PatientNeedManager.GetNeedManagerForNeed(needType).GetNeedLevelFromIntCode(quality);

        // An unknown quality code leaves the card's content and active state unchanged.
        if (needLevel == null)
        {
            return;
        }

        Sprite icon = PatientNeedManager.GetNeedIcon(needType);
        RefreshNeedImage(icon);

        string name = needLevel.GetName();
        RefreshNeedName(name);

        this.gameObject.SetActive(true);
    }

    private void RefreshNeedImage(Sprite sprite)
    {
        if (NeedImage != null)
        {
            NeedImage.sprite = sprite;
        }
    }

    private void RefreshNeedName(string name)
    {
        if (NeedName != null)
        {
            NeedName.text = name;
        }
    }
}
