using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using TMPro;

public class FacebookUserItem : EnhancedScrollerCellView {
	
	public TextMeshProUGUI FriendName;
	
	public RawImage ProfilePicture;
	
	public TextMeshProUGUI FriendScore;

	private FacebookFriendData friend;

	public Image RegularBgImage;
	public Image OwnPlayerBgImage;

	public GameObject VisitButton;
	public TextMeshProUGUI VisitButtonLabel;

	/// <summary>
	/// Refreshes this list element.
	/// </summary>
	public void Refresh(FacebookFriendData friend) {
		if (friend == null) {
			return;
		}

		// The friend is cached for OnVisitButtonClick, so clicking before any Refresh call would
		// throw.
		this.friend = friend;

		RefreshFriendName (friend.FacebookName);

		RefreshFriendScore (friend.Score);

		// Color it if the current player is the owner
		RefreshBackgroundImage(friend.IsCurrentPlayer);

		// Show / hide visit button
		RefreshVisitButton(friend.IsCurrentPlayer);

		// Get the profile picture of this friend
		RefreshProfilePicture(null);
		friend.GetProfilePicture(texture => {
			if (this.friend == friend) {
				RefreshProfilePicture(texture);
			}
		});
	}



	#region Refresh
	private void RefreshFriendName(string name) {
		if (FriendName != null) {
			FriendName.text = name;
		}
	}

	private void RefreshFriendScore(long score) {
		if (FriendScore != null) {
			FriendScore.text = score.ToString ();
		}
	}

	private void RefreshProfilePicture(UnityEngine.Texture texture) {
		if (ProfilePicture != null) {
			ProfilePicture.texture = texture;
		}
	}

	private void RefreshBackgroundImage(bool isOwnPlayer) {
		if(OwnPlayerBgImage != null) {
			OwnPlayerBgImage.gameObject.SetActive (isOwnPlayer);
		}

		if(RegularBgImage != null) {
			RegularBgImage.gameObject.SetActive (!isOwnPlayer);
		}
	}

	public void RefreshVisitButton(bool isOwnPlayer) {
		// We don't need no inputs on ourselves silly! Hide button and return
		if (VisitButton != null) {
			// The current player's own row gets no visit button.
			VisitButton.SetActive(!isOwnPlayer);
		}

		if (VisitButtonLabel != null) {
			string text = LocalizationManager.GetText("UI_CITY_VISIT_TEXT");
			VisitButtonLabel.text = text;
		}
	}

	#endregion






	#region Button Handlers
	/// <summary>
	/// Attached to the visit button, transports the player to the visited players city.
	/// </summary>
	public void OnVisitButtonClick() {
		if (friend.IsCurrentPlayer) {
			return;
		}

		// The in-game player name is preferred, and the Facebook name is used only when there is
		// none.
		string playerName = friend.PlayerName ?? friend.FacebookName;
		NeighbourRequestManager.Instance.RequestFetchNeighbour(null, friend.FacebookId, playerName);
	}
	#endregion // Button Handlers
}
