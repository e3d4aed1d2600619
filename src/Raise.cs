using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Bet-raise panel, the one dialog PopupManager opens over another. The slider runs from the
/// smallest raise (the highest bet on the table plus a big blind) to all-in.
/// </summary>
public class Raise : MonoBehaviour
{
	public static Raise instance;

	public UILabel _title;
	public UILabel _amount;
	public UILabel[] _btnText;
	public UISlider _slider;
	public TweenPosition _tp;

	private long _min;
	private long _max;
	private long _maxBet;
	private long _myBet;

	public static Raise Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Raise")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<Raise>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Amounts are the seat's total bet in this round; _max is the local seat's bet plus its chips.
	/// </summary>
	public void Show()
	{
		_maxBet = 0;
		_myBet = 0;
		_max = 0;
		for (int i = 0; i < GameInfoManager._gameInfo.players.Count; i++)
		{
			Api.TablePlayer p = GameInfoManager._gameInfo.players[i];
			if (p.bet_amount > _maxBet)
				_maxBet = p.bet_amount;
			if (p.user_id == PlayerManager.Instance._player.user_id)
			{
				_myBet = p.bet_amount;
				_max = p.bet_amount + p.inhand_chip;
			}
		}
		_min = _maxBet + GameInfoManager._gameInfo.stake.big_blind;
		if (_min > _max)
			_min = _max;

		_title.text = StringDataManager.GetString("INGAME", "RAISE");
		_btnText[0].text = StringDataManager.GetString("POPUP", "CANCEL");
		_btnText[1].text = StringDataManager.GetString("INGAME", "RAISE");
		_slider.value = 0f;
		OnChangeSlider();

		gameObject.SetActive(true);
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();
	}

	/// <summary>
	/// Slides out; HideQuick switches the panel off when the slide ends.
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

	public long GetAmount()
	{
		return _min + (long)((_max - _min) * _slider.value);
	}

	public void OnChangeSlider()
	{
		_amount.text = "$" + PokerUtil.ConvertDisplayNumberForComma(GetAmount());
	}

	/// <summary>
	/// The chips added go through the table's local seat (Game.SendAction), which sends them as
	/// Player.StartMyAction does: all of them for a bet or an all-in, the part above the highest
	/// bet for a raise. Then the turn ends.
	/// </summary>
	public void OnOK()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		long total = GetAmount();
		if (total >= _max)
			Game._instance.SendAction(SFManager.BET_ALL_IN, _max - _myBet);
		else if (_maxBet == 0)
			Game._instance.SendAction(SFManager.BET_BET, total - _myBet);
		else
			Game._instance.SendAction(SFManager.BET_RAISE, total - _myBet);

		HideQuick();
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
