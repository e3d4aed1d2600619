using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene controller for the league ranking. The rows (RankObj) come from the LeagueRank answers;
/// the last row of each page asks for the next page once it scrolls into view.
/// </summary>
public class League : MonoBehaviour {
	public static League _instance;

	public UIScrollView _sv;
	public UIGrid _grid;

	public UILabel _myRank;
	public UILabel _myReward;
	public UILabel _jackpot;
	public UILabel _seasonEnds;
	public LeagueObj _league;

	public List<RankObj> _rows = new List<RankObj>();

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
	}

	/// <summary>
	/// Each frame the rows load their photos once visible; a row marked _needRequest sends the next
	/// page request from there (RankObj.CheckLoadPhoto).
	/// </summary>
	void Update() {
		for( int i=0; i<_rows.Count; i++ ) {
			_rows[i].CheckLoadPhoto();
		}
	}

	/// <summary>
	/// isMore true asks the page after rank; false asks the first page again.
	/// </summary>
	public void RequestRank( bool isMore, int rank ) {
		if( isMore ) {
			SFManager.Instance.LeagueRank( rank + 1, rank + SFManager.LEAGUE_PAGE );
		}
		else {
			SFManager.Instance.LeagueInfo( false );
		}
	}

	/// <summary>
	/// A page that starts at rank 1 replaces the rows; a later page is appended below them.
	/// </summary>
	public void SetResponse( Api.LeagueRankResponse res ) {
		if( res.rankers.Count > 0 && res.rankers[0].rank <= 1 ) {
			for( int i=0; i<_rows.Count; i++ ) {
				Destroy(_rows[i].gameObject);
			}
			_rows.Clear();

			_league._icon.spriteName = PokerUtil.GetLeagueSpriteName( res.league );
			_league._ring.spriteName = PokerUtil.GetRingName( res.league );
			_league._lv.text = PokerUtil.GetLeagueName( res.league );
			_league.Show();
		}

		for( int i=0; i<res.rankers.Count; i++ ) {
			Api.Ranker r = res.rankers[i];
			GameObject obj = Instantiate(Resources.Load("Prefabs/League/RankObj")) as GameObject;
			obj.transform.parent = _grid.transform;
			obj.transform.localScale = Vector3.one;

			RankObj row = obj.GetComponent<RankObj>();
			row._dragSV.scrollView = _sv;
			row._dragSV2.scrollView = _sv;
			row._user_id = r.user_id;
			row._photo_url = r.photo_url;
			row._default_img = r.default_img;
			row._rankNum = r.rank;
			row._seq = _rows.Count;
			row._rank.text = "" + r.rank;
			row._nick.text = r.nick;
			row._leaguePoints.text = PokerUtil.ConvertDisplayNumberForComma(r.league_point);
			row._money.text = "$" + PokerUtil.ConvertDisplayNumber(r.chip);
			row._BGMine.SetActive(r.user_id == PlayerManager.Instance._player.user_id);
			// Only the last row of a full page asks for more.
			row._needRequest = (i == res.rankers.Count - 1 && res.rankers.Count == SFManager.LEAGUE_PAGE);
			_rows.Add(row);
		}
		_grid.Reposition();

		_myRank.text = "" + res.my_rank;
		_myReward.text = "$" + PokerUtil.ConvertDisplayNumber(res.my_estimated_reward);
		_jackpot.text = "$" + PokerUtil.ConvertDisplayNumberForComma(res.jackpot_amount);
		_seasonEnds.text = PokerUtil.TimeLeftToString(res.season_ends_in);
	}

	public void OnExit() {
		if( !ButtonManager.Instance.CanClick(false) ) {
			return;
		}
		SFManager.Instance.Welcome();
	}
}
