using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// The session: what the servers told about the player, the lobby and the rooms, kept across
/// scenes for the screens that show it.
/// </summary>
public class PlayerManager : MonoBehaviour
{
	private static PlayerManager instance;

	// screen size in UI units (Loading)
	public float _scrWidth;
	public float _scrHeight;

	public Api.AuthVersionResponse _authVersion;
	public Api.Player _player;

	// lobby data
	public Api.RingTableType _ringTableType;
	public Api.SitNGoType _sitNGoType;
	public Api.EventTableType _eventTableType;

	// FindRoom results and updates
	public List<Api.SimpleRoom> _rooms;
	public List<Api.SimpleRoom> _roomsUpdate;

	public Api.FriendListResponse _friendList;
	public Api.SpinInfoResponse _spinInfo;
	public Api.PlaySpinResponse _playSpinInfo;
	public Api.GainEventCoinResponse _eventNoticeInfo;

	// BuyIntoGame opened because the player went all-in and has to buy in again
	public bool _isAllInBuyIntoPopup;

	public static PlayerManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Manager/PlayerManager")) as GameObject;
				instance = go.GetComponent<PlayerManager>();
			}

			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		// Loading waits for the Facebook SDK before it checks a stored Facebook login.
		if (!FB.IsInitialized)
		{
			FB.Init();
		}
	}

	/// <summary>
	/// The built-in avatar picked by default_img, as a URL for WWW.
	/// </summary>
	public static string GetDefaultImgPath(int idx)
	{
		string path = PokerUtil.GetStreamingAssetPath() + "/DefaultImg/" + idx + ".png";
		if (!path.Contains("://"))
		{
			path = "file://" + path;
		}
		return path;
	}

	public void CallProfile(int user_id)
	{
		SFManager.Instance.ProfileReq(user_id);
	}

	public void CallFriendList()
	{
		SFManager.Instance.FriendList();
	}

	/// <summary>
	/// Facebook sign-in, then the auth server: a new sign-in, or linking the guest account being
	/// upgraded (Loading._isUpgrade).
	/// </summary>
	public void FBLogin()
	{
		FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email" }, OnFBLogin);
	}

	void OnFBLogin(ILoginResult result)
	{
		// A cancelled login leaves the login chooser as it is.
		if (result.Cancelled)
		{
			return;
		}
		if (result.AccessToken == null)
		{
			Loading._instance.SetState("fb_error", "" + result.Error);
			return;
		}

		if (Loading._isUpgrade)
		{
			Loading._instance.AuthConnectfacebook(result.AccessToken.UserId, result.AccessToken.TokenString);
		}
		else
		{
			Loading._instance.AuthSigninfb(result.AccessToken.UserId, result.AccessToken.TokenString);
		}
	}

	public bool IsFBTokenExpired()
	{
		AccessToken token = AccessToken.CurrentAccessToken;
		return token == null || token.ExpirationTime <= DateTime.Now;
	}
}
