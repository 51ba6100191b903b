/*
 * Searches a transform's hierarchy by name, checking direct children before recursing depth-first
 * into each child, and returns null when nothing matches.
 */
using UnityEngine;

internal static class TransformExtensions
{
    public static Transform FindDeepChild(this Transform aParent, string aName)
    {
        Transform result = aParent.Find(aName);
        if (result != null)
            return result;
        foreach (Transform child in aParent)
        {
            result = child.FindDeepChild(aName);
            if (result != null)
                return result;
        }

        return null;
    }
}
