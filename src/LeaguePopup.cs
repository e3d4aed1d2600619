using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// League ranking. The first page (rank 1 on) opens the dialog; the row that ends a full page asks
/// for the next page when it comes into view (LeaguePopupObj.CheckLoadPhoto), and that page is
/// added below. A tap on a row closes the dialog and opens that player's profile.
/// </summary>
public class LeaguePopup : MonoBehaviour
{
	public static LeaguePopup instance;

	public UILabel _title;
	public UISprite _ring;
	public UILabel _myRank;
	public UILabel _reward;
	public UILabel _jackpot;
	public UILabel _seasonEnds;
	public UIGrid _grid;
	public UIScrollView _scrollView;
	public TweenPosition _tp;

	private Api.LeagueRankResponse _res;
	private bool _isMore;
	private List<LeaguePopupObj> _rows = new List<LeaguePopupObj>();

	public static LeaguePopup Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/LeaguePopup")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<LeaguePopup>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Asks for the page after rank (isMore) or for the first page.
	/// </summary>
	public void RequestRank(bool isMore, int rank)
	{
		_isMore = isMore;
		int start = isMore ? rank + 1 : 1;
		SFManager.Instance.LeagueRank(start, start + SFManager.LEAGUE_PAGE - 1);
	}

	public void SetResponse(Api.LeagueRankResponse res)
	{
		if (!_isMore)
		{
			for (int i = 0; i < _rows.Count; i++)
				Destroy(_rows[i].gameObject);
			_rows.Clear();
			_res = res;
		}

		for (int i = 0; i < res.rankers.Count; i++)
		{
			Api.Ranker r = res.rankers[i];
			GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/LeaguePopupObj")) as GameObject;
			obj.transform.parent = _grid.transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			LeaguePopupObj row = obj.GetComponent<LeaguePopupObj>();
			row._seq = _rows.Count;
			row._user_id = r.user_id;
			row._rankNum = r.rank;
			row._rank.text = string.Empty + r.rank;
			row._nick.text = r.nick;
			row._leaguePoints.text = PokerUtil.ConvertDisplayNumberForComma(r.league_point);
			row._money.text = "$" + PokerUtil.ConvertDisplayNumber(r.chip);
			row._photo_url = r.photo_url;
			row._default_img = r.default_img;
			row._BGMine.gameObject.SetActive(r.user_id == PlayerManager.Instance._player.user_id);
			row._needRequest = (i == res.rankers.Count - 1 && res.rankers.Count == SFManager.LEAGUE_PAGE);
			row._dragSV.scrollView = _scrollView;
			_rows.Add(row);
		}
		_grid.Reposition();

		if (!_isMore)
			PopupManager.Instance.SetPopup(PopupManager.PopupType.LeaguePopup);
		_isMore = false;
	}

	public void Show()
	{
		_title.text = PokerUtil.GetLeagueName(_res.league);
		_ring.spriteName = PokerUtil.GetRingName(_res.league);
		_myRank.text = StringDataManager.GetString("LEAGUE", "MY_RANK") + " " + _res.my_rank;
		_reward.text = StringDataManager.GetString("LEAGUE", "ESTIMATED_REWARD") + " $" + PokerUtil.ConvertDisplayNumber(_res.my_estimated_reward);
		_jackpot.text = StringDataManager.GetString("LEAGUE", "JACKPOT") + " $" + PokerUtil.ConvertDisplayNumber(_res.jackpot_amount);
		_seasonEnds.text = PokerUtil.TimeLeftToString(_res.season_ends_in);

		gameObject.SetActive(true);
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();
	}

	void Update()
	{
		for (int i = 0; i < _rows.Count; i++)
			_rows[i].CheckLoadPhoto();
	}

	/// <summary>
	/// Slides out; HideQuick switches the dialog off when the slide ends.
	/// </summary>
	public void Hide()
	{
		List<EventDelegate> onFinished = new List<EventDelegate>();
		onFinished.Add(new EventDelegate(this, "HideQuick"));
		_tp.onFinished = onFinished;
		_tp.PlayReverse();
	}

	public void HideQuick()
	{
		_tp.onFinished = null;
		gameObject.SetActive(false);
	}

	public void HideAndCallProfile(int user_id)
	{
		HideQuick();
		PlayerManager.Instance.CallProfile(user_id);
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
