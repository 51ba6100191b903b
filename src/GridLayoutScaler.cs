using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GridLayoutScaler : MonoBehaviour
{
    /// <summary>
    /// The fixed width that the GridLayoutGroup should take up
    /// </summary>
    public Vector2 MaxSize;

    /// <summary>
    /// Determines whether row and column dimensions should be equal (a square) or allow for a rectangular layout if necessary.
    /// </summary>
    public bool ForceSquareDimensions;

    public void Start()
    {
        StartCoroutine(Resize());
    }

    private IEnumerator Resize()
    {
        var gridLayout = GetComponent<GridLayoutGroup>();

        if (gridLayout == null)
        {
            Debug.LogError("Could not find grid layout group attached to object " + gameObject.name);
        }
        else if (gridLayout.constraint != GridLayoutGroup.Constraint.FixedColumnCount &&
                 gridLayout.constraint != GridLayoutGroup.Constraint.FixedRowCount)
        {
            Debug.LogError("Cannot adjust grid layout scale: type must be either fixed column or row count. Object: " + gameObject.name);
        }
        else
        {
            // Ensure that grid layout knows about size changes to GUI elements
            yield return new WaitForEndOfFrame();

            var rectTransform = GetComponent<RectTransform>();

            var maxWidth = rectTransform.rect.width - gridLayout.padding.left - gridLayout.padding.right;
            var maxHeight = rectTransform.rect.height - gridLayout.padding.bottom - gridLayout.padding.top;
            var numberOfElements = gridLayout.constraintCount;

            // Both axes divide by the one constraint count; a 300x200 rect with 3 columns gives
            // 100x66.7 per cell.
            var calculatedSize = new Vector2(maxWidth / numberOfElements, maxHeight / numberOfElements);

            if (ForceSquareDimensions) {
                // Square mode takes the larger side, so 100x66.7 becomes 100x100 before clamping.
                calculatedSize.x = Mathf.Max(calculatedSize.x, calculatedSize.y);
                calculatedSize.y = calculatedSize.x;
            }

            calculatedSize = ConstrainCellSize(calculatedSize, 
                                               gridLayout.cellSize,
                                               MaxSize);


            gridLayout.cellSize = calculatedSize;
        }
    }

    /// <summary>
    /// Constrains the cell size calculated into one of the three following:
	/// 1) Current size - calculated size is no smaller than the members already on the list
    /// 2) Regular size - calculated size is within bounds of current size and max dimensions
    /// 3) Max size - calculated size is larger than max set by the user, so we just constrain to max
    /// </summary>
    /// <returns>The cell size.</returns>
    /// <param name="calculatedSize">Calculated size.</param>
    /// <param name="currentsize">Currentsize.</param>
    /// <param name="maxSize">Max size.</param>
    private static Vector2 ConstrainCellSize(Vector2 calculatedSize, Vector2 currentsize, Vector2 maxSize)
    {
        var currentWidth = currentsize.x;
        var currentHeight = currentsize.y;

		// Make sure buttons are no smaller than already configured grid layout
		var width = Mathf.Clamp(calculatedSize.x, currentWidth, maxSize.x);
		var height = Mathf.Clamp(calculatedSize.y, currentHeight, maxSize.y);

        return new Vector2(width, height);
    }
}
