/*
 * Holds one Facebook friend's names, id and score, and caches the profile picture fetched through
 * FacebookManager so later requests return the stored texture.
 */
using UnityEngine;
using Facebook.Unity;

public class FacebookFriendData {

	public string FacebookName;
	public string PlayerName;
	public string FacebookId;
	long score;
	public bool IsCurrentPlayer;

	Texture profilePicture;

	public FacebookFriendData(string name, string id)
	{
		this.FacebookName = name;
		this.FacebookId = id;
		IsCurrentPlayer = false;

		score = -1;

		profilePicture = null;
	}



	/// <summary>
	/// For the current player the score comes from the live profile reputation, so the stored value
	/// is ignored; for others it is -1 until set.
	/// </summary>
	public long Score
	{
		get
		{
			if (IsCurrentPlayer)
			{
				return PlayerProfile.CurrentPlayer.Reputation;
			}
			else
			{
				return score;
			}
		}
		set
		{
			this.score = value;
		}
	}

	public void GetProfilePicture( System.Action<Texture> callback )
	{
		if (!FacebookManager.IsFacebookLoggedIn()) {
			// Should already be handled by now in the FriendsDataView
			return;
		}

		if (profilePicture != null)
		{
			if( callback != null )
				callback(profilePicture);

			return;
		}

		string userIdToGet = (IsCurrentPlayer) ? "me" : FacebookId;

		FacebookManager.GetFacebookProfilePicture(FacebookId, (texture)=>{
			profilePicture = texture;
			if( callback != null )
				callback(texture);
		});
	}
}
