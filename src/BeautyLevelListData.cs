/*
 * Wraps one beauty level index as a row of the levels list.
 */
using UnityEngine;

public class BeautyLevelListData
{
    public int LevelIndex;

    public BeautyLevelListData(int levelIndex)
    {
        this.LevelIndex = levelIndex;
    }
}
