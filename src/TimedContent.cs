/*
 * Holds time-limited unlock windows sent by the server and answers whether a prop, outer wall
 * paint, inner wall paint or floor paint is unlocked now, and for how long. GameLoadingFinished
 * asks the server for this data outside local play and hospital visits. UpdateTimedContent stores
 * only containers that have not yet ended, and UpdateStep prunes null and expired entries. Each
 * query scans the list, skipping nulls, containers whose IsAvailable is false and containers that
 * do not include the item.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimedContent : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}

/// <summary>
/// server will provide this type of class and then client will decide if the prop is unlocked for the user at that time
/// </summary>
public class TimedContentManager
{
    /// <summary>
    /// Created lazily by Instance on first access.
    /// </summary>
    static TimedContentManager instance;
    /// <summary>
    /// Duplicates are not filtered: a container sent twice is stored twice until Clear or expiry
    /// removes it.
    /// </summary>
    public List<TimedContentContainer> TimedContent;

    public TimedContentManager()
    {
        TimedContent = new List<TimedContentContainer>();
    }


    public static TimedContentManager Instance
    {
        get {

            if (instance == null)
            {
                instance = new TimedContentManager();
            }

            return instance;
            
        }
    }

    public void GameLoadingFinished()
    {
        // Local play and visits to another hospital make no server request, so the list stays as
        // it is.
        if (GameStateManager.LocalPlay || GameStateManager.IsVisitingHospital)
            return;

        WebSocketCommunicator.Instance.RequestTimedContentInfo();
    }

    public void Clear()
    {
        TimedContent.Clear();
    }

    public void UpdateTimedContent(GetTimedContentResponseData respData)
    {
        // A null response is ignored; each container then goes through AddTimedContent and its
        // end-date filter.
        if (respData == null)
            return;

        for (int i = 0; i < respData.TimedContent.Length; i++)
        {
            AddTimedContent(respData.TimedContent[i]);
            
        }
    }

    public void AddTimedContent(TimedContentContainer container)
    {
        if (container == null)
            return;

        // Containers that have already ended by the server-based clock are dropped on arrival.
        if (container.EndDate <= TimeManager.Now)
            return;

        TimedContent.Add(container);
    }

    /// <summary>
    /// Walks backwards so that RemoveAt does not shift entries that have not been visited yet.
    /// </summary>
    public void UpdateStep()
    {
        // remove finished container, if server hasnt send a message to remove them
        for (int i = TimedContent.Count-1; i >= 0; i--)
        {
            if (TimedContent[i] == null)
            {
                TimedContent.RemoveAt(i);
                continue;
            }

            if (TimedContent[i].EndDate <= TimeManager.Now)
            {
                TimedContent.RemoveAt(i);
                continue;
            }
        }
    }

    /// <summary>
    /// True when at least one available container includes this prop type and variation.
    /// </summary>
    public bool IsPropAvailable(PropType propType, int variation)
    {
        for (int i = TimedContent.Count - 1; i >= 0; i--)
        {
            TimedContentContainer cont = TimedContent[i];

            if (cont == null) continue;
            if (!cont.IsAvailable()) continue;
            if (!cont.ContentData.IsPropContained(propType, variation)) continue;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the longest seconds left among matching available containers, or 0 when none match;
    /// containers ending in 120 s and 3600 s give 3600.
    /// </summary>
    public float GetMaxRemainingPropTime(PropType propType, int variation)
    {
        float longestTime = 0;

        for (int i = TimedContent.Count - 1; i >= 0; i--)
        {
            TimedContentContainer cont = TimedContent[i];

            if (cont == null) continue;
            if (!cont.IsAvailable()) continue;
            if (!cont.ContentData.IsPropContained(propType, variation)) continue;

            longestTime = Mathf.Max(longestTime, (float)TimeManager.GetSecondsUntil(cont.EndDate));
        }

        return longestTime;
    }

    /// <summary>
    /// Same scan as IsPropAvailable, matched on outer wall paint type.
    /// </summary>
    public bool IsOuterWallAvailable(OuterWallPaintType wallType)
    {
        for (int i = TimedContent.Count - 1; i >= 0; i--)
        {
            TimedContentContainer cont = TimedContent[i];

            if (cont == null) continue;
            if (!cont.IsAvailable()) continue;
            if (!cont.ContentData.IsOuterWallContained(wallType)) continue;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same maximum as GetMaxRemainingPropTime, for outer wall paint; 0 means no matching available
    /// container.
    /// </summary>
    public float GetMaxRemainingOuterWallTime(OuterWallPaintType wallType)
    {
        float longestTime = 0;

        for (int i = TimedContent.Count - 1; i >= 0; i--)
        {
            TimedContentContainer cont = TimedContent[i];

            if (cont == null) continue;
            if (!cont.IsAvailable()) continue;
            if (!cont.ContentData.IsOuterWallContained(wallType)) continue;

            longestTime = Mathf.Max(longestTime, (float)TimeManager.GetSecondsUntil(cont.EndDate));
        }

        return longestTime;
    }

    /// <summary>
    /// Same scan as IsPropAvailable, matched on inner wall paint type.
    /// </summary>
    public bool IsInnerWallAvailable(InnerWallPaintType wallType)
    {
        for (int i = TimedContent.Count - 1; i >= 0; i--)
        {
            TimedContentContainer cont = TimedContent[i];

            if (cont == null) continue;
            if (!cont.IsAvailable()) continue;
            if (!cont.ContentData.IsInnerWallContained(wallType)) continue;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same maximum as GetMaxRemainingPropTime, for inner wall paint; 0 means no matching available
    /// container.
    /// </summary>
    public float GetMaxRemainingInnerWallTime(InnerWallPaintType wallType)
    {
        float longestTime = 0;

        for (int i = TimedContent.Count - 1; i >= 0; i--)
        {
            TimedContentContainer cont = TimedContent[i];

            if (cont == null) continue;
            if (!cont.IsAvailable()) continue;
            if (!cont.ContentData.IsInnerWallContained(wallType)) continue;

            longestTime = Mathf.Max(longestTime, (float)TimeManager.GetSecondsUntil(cont.EndDate));
        }

        return longestTime;
    }


    /// <summary>
    /// Same scan as IsPropAvailable, matched on floor paint type.
    /// </summary>
    public bool IsFloorAvailable(FloorPaintType floorType)
    {
        for (int i = TimedContent.Count - 1; i >= 0; i--)
        {
            TimedContentContainer cont = TimedContent[i];

            if (cont == null) continue;
            if (!cont.IsAvailable()) continue;
            if (!cont.ContentData.IsFloorContained(floorType)) continue;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same maximum as GetMaxRemainingPropTime, for floor paint; 0 means no matching available
    /// container.
    /// </summary>
    public float GetMaxRemainingFloorTime(FloorPaintType floorType)
    {
        float longestTime = 0;

        for (int i = TimedContent.Count - 1; i >= 0; i--)
        {
            TimedContentContainer cont = TimedContent[i];

            if (cont == null) continue;
            if (!cont.IsAvailable()) continue;
            if (!cont.ContentData.IsFloorContained(floorType)) continue;

            longestTime = Mathf.Max(longestTime, (float)TimeManager.GetSecondsUntil(cont.EndDate));
        }

        return longestTime;
    }
}
