/*
 * On Start, puts the localized sprite for its art code on the assigned Image, falling back to an
 * Image on the same object, and keeps the current sprite when no localized sprite exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedImage : MonoBehaviour
{
    [SerializeField]
    Image TargetImage;

    [SerializeField]
    LocalizedArtCode ArtCode;

    void Start()
    {
        if(TargetImage == null)
        {
            TargetImage = GetComponent<Image>();
        }

        Sprite image = ArtLocalizationManager.GetLocalizedSprite(ArtCode);
        if(image != null && TargetImage != null)
        {
            TargetImage.sprite = image;
        }
    }
}
