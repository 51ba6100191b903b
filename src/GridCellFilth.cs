using UnityEngine;

/// <summary>
/// The pooled dirt graphic lying on a filthy cell. Its sprite follows how filthy the cell is, and
/// it is hidden while the cell is below the medium filth.
/// </summary>
public class GridCellFilth : MonoPoolObject
{
    public SpriteRenderer FilthRenderer;
    public GridCell Cell { get; private set; }

    public void Init(GridCell cell)
    {
        Cell = cell;
        Vector3 position = cell.Position;
        if (GalvoviaSettings.ShouldRaiseCellFilth)
        {
            position += GalvoviaSettings.CellFilthRaiseOffset;
        }
        transform.position = position;
        if (FilthRenderer == null)
        {
            FilthRenderer = GetComponentInChildren<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Medium filth shows the first dirt sprite, high filth the second, the maximum the third.
    /// </summary>
    public void SetFilth(int filth)
    {
        bool visible = filth >= GalvoviaSettings.MediumCellFilth;
        gameObject.SetActive(visible);
        if (!visible || FilthRenderer == null)
        {
            return;
        }
        int index = 0;
        if (filth >= GalvoviaSettings.MaxCellFilth)
        {
            index = 2;
        }
        else if (filth >= GalvoviaSettings.HighCellFilth)
        {
            index = 1;
        }
        FilthRenderer.sprite = ResourcesManager.Instance.GetCellFilthSprite(index);
    }
}
