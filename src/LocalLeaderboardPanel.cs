using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A leaderboard list showing only neighbours in the same city, with a pre-defined amount of player list items.
/// Has no scrolling, all list items are pre-spawned in the scene (8-ish)
/// </summary>
public class LocalLeaderboardPanel : MonoBehaviour
{
    [SerializeField]
    List<PlayerLeaderboardListItem> leaderboardItems;

    /// <summary>
    /// Combines city neighbours with the current player, ranked by reputation highest first.
    /// </summary>
    public void Refresh()
    {
        // copy data from neighbour list
        List<PlayerContainer> playerList = new List<PlayerContainer>();
        playerList.AddRange(NeighbourRequestManager.Instance.CityNeighbours);
        playerList.Add(PlayerContainer.PlayerToContainer(false));
        
        // sort by reputation
        playerList.Sort(delegate (PlayerContainer l1, PlayerContainer l2) {
            int result = l1.Reputation.CompareTo(l2.Reputation);
            return -result; // Sort reputation in descending order
        });
        RefreshList(playerList);
    }

    void RefreshList(List<PlayerContainer> playerList)
    {
        int i = 0;
        // At most as many rows as pre-spawned items; extra players are dropped.
        for (; i < leaderboardItems.Count && i < playerList.Count; i++)
        {
            PlayerLeaderboardListItem item = leaderboardItems[i];
            PlayerContainer player = playerList[i];
            
            // check if own player
            bool isOwnPlayer = string.Compare(player.FriendlyId, PlayerProfile.CurrentPlayer.FriendlyId) == 0;
            // Beauty -1 hides the beauty field; index i gives rank i+1.
            item.RefreshListItem(i, player.PlayerId, player.PlayerName, player.Reputation, player.Level, -1, isOwnPlayer);
            // Index 0 overrides the row alternation set in RefreshListItem, so every non-own row
            // uses the same background.
            item.SetBgHighlight(0, isOwnPlayer);

            item.gameObject.SetActive(true);
        }

        // Disable rest of list, if any
        for (; i < leaderboardItems.Count; i++)
        {
            leaderboardItems[i].gameObject.SetActive(false);
        }
    }
}
