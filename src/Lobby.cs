using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene controller of the lobby, where sign-in lands. On the first entry it opens the news pages
/// one after another (WebviewManager calls CheckNewsInfo when one closes); the pages' ring_table and
/// sit_n_go commands find a table of a stake and join it.
/// </summary>
public class Lobby : MonoBehaviour {
	public static Lobby _instance;

	// A news page or a table search started from one is running.
	public bool _isPlaying;

	// News pages still to open.
	private List<Api.EventTableType> _news = new List<Api.EventTableType>();
	// The news opens on the first lobby entry of the run, that is of the PlayerManager keeping the
	// session (a later sign-in in the same run keeps it too).
	private static PlayerManager _newsShownTo;

	void Awake() {
		_instance = this;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	void Start() {
		if( PlayerManager.Instance._player == null ) {
			SceneManager.LoadScene("Loading");
			return;
		}

		ConnectionLost.Instance.Init();
		WaitingManager.Instance.Hide();
		SoundManager.Instance.PlayBGM();
		// The find-room screen opened from here shows no table until its first search.
		PlayerManager.Instance._rooms = new List<Api.SimpleRoom>();

		if( _newsShownTo != PlayerManager.Instance ) {
			_newsShownTo = PlayerManager.Instance;
			Api.EventTableType ev = PlayerManager.Instance._eventTableType;
			if( ev != null && !string.IsNullOrEmpty(ev.help_url) ) {
				_news.Add(ev);
			}
			CheckNewsInfo();
		}
	}

	/// <summary>
	/// Opens the next news page, skipping one the player asked not to see again today (the
	/// "dontshowtoday" mark WebviewManager stores); with none left the lobby is free again.
	/// </summary>
	public void CheckNewsInfo() {
		string userPopup = PlayerPrefs.GetString("SuggestPopup", string.Empty);
		while( _news.Count > 0 ) {
			Api.EventTableType ev = _news[0];
			_news.RemoveAt(0);
			if( userPopup.Contains(ev.help_url + "///" + System.DateTime.Today.ToString("yyyyMMdd") + "???") ) {
				continue;
			}
			_isPlaying = true;
			WebviewManager.Instance.Open(ev.help_url, true, ev.code, ev.event_ends_in, true, string.Empty);
			return;
		}
		_isPlaying = false;
	}

	/// <summary>
	/// The highest ring-table stake (1-based id) whose maximum buy-in the player's chips cover; 1
	/// when none does.
	/// </summary>
	public int GetRingTableIdx() {
		int idx = 1;
		List<Api.RingTableStake> stakes = PlayerManager.Instance._ringTableType.stakes;
		for( int i=0; i<stakes.Count; i++ ) {
			if( PlayerManager.Instance._player.chip >= stakes[i].buy_in_max ) {
				idx = i + 1;
			}
		}
		return idx;
	}

	/// <summary>
	/// The highest sit-n-go stake (1-based id) whose join fee the player's chips cover; 1 when none
	/// does.
	/// </summary>
	public int GetSitNGoIdx() {
		int idx = 1;
		List<Api.SitNGoStake> stakes = PlayerManager.Instance._sitNGoType.stakes;
		for( int i=0; i<stakes.Count; i++ ) {
			if( PlayerManager.Instance._player.chip >= stakes[i].join_fee ) {
				idx = i + 1;
			}
		}
		return idx;
	}

	/// <summary>
	/// Looks for a ring table of stake idx; users and speed are the page's values, "any" meaning
	/// every one. The answer comes back to SetResponse.
	/// </summary>
	public void ClickRingTableByStakeId( int idx, string users, string speed ) {
		_isPlaying = true;
		WaitingManager.Instance.Show();
		SFManager.Instance.FindRoomReq( "ring_table", "" + idx, speed.Equals("any") ? "all" : speed, users.Equals("any") ? "all" : users );
	}

	public void ClickSitNGo( int idx, int people ) {
		_isPlaying = true;
		// The seat count asked for is the one an "any" command asks for next time.
		DBManager.Instance.SetPrevSeatSitNGo( people );
		WaitingManager.Instance.Show();
		SFManager.Instance.FindRoomReq( "sit_n_go", "" + idx, "all", "" + people );
	}

	/// <summary>
	/// Joins the first room found with a free seat, with the same chip checks as a tap on a room in
	/// FindRoom (PlayerObj); with none, FindRoom shows the search.
	/// </summary>
	public void SetResponse( Api.FindRoomResponse res ) {
		_isPlaying = false;
		for( int i=0; i<res.rooms.Count; i++ ) {
			Api.SimpleRoom room = res.rooms[i];
			if( room.players.Count >= room.max_seat ) {
				continue;
			}

			int stake_idx = int.Parse(room.stake_id) - 1;
			if( room.game_type.Equals("ring_table") ) {
				bool bOK = true;
				if( stake_idx >= 0 && stake_idx < PlayerManager.Instance._ringTableType.stakes.Count ) {
					bOK = PlayerManager.Instance._player.chip >= PlayerManager.Instance._ringTableType.stakes[stake_idx].buy_in_max;
				}
				SFManager.Instance.JoinFoundRoom( room.room_id, bOK );
			}
			else {
				if( stake_idx >= 0 && stake_idx < PlayerManager.Instance._sitNGoType.stakes.Count
					&& PlayerManager.Instance._player.chip < PlayerManager.Instance._sitNGoType.stakes[stake_idx].join_fee ) {
					WaitingManager.Instance.Hide();
					PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError, 2);
					return;
				}
				SFManager.Instance.JoinFoundRoom( room.room_id, true );
			}
			return;
		}
		SceneManager.LoadScene("FindRoom");
	}
}
