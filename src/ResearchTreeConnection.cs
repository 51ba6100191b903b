/*
 * Colours a research tree connection line white when the given recipe is researchable, and a fixed
 * locked colour otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchTreeConnection : MonoBehaviour
{
    /// <summary>
    /// Connection image.
    /// </summary>
    [SerializeField]
    private Image connectionImage;

    #region Private members

    // RGBA(88, 139, 178, 255)
    private static readonly Color lockedConnectionColor = UIUtil.HexToColor("588BB2FF");

    #endregion Private members

    #region Public methods

    /// <summary>
    /// Refresh connection UI element.
    /// </summary>
    public void Refresh(ResearchCraftType recipeType)
    {
        // The researchable state is read from the manager on each call.
        bool isResearchable = ResearchCraftManager.Instance.IsRecipeResearchable(recipeType);

        Color col = Color.white;
        if (!isResearchable)
        {
            col = lockedConnectionColor;
        }

        // An unassigned image is skipped, so Refresh then changes nothing.
        if (connectionImage != null)
        {
            connectionImage.color = col;
        }
    }

    #endregion Public methods
}
