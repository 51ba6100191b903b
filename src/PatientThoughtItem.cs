/*
 * Shows one thought type as an icon with a background and a status mark. Refresh stores the type
 * and sets the icon and text. When a definition exists, it picks the background and mark from
 * whether the thought is positive, and it always collapses the description element.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PatientThoughtItem : MonoBehaviour
{
    public Image ItemImage;
    public Image BgImage;
    public Image SuccessImage;
    public GameObject ItemDescElement;
    public TextMeshProUGUI ItemDescText;

    private ThoughtType thoughtType;

    public void Refresh(ThoughtType thoughtType)
    {
        this.thoughtType = thoughtType;
        UpdateImage();
        UpdateBubbleText();

        PatientThoughtManager.PatientThoughtDefinition patientThought = PatientThoughtManager.GetPatientThought(thoughtType);
        if (patientThought != null)
        {
            // Both visuals use the same IsPositive flag: a positive thought gets the blue
            // background and a checkmark, and a negative one gets red and an exclamation mark.
            UpdateImageBackground(patientThought.IsPositive);
            UpdateImageSuccess(true, patientThought.IsPositive);
        }
        if (ItemDescElement != null)
        {
            ItemDescElement.gameObject.SetActive(false);
        }
    }

    public void UpdateImageBackground(bool positive)
    {
        if (BgImage != null)
        {
            if (positive)
            {
                BgImage.sprite = ResourcesManager.Instance.ThoughtBlueBgSprite;
            }
            else
            {
                BgImage.sprite = ResourcesManager.Instance.ThoughtRedBgSprite;
            }
        }
    }
    public void UpdateImageSuccess(bool visible, bool success)
    {
        if (SuccessImage != null)
        {
            SuccessImage.gameObject.SetActive(visible);
        }

        // When the mark is hidden or the image reference is missing, the sprite is left unchanged.
        if (visible == false || SuccessImage == null)
        {
            return;
        }
        if (success == true)
        {
            SuccessImage.sprite = ResourcesManager.Instance.CheckmarkSprite;
        }
        else
        {
            SuccessImage.sprite = ResourcesManager.Instance.ExclamationMarkSprite;
        }
    }

    private void UpdateImage()
    {
        if (ItemImage != null)
        {
            Sprite sprite = PatientThoughtManager.GetSpriteForThought(thoughtType);
            ItemImage.sprite = sprite;
        }
    }

    private void UpdateBubbleText()
    {
        if (ItemDescText != null)
        {
            string patientString = PatientThoughtManager.GetPatientThought(thoughtType).PatientString;
            ItemDescText.text = patientString;
        }
    }

    public void ToggleVisibility(bool flag)
    {
        this.gameObject.SetActive(flag);
    }
}
