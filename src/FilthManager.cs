using System.Collections.Generic;

/// <summary>
/// Keeps the filthy floor cells per block region, the bins handymen have set out to empty and the
/// pool of filth graphics. Filth that appears on a cell served by a bin with space goes into the
/// bin instead.
/// </summary>
public static class FilthManager
{
    private static Dictionary<int, HashSet<GridCell>> filthyCells = new Dictionary<int, HashSet<GridCell>>();
    private static Dictionary<int, List<Prop>> binsBeingCleaned = new Dictionary<int, List<Prop>>();
    private static MonoPoolWrapper<GridCellFilth> filthPool;

    /// <summary>
    /// Filthy cells by block region. Cells that are clean again or belong to a grid that was
    /// rebuilt since are dropped first.
    /// </summary>
    public static Dictionary<int, HashSet<GridCell>> FilthyCells
    {
        get
        {
            foreach (HashSet<GridCell> cells in filthyCells.Values)
            {
                cells.RemoveWhere(cell => !cell.IsReallyFilthy || !ReferenceEquals(GridManager.Instance.GetGridCell(cell.GridX, cell.GridY), cell));
            }
            return filthyCells;
        }
    }

    public static void CellBecameFilthy(GridCell cell)
    {
        if (cell == null)
        {
            return;
        }
        if (!GameStateManager.IsLoadingHospital && cell.Filth > GalvoviaSettings.MinCellFilth && cell.AddFilthToBin(cell.Filth))
        {
            cell.Filth = GalvoviaSettings.MinCellFilth;
            return;
        }
        HashSet<GridCell> cells;
        if (!filthyCells.TryGetValue(cell.BlockRegion, out cells))
        {
            cells = new HashSet<GridCell>();
            filthyCells[cell.BlockRegion] = cells;
        }
        cells.Add(cell);
    }

    public static void CellCleaned(GridCell cell)
    {
        if (cell == null)
        {
            return;
        }
        HashSet<GridCell> cells;
        if (filthyCells.TryGetValue(cell.BlockRegion, out cells))
        {
            cells.Remove(cell);
        }
    }

    /// <summary>
    /// A dying patient leaves the cell and its neighbours fully filthy, up to the set number of
    /// cells that can get filthy.
    /// </summary>
    public static void CreateDeathFilth(GridCell cell)
    {
        if (cell == null)
        {
            return;
        }
        List<GridCell> cells = new List<GridCell> { cell };
        cells.AddRange(cell.GetCellNeighbours(true));
        int count = 0;
        for (int i = 0; i < cells.Count && count < GalvoviaSettings.PatientDeathFilthyCells; i++)
        {
            if (cells[i] != null && cells[i].CanGetFilthy)
            {
                cells[i].Filth = GalvoviaSettings.MaxCellFilth;
                count++;
            }
        }
    }

    /// <summary>
    /// A filth graphic from the pool, null when there is no prefab.
    /// </summary>
    public static GridCellFilth GetFilthFromPool()
    {
        if (filthPool == null)
        {
            GridCellFilth prefab = ResourcesManager.Instance.CellFilthPrefab;
            if (prefab == null)
            {
                return null;
            }
            filthPool = new MonoPoolWrapper<GridCellFilth>(prefab, 10, MonoPoolObject.DefaultSleepAction, MonoPoolObject.DefaultAwakeAction, "CellFilth");
        }
        return filthPool.GetObjectFromPool();
    }

    #region Bins

    /// <summary>
    /// The fullest bin of the region that is worth emptying and nobody is emptying yet; it is
    /// claimed for the caller until it is cleaned or the action is cancelled.
    /// </summary>
    public static Prop GetFilthiestBinInRegion(int regionId)
    {
        Prop filthiest = null;
        List<Prop> bins = PropManager.GetPlacedPropsOfType(PropType.Bin);
        for (int i = 0; i < bins.Count; i++)
        {
            Prop bin = bins[i];
            if (bin.CenterCell == null || bin.CenterCell.BlockRegion != regionId || !bin.CanBeEmptied()
                || BinIsBeingCleaned(bin) || bin.GetBinInteractionCell() == null)
            {
                continue;
            }
            if (filthiest == null || bin.StoredFilth > filthiest.StoredFilth)
            {
                filthiest = bin;
            }
        }
        if (filthiest != null)
        {
            List<Prop> claimed;
            if (!binsBeingCleaned.TryGetValue(regionId, out claimed))
            {
                claimed = new List<Prop>();
                binsBeingCleaned[regionId] = claimed;
            }
            claimed.Add(filthiest);
        }
        return filthiest;
    }

    public static bool BinIsBeingCleaned(Prop bin)
    {
        foreach (List<Prop> claimed in binsBeingCleaned.Values)
        {
            if (claimed.Contains(bin))
            {
                return true;
            }
        }
        return false;
    }

    public static void BinCleaned(Prop bin)
    {
        foreach (List<Prop> claimed in binsBeingCleaned.Values)
        {
            claimed.Remove(bin);
        }
    }

    /// <summary>
    /// The handyman gave up on the bin, so another one may claim it.
    /// </summary>
    public static void InteractingBinMovedOrActionCancelled(int regionId, Prop bin)
    {
        List<Prop> claimed;
        if (binsBeingCleaned.TryGetValue(regionId, out claimed) && claimed.Remove(bin))
        {
            return;
        }
        BinCleaned(bin);
    }

    #endregion
}
