/*
 * Represents one patient thought placed on the grid: its type, the cell it was reported at, an
 * optional linked item and how many reports were merged into it. Positivity and text are looked up
 * from the shared definitions in PatientThoughtManager. Equality by cell, type and linked item is
 * what lets list removal find a matching thought.
 */
using System.Collections.Generic;

using UnityEngine;

public class PatientThought
{
    public ThoughtType ThoughtType;
    public GridCell Cell;
    public GridItem LinkedItem;

    /// <summary>
    /// Starts at 1; PatientThoughtManager.AddThought increments it when a nearby report is merged
    /// into this thought.
    /// </summary>
    public int ThoughtCounter;

    public PatientThought(GridCell cell, ThoughtType thoughtType, GridItem linkedItem = null)
    {
        ThoughtType = thoughtType;
        Cell = cell;
        LinkedItem = linkedItem;
        ThoughtCounter = 1;
    }

    public bool IsPositive => PatientThoughtManager.GetPatientThought(ThoughtType).IsPositive;
    public string PatientDescription => PatientThoughtManager.GetPatientThought(ThoughtType).PatientString;
    public string AdvisorDescription => PatientThoughtManager.GetPatientThought(ThoughtType).AdvisorString;

    public Vector3 Position
    {
        get
        {
            return (LinkedItem != null) ? LinkedItem.CenterCell.Position : Cell.Position;
        }
    }

    /// <summary>
    /// FilthyFloor thoughts raise an alert only while the counter is positive; every other type
    /// always does.
    /// </summary>
    public bool ShouldShowAlert()
    {
        return (ThoughtType != ThoughtType.FilthyFloor || ThoughtCounter > 0);
    }

    /// <summary>
    /// When this thought has no linked item, the linked item of obj is not compared.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is PatientThought)
        {
            PatientThought pT = obj as PatientThought;
            if (Cell.Equals(pT.Cell) && ThoughtType == pT.ThoughtType)
            {
                return (LinkedItem != null) ? LinkedItem.Equals(pT.LinkedItem) : true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses only Cell and ThoughtType, which equal thoughts always share, so hashing stays
    /// consistent with Equals.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 31 + Cell.GetHashCode();
        hash = hash * 31 + ThoughtType.GetHashCode();
        return hash;
    }
}

/// <summary>
/// Compares ThoughtType values directly and hashes them by their integer value; the dictionaries in
/// PatientThoughtManager are built with it.
/// </summary>
public class PatientThoughtComparer : IEqualityComparer<ThoughtType>
{
    public bool Equals(ThoughtType x, ThoughtType y)
    {
        return x == y;
    }

    public int GetHashCode(ThoughtType obj)
    {
        return (int)obj;
    }
}
