using DoozyUI;
using System.Collections.Generic;
using UnityEngine;

public class RoomIconsList : MonoBehaviour
{

    public RoomIconsListItem[] ListItems;

	public void RefreshList(List<RoomType> roomTypes, List<int> roomStatuses)
    {
        if (roomTypes == null)
        {
            return;
        }

        if (roomStatuses == null)
        {
            roomStatuses = new List<int>();
        }

        // Pad status list with 0 in case not enough were given
        while (roomStatuses.Count < roomTypes.Count)
        {
            roomStatuses.Add(0);
        }

        // At most, one of the related rooms can have the arrow indicator, which signifies
        // which is the next room that the room dialog should navigate to if its previous or
        // next buttons are currently clicked 
        int arrowIndicatorIndex = 0;

        int roomStatusLength = roomStatuses.Count;
        for(int i = 0; i < roomStatusLength; i++)
        {
            // First uncomplete item detected will be assigned the indicator flag
            if (roomStatuses[i] != 1)
            {
                break;
            }
            arrowIndicatorIndex++;
        }

        // Now init all slots based on which room type and status it is
        int itemIndex = 0;
        for (; itemIndex < ListItems.Length && itemIndex < roomTypes.Count; itemIndex++)
        {
            RoomIconsListItem item = ListItems[itemIndex];

            // Current goal state is unstarted
            if (roomStatuses[itemIndex] == 0)
            {
                item.RefreshNeutral(roomTypes[itemIndex]);
            }
            else
            {
                bool success = roomStatuses[itemIndex] > 0;
                item.RefreshWithStatus(roomTypes[itemIndex], success);
            }

            item.ToggleArrowIndicator(itemIndex == arrowIndicatorIndex);
        }

        // Hide the remaining items
        for (; itemIndex < ListItems.Length; itemIndex++)
        {
            ListItems[itemIndex].Hide();
        }
    }

}
