/*
 * Captures and restores the static layout of the hospital: open grid blocks, rooms, construction
 * sites, stored rooms, corridor props and filthy cells. GetHospitalStaticContainer fills each list
 * from the live managers. LoadHospitalStatic replays them in the order grid, rooms, props. Blocks
 * are therefore opened, filth placed and corridors updated before any room or prop is created.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class HospitalStaticContainer
{
	[JsonProperty ("blocks")]
	public List<int> UnlockedBlocks;
	[JsonProperty ("rooms")]
	public List<RoomContainer> Rooms;
	[JsonProperty ("props")]
	public List<PropContainer> Props;
	[JsonProperty ("stored_rooms")]
	public List<StoredRoomContainer> StoredRooms;
	[JsonProperty ("filthy_cells_x")]
	public List<int> FilthyCellsX;
	[JsonProperty ("filthy_cells_y")]
	public List<int> FilthyCellsY;

	public HospitalStaticContainer ()
	{
	}

	public static HospitalStaticContainer GetHospitalStaticContainer()
	{
		HospitalStaticContainer container = new HospitalStaticContainer ();
		container.SaveRooms ();
		container.SaveProps ();
		container.SaveGrid ();

		return container;
	}

	private void SaveRooms ()
	{
		Rooms = new List<RoomContainer> ();
		for (int i = 0; i < RoomManager.PlacedRooms.Count; i++)
		{
			RoomContainer container = new RoomContainer (RoomManager.PlacedRooms [i]);
			container.PrepareContainerForSave ();
			Rooms.Add(container);
		}

		// Construction sites share the Rooms list with finished rooms; on load they are told apart
		// by a nonzero construction start time.
		for (int j = 0; j < RoomManager.ConstructionSites.Count; j++)
		{
			RoomContainer container = new RoomContainer (RoomManager.ConstructionSites [j]);
			container.PrepareContainerForSave ();
			Rooms.Add(container);
		}

		StoredRooms = new List<StoredRoomContainer>();
		for (int k = 0; k < RoomManager.StoredRooms.Count; k++)
		{
			// Stored rooms are saved as the manager's own container objects, not new ones.
			RoomManager.StoredRooms [k].PrepareContainerForSave ();
			StoredRooms.Add (RoomManager.StoredRooms [k]);
		}
	}

	private void SaveProps ()
	{
		List<Prop> props = PropManager.GetCorridorProps ();
		int numOfProps = props.Count;
		Props = new List<PropContainer> ();
		for (int i = 0; i < numOfProps; ++i)
		{
			PropContainer container = new PropContainer (props [i]);
			container.PrepareContainerForSave ();
			Props.Add (container);
		}
	}

	private void SaveGrid ()
	{
		List<GridBlock> openBlocks = BlockManager.Instance.GridBlocks.FindAll (block => block != null && block.IsOpen);
		UnlockedBlocks = new List<int> ();
		for (int i = 0; i < openBlocks.Count; i++)
		{
			UnlockedBlocks.Add (openBlocks [i].BlockId);
		}

		FilthyCellsX = new List<int>();
		FilthyCellsY = new List<int>();
		// Cells from every filth group are flattened into two parallel coordinate lists, and the
		// grouping key is not saved.
		var iterator = FilthManager.FilthyCells.Keys.GetEnumerator ();
		while (iterator.MoveNext())
		{
			foreach (GridCell cell in FilthManager.FilthyCells[iterator.Current])
			{
				FilthyCellsX.Add (cell.GridX);
				FilthyCellsY.Add (cell.GridY);
			}
		}
	}

	public void LoadHospitalStatic()
	{
		LoadGrid ();
		LoadRooms ();
		LoadProps ();
	}

	private void LoadRooms ()
	{
		// Null entries are skipped so the remaining rooms still load.
		for (int i = 0; i < Rooms.Count; i++) {
			RoomContainer rc = Rooms [i];
			if (rc == null) {
				continue;
			}
			rc.CreateRoomFromContainer ();
		}
		if (StoredRooms != null) {
			for (int i = 0; i < StoredRooms.Count; i++) {
				// Stored rooms are rebuilt from type and level only.
				RoomManager.StoreRoom (StoredRooms [i].RoomType, StoredRooms[i].Level);
			}
		}
	}

	private void LoadProps ()
	{
		for (int i = 0; i < Props.Count; ++i) {
			PropContainer propContainer = Props [i];
			if (propContainer == null) {
				continue;
			}
			propContainer.UpdateLoadedContainer ();
			propContainer.CreatePropFromContainer ();
		}
	}

	private void LoadGrid ()
	{
		for (int i = 0; i < UnlockedBlocks.Count; i++)
		{
			GridBlock block = BlockManager.Instance.GetBlockById (UnlockedBlocks[i]);
			if (block != null)
			{
				block.IsOpen = true;
			}
		}

		if (FilthyCellsX != null && FilthyCellsY != null)
		{
			// Index i pairs X[i] with Y[i], and the loop stops at the end of the shorter list.
			for (int i = 0; i < FilthyCellsX.Count && i < FilthyCellsY.Count; i++)
			{
				GridCell cell = GridManager.Instance.GetGridCell (FilthyCellsX [i], FilthyCellsY [i]);
				if (cell != null)
				{
					FilthManager.CellBecameFilthy (cell);
					// Only cell positions are saved, so every restored cell gets the maximum
					// filth.
					cell.Filth = GalvoviaSettings.MaxCellFilth;
				}
			}
		}
		// Corridors are refreshed after all blocks have been opened.
		GridManager.Instance.UpdateBlockCorridors ();
	}
}
