/*
 * Fills a scrolling list with the player's friends. Refresh asks FacebookManager for friends only
 * when logged in, and its callback rebuilds Data and shows the scroll view. The scroller then
 * reads rows back through GetNumberOfCells and RefreshCellViewData, so Data is the state both
 * sides share and must be rebuilt before ReloadData runs.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;

public class FacebookFriendList : EnhancedListController {
	
	/// <summary>
	/// Refreshes the friends list, queries Facebook / server as needed
	/// </summary>
	public void Refresh() {
		// When not logged in, nothing is fetched and the list keeps whatever it last showed.
		if(!FacebookManager.IsFacebookLoggedIn()) {
			return;
		}

		FacebookManager.GetFacebookFriends(FacebookFriendsArrived);
	}

	/// <summary>
	/// Rows are rebuilt before the view is shown.
	/// </summary>
	private void FacebookFriendsArrived() {
		RefreshFriendList();
		ToggleVisibility(true);
	}

	public void RefreshFriendList() {
		List<FacebookFriendData> friends = FacebookManager.Friends;
		if (friends == null) {
			return;
		}

		// Tell our list controller to reload with the friends
		Data.Clear ();

		for(int i = 0; i < friends.Count; i++) {
			FacebookFriendData iteratedFriend = friends[i];

			if (iteratedFriend == null) {
				continue;
			}

			// Entries with a negative score are left out, while a score of 0 is still listed.
			if (iteratedFriend.Score < 0) {
				continue;
			}

			Data.Add(iteratedFriend);
		}
		// Refresh our actual bits and pieces.
		ScrollView.ReloadData ();
	}

	public void ToggleVisibility(bool flag) {
		UnityEngine.GameObject friends = this.ScrollView.gameObject;
		DoozyUI.UIElement element = friends.GetComponent<DoozyUI.UIElement> ();

		UIUtil.ShowHideUiElement (element, flag);
	}

	// EnchancedListController overrides - handled by logic above
	public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex) {
		// Returns without touching the cell when Data is null or the index lies past its end.
		if (this.Data == null || dataIndex >= this.Data.Count) {
			return;
		}

		FacebookUserItem itemCell = cellView as FacebookUserItem;
		FacebookFriendData iterator = this.Data [dataIndex] as FacebookFriendData;

		itemCell.Refresh (iterator);
	}

	public override int GetNumberOfCells(EnhancedScroller scroller) {
		if(this.Data == null) {
			return 0;
		}

		return this.Data.Count;
	}
}
