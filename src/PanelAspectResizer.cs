/*
 * Scales a panel once at start, comparing its width-to-height ratio with the main camera's aspect
 * and multiplying its local scale by a fixed constant divided by, or times, their ratio.
 */
using UnityEngine;

public class PanelAspectResizer : MonoBehaviour
{
    public PanelAspectResizer()
    {
    }

    private void Start()
    {
        RectTransform rect = GetComponent<RectTransform>();
        float permittedAspectRatio = rect.rect.width / rect.rect.height;

        // Example: panel ratio 2 on camera aspect 1.5 gives offset 1.333, so scale is multiplied
        // by 1.2932 / 1.333, about 0.97; equal ratios leave scale unchanged.
        if (permittedAspectRatio > Camera.main.aspect)
        {
            float offset = permittedAspectRatio / Camera.main.aspect;
            float resizeFactor = 1.2932f / offset;
            rect.localScale *= resizeFactor;
        }
        else if (permittedAspectRatio < Camera.main.aspect)
        {
            float offset = permittedAspectRatio / Camera.main.aspect;
            float resizeFactor = 1.0227f * offset;
            rect.localScale *= resizeFactor;
        }
    }
}
