using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Handles updating level locked ui elements
/// </summary>
public class LevelLockedUIManager : MonoBehaviour
{
    #region Variables, Properties and Emitters

    /// <summary>
    /// The singleton.
    /// </summary>
    private static LevelLockedUIManager instance;
    public static LevelLockedUIManager Instance
    {
        get
        {
            // Found lazily so elements can register in their Start even if this object's Awake
            // order is unknown.
            if (instance == null)
            {
                instance = FindObjectOfType<LevelLockedUIManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// List of level locked ui elements
    /// </summary>
    private List<LevelLockedUIElement> levelLockedElements;

    /// <summary>
    /// Flag to check if initilized or not incase of no other class needs refressence to this object start is never called
    /// </summary>
	private bool initialized;

    #endregion Variables, Properties and Emitters
    #region Lifecycle

    /// <summary>
    /// Performs initial setup on level locked UI manager singleton
    /// </summary>
    private void Awake()
    {
        Init();
    }
    private void Init()
    {
        if (initialized) return;

        levelLockedElements = new List<LevelLockedUIElement>();

        initialized = true;
    }

    /// <summary>
    /// Runs every fixed step over every registered element; destroyed elements stay in the list and
    /// are skipped.
    /// </summary>
    private void FixedUpdate()
    {
        for (int i = 0; i < levelLockedElements.Count; i++)
        {
            if (levelLockedElements[i] != null)
            {
                levelLockedElements[i].UpdateStep();
            }
        }
    }

    #endregion // Lifecycle
    #region Level Locked UI Element API

    /// <summary>
    /// Adds the level locked ui element.
    /// </summary>
    /// <param name="element">Element.</param>
    public void AddLevelLockedUIElement(LevelLockedUIElement element)
    {
        // Duplicates are not checked, so an element added twice is updated twice.
        if (element == null) return;

        levelLockedElements.Add(element);
    }

    /// <summary>
    /// Cleanup
    /// </summary>
    private void OnDestroy()
    {
        levelLockedElements.Clear();
    }

    #endregion // Interface
}
