using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System;
using System.Collections.Generic;

/// <summary>
/// Base list controller that feeds a scroller with cells built from its data.
/// </summary>
public abstract class EnhancedListController : MonoBehaviour, IEnhancedScrollerDelegate
{
	#region Variables, Properties and Emitters

	/// <summary>
	/// Cell size
	/// </summary>
	public int CellSize = 0;

	[SerializeField]
	protected EnhancedScroller ScrollView = null;

	[SerializeField]
	protected EnhancedScrollerCellView CellPrefab = null;

	/// <summary>
	/// Data shown by the cells of the list.
	/// </summary>
	protected List<object> Data = null;

	#endregion

	#region Abstract Methods

	/// <summary>
	/// This function is designed to repopulate data for the data set so the list can function correctly
	/// </summary>
	public abstract void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex);

	#endregion

	#region Lifecycle

	/// <summary>
	/// Normally, instantiating a prefab of these list elements will inherently handle creation of list data
	/// over time, however if a prefab is created manually by external code without those lifecycle events from
	/// Unity, certain functionality may not be created.
	/// </summary>
	protected virtual void Start()
	{
		// Fails hard at start so a missing scroller reference is caught on setup rather than at
		// first scroll.
		if( ScrollView == null )
		{
			throw new Exception( string.Concat( "Scroll view not set for list controller ", name ) );
		}

		// The scroller asks this object for cell count, sizes and views from here on.
		ScrollView.Delegate = this;

		// Subclasses may fill Data before Start; that list is kept, otherwise an empty list is
		// made so counts read zero.
		if( Data == null )
		{
			Data = new List<object>();
		}
	}

	#endregion

	#region Enhanced Scroller Implementation

	/// <summary>
	/// Gets a cell view from the scroller, fills it with data and activates it.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the cell view.</param>
	/// <param name="dataIndex">The index of the data for the cell.</param>
	/// <param name="cellIndex">The index of the cell.</param>
	/// <returns>The cell view</returns>
	public virtual EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
	{
		// The scroller may hand back a recycled view, so every field must be set again in
		// RefreshCellViewData.
		var cellView = ScrollView.GetCellView(CellPrefab);
		RefreshCellViewData( cellView, dataIndex, cellIndex );

		// Views can come back inactive from recycling, so they are turned on after being filled.
		cellView.gameObject.SetActive(true);
		return cellView;
	}

	/// <summary>
	/// Gets the size of a cell, which is CellSize by default.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the cell size.</param>
	/// <param name="dataIndex">The index of the cell that we want the size of.</param>
	/// <returns>The size it needs to be.</returns>
	public virtual float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
	{
		return CellSize;
	}

	/// <summary>
	/// This tells the scroller the number of cells that should have room allocated. This should be the length of your data array.
	/// </summary>
	/// <param name="scroller">The scroller that is requesting the data size.</param>
	/// <returns>The number of cells</returns>
	public virtual int GetNumberOfCells(EnhancedScroller scroller)
	{
		return GetDataCount();
	}

	/// <summary>
	/// Total amount of data elements we have
	/// </summary>
	public int GetDataCount()
	{
		// Null Data counts as zero cells.
		return (Data == null) ? 0 : Data.Count;
	}

	#endregion
}
