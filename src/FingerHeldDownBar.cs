/*
 * Shows a fill bar for how long a finger has been held down: it stays hidden below a small
 * threshold and otherwise fills as the hold time nears LeanTouch's held threshold.
 */
using UnityEngine;

using UnityEngine.UI;

using LeanTouch = Lean.LeanTouch;

public class FingerHeldDownBar : MonoBehaviour
{
    public Image BarImage;
    public GameObject BarPanel;

    /// <summary>
    /// value at which this bar will be shown
    /// </summary>
    private float holdDownThreshold = 0.1f;

    public void UpdateBar( float timeHeldDown )
    {
        if ( BarImage == null || BarPanel == null )
        {
            return;
        }

        if ( timeHeldDown < holdDownThreshold )
        {
            // inactive bar
            BarPanel.SetActive(false);
            return;
        }

        float heldThreshold = LeanTouch.Instance.HeldThreshold;
        // The value is not clamped: for example, 0.5 s held against a 1 s threshold gives 0.5.
        float progress = timeHeldDown / heldThreshold;

        BarImage.fillAmount = progress;
        BarPanel.SetActive(true);
    }
}
