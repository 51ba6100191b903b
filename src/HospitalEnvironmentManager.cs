using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hospital's surroundings: the floor and outer wall that the paint shop paints, and one floor
/// piece per block, shown while the block is open. Lives in the grid scene.
/// </summary>
public class HospitalEnvironmentManager : MonoBehaviour
{
    public static HospitalEnvironmentManager Instance { get; private set; }

    public GameObject Floor;
    public GameObject OuterWall;

    private Dictionary<int, GameObject> blockFloors = new Dictionary<int, GameObject>();

    private void Awake()
    {
        Instance = this;
        Floor = EnsureRenderedObject(Floor, "Floor");
        OuterWall = EnsureRenderedObject(OuterWall, "OuterWall");
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private GameObject EnsureRenderedObject(GameObject target, string objectName)
    {
        if (target == null)
        {
            target = new GameObject(objectName);
            target.transform.SetParent(transform);
        }
        if (target.GetComponent<MeshRenderer>() == null)
        {
            target.AddComponent<MeshRenderer>();
        }
        return target;
    }

    /// <summary>
    /// Shows the floor of every open block, hides the closed ones and reapplies the current paints.
    /// </summary>
    public void UpdateEnvironment()
    {
        foreach (GridBlock block in BlockManager.Instance.GridBlocks)
        {
            GameObject blockFloor;
            if (!blockFloors.TryGetValue(block.BlockId, out blockFloor) || blockFloor == null)
            {
                blockFloor = new GameObject("BlockFloor_" + block.BlockId);
                blockFloor.transform.SetParent(Floor.transform);
                blockFloor.transform.position = block.GetCenterPosition();
                blockFloors[block.BlockId] = blockFloor;
            }
            blockFloor.SetActive(block.IsOpen);
        }

        if (PaintShop.Instance.OwnedFloorPaints != null)
        {
            PaintShop.Instance.SetCurrentPaints();
        }
    }

    public void ClearEnvironment()
    {
        foreach (GameObject blockFloor in blockFloors.Values)
        {
            if (blockFloor != null)
            {
                Destroy(blockFloor);
            }
        }
        blockFloors.Clear();
    }
}
