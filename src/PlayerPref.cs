/*
 * Runs one seat's profile display at the table: the bet-timer gauge, emote bubble and touch
 * actions for joining, inviting and viewing profiles. ShowBetTimer stores the remaining and full
 * times in milliseconds and starts StartScaleAnim. After an optional delay, StartScaleAnim shows
 * the gauge and, for the local player, the action buttons and then any reserved action. Update
 * counts _timer down each frame and redraws the gauge until it times out. Both waits check whether
 * the betting seat has moved on; if so they hide the timer, and for the local player they also end
 * the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerPref : MonoBehaviour
{
	public int _user_id = 0;

	public UITexture _photo;
	public string _prev_photo_url;
	public int _prev_default_img;
	public GameObject _gauge;
	public GameObject _gaugeRot;

	public GameObject _profile;
	public GameObject _action;
	public GameObject _allin;
	public GameObject _hand;
	public int[] _handRanks;
	public int[] _handSuits;
	public UISprite[] _handCards;
	public UISprite[] _glowCards;
	public UISprite[] _lightCards;
	public UISprite[] _shadowCards;
	public UILabel _handlabel;
	public GameObject _winner;
	public GameObject _winnerMoney;
	public GameObject _playing;
	public GameObject _lastAction;
	public GameObject _join;
	public GameObject _invite;

	public float _fillamount;

	public long _timer;
	public long _max_timer;

	public GameObject _profileObject;

	public GameObject _gaugeWinner;

	public GameObject _winnerCoins;
	public List<WinnerCoin> _winnerCoin;
	public List<WinnerSuit> _winnerSuit;
	public GameObject _winnerLabel;

	public UILabel _moneyLabel;

	public bool _needShowCard = false;

	public GameObject _p_pot;

	public ChipStack _p_pot_chipStack;

	public GameObject _bubble;
	public UILabel _lbBubble;

	public int _playerMax;

	public TweenWidth _lastActionBGTW;
	public TweenWidth _lastActionLabelTW;
	public GameObject _lastActionIcon;

	public GameObject _emo;
	public UISpriteAnimation _emoAni;

	private IEnumerator _crHide;

	public bool _isMe = false;

	void Start()
	{
		Init();
	}

	public void Init()
	{
		_gauge.SetActive(false);
		_gaugeRot.SetActive(false);
		_allin.SetActive(false);
		_hand.SetActive(false);
		_winner.SetActive(false);
		_lastAction.SetActive(false);
		_p_pot.SetActive(false);

		_winnerMoney.GetComponent<UILabel>().text = string.Empty;

		// defaultPos negates the great-grandparent's local offset. The win-money label is moved
		// there and its position tween starts from that point.
		_action.GetComponent<TweenPosition>().from.Set(_action.transform.localPosition.x, _action.transform.localPosition.y, 0f);

		Transform t = _winnerMoney.transform.parent.parent.parent;
		Vector3 defaultPos = new Vector3(-t.localPosition.x, -t.localPosition.y, 0f);

		_winnerMoney.GetComponent<TweenPosition>().from = defaultPos;
		_winnerMoney.GetComponent<TweenPosition>().to.Set(_winnerMoney.transform.localPosition.x, _winnerMoney.transform.localPosition.y, 0f);
		_winnerMoney.transform.localPosition = defaultPos;

		// A hierarchy whose grandparent is not named 5Players counts as a 9-seat table. _playerMax
		// feeds the seat mapping in OnJoin and the emote selector.
		if(transform.parent.parent.name.Equals("5Players"))
		{
			_playerMax = 5;
		}
		else
		{
			_playerMax = 9;
		}
	}

	void Update()
	{
		// After a timeout _timer is pinned at 0. Each later frame then enters this branch, finds
		// the gauge hidden and resets _timer to 0, until ShowBetTimer sets a new time.
		if(_timer >= 0)
		{
			_timer -= (long)(Time.deltaTime * 1000);

			if(_timer <= 0)
			{
				//	timeout!
				if(_gauge.activeInHierarchy)
				{
					HideTimer();

					if(_isMe)
					{
						Game._instance.FinishTurn();
					}
				}
				
				_timer = 0;
				
				return;
			}
			
			// Remaining over full time, capped at 1 when _timer exceeds _max_timer. For example,
			// 4500 of 15000 ms gives 0.3, which keeps the normal colours because red needs less
			// than 0.3.
			float ratio = (float)_timer / _max_timer;

			if(ratio > 1f)
			{
				ratio = 1f;
			}

			if(_gauge.activeInHierarchy)
			{
				SetGaugeColor(ratio);

				_gauge.GetComponent<UISprite>().fillAmount = ratio;
				// For example, ratio 0.25 puts the rotating light at -360 + 90 = -270 degrees.
				_gaugeRot.transform.localRotation = Quaternion.Euler(0f, 0f, -360f + ratio * 360f);
			}
		}
	}

	/// <summary>
	/// Zeroes the timer and sets both ends of the profile scale tween to 1.1 before rewinding it,
	/// so replaying it causes no scale change.
	/// </summary>
	public void HideTimer()
	{
		_timer = 0;

		_gauge.SetActive(false);
		_gaugeRot.SetActive(false);

		TweenScale ts = _profileObject.GetComponent<TweenScale>();
		Vector3 v3 = new Vector3(1.1f, 1.1f, 1f);

		ts.from = v3;
		ts.to = v3;
		ts.ResetToBeginning();
	}

	/// <summary>
	/// t and max_t are in milliseconds, since Update subtracts deltaTime*1000. The countdown starts
	/// at once, but the gauge stays hidden until StartScaleAnim shows it after wait seconds.
	/// </summary>
	public void ShowBetTimer(long t, long max_t, float wait = 0)
	{
		_gauge.SetActive(false);
		_gaugeRot.SetActive(false);

		_max_timer = max_t;
		_timer = t;
		ScaleAnim(wait);
	}

	/// <summary>
	/// Below 30% of the time left, the gauge and its light switch to the red sprite set. This also
	/// applies fill and rotation, so ShowTimer can draw the first frame before Update runs.
	/// </summary>
	public void SetGaugeColor(float f)
	{
		//	change gauge color
		if(f < 0.3f)
		{
			_gauge.GetComponent<UISprite>().spriteName = "profile_gauge_02";
			_gaugeRot.GetComponentInChildren<UISpriteAnimation>().namePrefix = "profile_light_red_0";
		}
		else
		{
			_gauge.GetComponent<UISprite>().spriteName = "profile_gauge_01";
			_gaugeRot.GetComponentInChildren<UISpriteAnimation>().namePrefix = "profile_light_0";
		}

		_gauge.GetComponent<UISprite>().fillAmount = f;
		_gaugeRot.transform.localRotation = Quaternion.Euler(0f, 0f, -360f + f * 360f);
	}

	public void OnJoin()
	{
		if(!ButtonManager.Instance.CanClick(false)) return;

		PlayerManager.Instance._isAllInBuyIntoPopup = false;

		// Maps this seat's id to a join position for a table of _playerMax seats and opens the
		// buy-in popup with it.
		int seat_id = PokerUtil.GetJoinPosition(transform.parent.GetComponent<Player>()._seat_id, _playerMax);

		PopupManager.Instance.SetPopup(PopupManager.PopupType.BuyIntoGame, seat_id);
	}

	public void OnInvite()
	{
		if(!ButtonManager.Instance.CanClick(false)) return;

		PopupManager.Instance.SetPopup(PopupManager.PopupType.InviteFriends, 0);
	}

	public void OnTouch()
	{
		if(!ButtonManager.Instance.CanClick(false)) return;

		// Touching another user's seat opens their profile, and touching one's own toggles the
		// emote selector. Rows marked _isMe pass -1 as the seat; other rows pass their parent
		// Player's seat id.
		if(_user_id != PlayerManager.Instance._player.user_id)
		{
			PlayerManager.Instance.CallProfile(_user_id);
		}
		else
		{
			if(Game._instance._isEmoSelectOn)
			{
				Game._instance.HideEmoSelect();
			}
			else
			{
				int seat_id = -1;

				if(!_isMe)
				{
					seat_id = transform.parent.GetComponent<Player>()._seat_id;
				}

				Game._instance.ShowEmoSelect(seat_id, _playerMax, true);
			}
		}
	}

	public void OnLastActionFinish()
	{
		_lastActionBGTW.enabled = false;
		_lastActionLabelTW.enabled = false;
		_lastActionLabelTW.GetComponent<UILabel>().enabled = false;

		_lastActionIcon.SetActive(true);
	}

	public void ScaleAnim(float wait = 0)
	{
		if(gameObject != null && gameObject.activeInHierarchy)
		{
			StartCoroutine(StartScaleAnim(wait));
		}
	}

	/// <summary>
	/// Either wait can outlast the turn, so IsAlreadyPassed runs after each one. The reserved
	/// action runs half a second after the buttons appear.
	/// </summary>
	private IEnumerator StartScaleAnim(float wait = 0)
	{
		if(wait > 0)
		{
			yield return new WaitForSeconds(wait);

			//	24.01.17 : 딜레이 대기하는 동안 차례가 지나갈 수 있음
			if(IsAlreadyPassed())
			{
				yield break;
			}
		}

		ShowTimer();

		if(_isMe)
		{
			Game._instance.ShowActionButtons();
		}

		yield return new WaitForSeconds(0.5f);

		//	24.01.17 : 딜레이 대기하는 동안 차례가 지나갈 수 있음
		if(IsAlreadyPassed())
		{
			yield break;
		}

		if(_isMe)
		{
			Game._instance.DoReservedAction();
		}

		yield break;
	}

	public void ShowTimer()
	{
		float ratio = (float)_timer / _max_timer;

		SetGaugeColor(ratio);
		
		_gauge.SetActive(true);
		_gaugeRot.SetActive(true);
	}

	/// <summary>
	/// For the local player the Player component is on this object; for others it is on the parent.
	/// A seat that no longer holds the betting turn has its timer hidden and returns true so the
	/// caller stops.
	/// </summary>
	public bool IsAlreadyPassed()
	{
		if(_isMe && GetComponent<Player>()._seat != GameInfoManager._gameInfo.betting_seat)
		{
			//	already passed!!!!!
			HideTimer();
			Game._instance.FinishTurn();
			return true;
		}

		if(!_isMe && transform.parent.GetComponent<Player>()._seat != GameInfoManager._gameInfo.betting_seat)
		{
			//	already passed!!!!!
			HideTimer();
			return true;
		}

		return false;
	}

	public void ShowEmo(string key)
	{
		// The first frame is emo_<key>1 and the animation cycles frames with prefix emo_<key> from
		// frame 0; for example, key smile gives emo_smile1.
		_emoAni.GetComponent<UISprite>().spriteName = "emo_" + key + "1";
		_emoAni.namePrefix = "emo_" + key;
		_emoAni.frameIndex = 0;
		
		_emo.SetActive(true);

		// Each emote stays 3.5 s; the hide coroutine of an earlier emote is stopped first.
		float wait = 3.5f;

		if(_crHide != null)
		{
			StopCoroutine(_crHide);
		}
		_crHide = StartHideEmo(wait);
		StartCoroutine(_crHide);
	}

	private IEnumerator StartHideEmo(float wait)
	{
		yield return new WaitForSeconds(wait);
		HideEmo();
	}

	/// <summary>
	/// Can be called directly or from StartHideEmo. Stopping _crHide first cancels any timed hide
	/// still pending.
	/// </summary>
	public void HideEmo()
	{
		if(_crHide != null)
		{
			StopCoroutine(_crHide);
		}

		_emo.SetActive(false);
	}
}
