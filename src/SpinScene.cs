/*
 * Runs the daily spin wheel screen. It fills the streak, boost, VIP and league panels from
 * PlayerManager's spin info and turns the wheel with one TweenRotation. A spin is driven by button
 * and tween callbacks: OnButton("SpinBtn") plays a scale tween, then OnSpinScaleFinish calls
 * SFManager.PlaySpin and starts a linear waiting spin. OnSpinFinish then either spins to the
 * result through ShowResult or reports an error. _isSpinPlaying is the shared lock that OnButton,
 * BoostObj and the back key all check, and ResetSpinPlaying clears it once a spin ends, fails or
 * is refused. The static _instance lets BoostObj rows call back into the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SpinScene : MonoBehaviour {
	/// <summary>
	/// Set in Awake; BoostObj reaches the scene through this, so it points at the most recently
	/// awakened SpinScene.
	/// </summary>
	public static SpinScene _instance;

	public UITexture _BG;

	private static bool _isPlayed;

	public Api.SpinInfoResponse _spinInfo;

	/// <summary>
	/// Copied from spin info in SetText and refreshed from the play result; OnSpinScaleFinish uses
	/// it to choose between a free spin and the limit message.
	/// </summary>
	public int _free_spin_left;

	public UILabel _title;

	public UILabel _content;

	public UILabel _money;
	public UILabel _diamond;

	public UIGrid _grid;

	public UILabel _dailyStreak;
	public GameObject _dailyStreakPop;
	public UILabel _dailyStreakTxt;

	public GameObject _dailyStreakStart;
	public GameObject _dailyStreakShow;
	public TweenPosition _dailyStreakTP;

	public UISprite _BGGrid;
	public UIGrid _gridBoost;
	public UILabel _boostTitle;
	public GameObject _boostPop;
	public UILabel _boostInfoTxt;

	public TweenHeight _bottomTH;
	public BoostObj _bottomObj;
	public List<BoostObj> _listBoostObj;

	public GameObject _boostSelect;

	public GameObject _boostSpinStart;
	public GameObject _boostSpinShow;
	public TweenPosition _boostSpinTP;

	public UISprite _vipIcon;
	public UILabel _vipLabel;
	public UILabel _vipBonus;
	public GameObject _vipStart;
	public GameObject _vipShow;
	public TweenPosition _vipTP;

	public UISprite _leagueIcon;
	public UILabel _leagueLabel;
	public UILabel _leagueBonus;
	public GameObject _leagueStart;
	public GameObject _leagueShow;
	public TweenPosition _leagueTP;

	/// <summary>
	/// Lock held from the spin button press until ResetSpinPlaying. While it is true, OnButton,
	/// BoostObj.OnButton and the back key do nothing, and OnSpinFinish acts only while it is set.
	/// </summary>
	public bool _isSpinPlaying;
	/// <summary>
	/// True during the fixed linear spin that runs while the result is awaited; Spin uses it to
	/// pick the linear curve, and OnSpinFinish uses it to run ShowResult next.
	/// </summary>
	public bool _isWaitingSpin;

	public GameObject _spinStart;
	public GameObject _spinShow;
	public TweenPosition _spinTP;

	public TweenRotation _tr;
	public UILabel[] _pans;

	public GameObject _lampInside;
	public GameObject _lampOutside;
	public bool _isLampPlaying;
	/// <summary>
	/// Update alternates the lamps between rotated (30° and 15°) and upright every _lampInterval
	/// while _isLampPlaying; frame 0 means the next flip rotates them.
	/// </summary>
	public int _curLampFrame;
	public float _curLampTime;
	public float _lampInterval;

	public TweenScale _spinTS;
	public UISprite _spinBtn;
	public UISprite _needle;
	public GameObject _touch;

	public UISprite _spinOut;
	public UILabel _need_diamond;

	/// <summary>
	/// 0 means the free spin; other values are boost ids chosen in Touch, with _cur_boost_diamond
	/// holding that boost's diamond price.
	/// </summary>
	public int _cur_boost_id;
	public int _cur_boost_diamond;

	public GameObject _msgBG;
	public UILabel _msg;
	public UITable _msgTable;

	/// <summary>
	/// Seconds left before Update hides the limit message; 0 means no countdown is running.
	/// </summary>
	public float _curTime;

	/// <summary>
	/// Captured in Start before any Spin call replaces _tr.animationCurve, so non-waiting spins can
	/// restore the editor curve.
	/// </summary>
	public AnimationCurve _oriCurve;

	void Awake() {
		// Published in Awake so BoostObj rows can reach the scene; the OS screen sleep setting is
		// restored here too.
		_instance = this;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	private void Update() {
		// Message countdown: when it crosses zero the message is hidden, e.g. 7 s after ShowMsg.
		if( _curTime > 0 ) {
			_curTime -= Time.deltaTime;
			if( _curTime <= 0 ) {
				HideMsg();
				_curTime = 0;
			}
		}
		// Lamp blink: with the 0.2 s interval set in Start, the lamps flip about five times a
		// second while the wheel turns.
		if (_isLampPlaying && _curLampTime > 0) {
			_curLampTime -= Time.deltaTime;
			if (_curLampTime <= 0) {
				if (_curLampFrame == 0) {
					_lampInside.transform.localEulerAngles = new Vector3(0f, 0f, 30f);
					_lampOutside.transform.localEulerAngles = new Vector3(0f, 0f, 15f);
					_curLampFrame = 1;
				} else {
					_lampInside.transform.localEulerAngles = Vector3.zero;
					_lampOutside.transform.localEulerAngles = Vector3.zero;
					_curLampFrame = 0;
				}
				_curLampTime = _lampInterval;
			}
		}
		// The back key leaves to the welcome screen, except while a popup is open, a spin is
		// running or the click guard refuses.
		if (PokerUtil.CheckBack()) {
			if (PopupManager.Instance.IsPopupActive()) {
			} else {
				if (_isSpinPlaying) {
					// do nothing
					return;
				}
				// 버튼 중복클릭 방지할 처리
				if (!ButtonManager.Instance.CanClick(false)) {
					return;
				}
				SFManager.Instance.Welcome();
			}
		}
	}

	void Start() {
		// Without a loaded player the scene cannot fill itself, so it returns to the Loading scene
		// and skips all setup.
		if( PlayerManager.Instance._player == null ) {
			SceneManager.LoadScene("Loading");
			return;
		}
		ResourceLoad();
		ConnectionLost.Instance.Init();
		_oriCurve = _tr.animationCurve;
		_lampInterval = 0.2f;
		// Labels and balances are set immediately from spin info; panel contents and animations
		// wait for StartSetData.
		SetText();
		StartCoroutine( StartSetData() );
		WaitingManager.Instance.Hide();
	}// End: Start()

	/// <summary>
	/// Waits through three end-of-frame points before SetData, so the panels are built and animated
	/// only after the scene's first frames have rendered.
	/// </summary>
	private IEnumerator StartSetData() {

		if ( !_isPlayed ) {
			_isPlayed = true;
		}

		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		SetData();
	}// End: StartSetData()

	public void SetPlayer() {
		// Reads the live player record, unlike SetText, which reads the player copy inside spin
		// info; used after a spin to show the new balances.
		_money.text = PokerUtil.ConvertDisplayNumberForComma( PlayerManager.Instance._player.chip );
		_diamond.text = PokerUtil.ConvertDisplayNumberForComma( PlayerManager.Instance._player.diamond );
	}// End: SetPlayer()

	public void SetText() {
		_title.text = StringDataManager.GetString( "SPIN", "DAILY_SPIN" );

		Api.SpinInfoResponse spinInfo = PlayerManager.Instance._spinInfo;
		_free_spin_left = spinInfo.free_spin_left;

		// The content line depends only on whether any free spin remains.
		if( spinInfo.free_spin_left > 0 ) {
			_content.text = StringDataManager.GetString( "SPIN", "SPIN_READY" );
		} else {
			_content.text = StringDataManager.GetString( "SPIN", "GET_MORE_REWARD" );
		}
		_money.text = PokerUtil.ConvertDisplayNumberForComma( spinInfo.player.chip );
		_diamond.text = PokerUtil.ConvertDisplayNumberForComma( spinInfo.player.diamond );

		_dailyStreak.text = StringDataManager.GetString( "SPIN", "DAILY_STREAK" );
		_dailyStreakTxt.text = StringDataManager.GetString( "SPIN", "DAILY_STREAK_INFO" );

		_boostTitle.text = StringDataManager.GetString( "SPIN", "BOOST_SPIN" );
		_boostInfoTxt.text = StringDataManager.GetString( "SPIN", "BOOST_SPIN_INFO" );

		_vipLabel.text = StringDataManager.GetString( "SPIN", "VIP_BONUS" );
		_leagueLabel.text = StringDataManager.GetString( "SPIN", "LEAGUE_BONUS" );

		_msg.text = StringDataManager.GetString( "SPIN", "REACH_LIMIT" );
	}// End: SetText()

	/// <summary>
	/// Rebuilds the streak and boost lists from PlayerManager._spinInfo, arms the panel tweens and
	/// starts the intro spin; it can run again because both grids are emptied first.
	/// </summary>
	public void SetData() {
		Api.SpinInfoResponse spinInfo = PlayerManager.Instance._spinInfo;

		// animation
		float duration = 0.1f;

		// daily streak
		_dailyStreakTP.from = _dailyStreakStart.transform.localPosition;
		// Only the streak tween plays now; the boost, VIP and league tweens are reset below and
		// started one by one by OnDailyStreakFinish, OnBoostSpinFinish and OnVipFinish.
		_dailyStreakTP.to = _dailyStreakShow.transform.localPosition;
		_dailyStreakTP.delay = 0.5f;
		_dailyStreakTP.duration = duration;
		_dailyStreakTP.PlayForward();

		// GetComponentsInChildren includes the grid's own transform at index 0, so the loop starts
		// at 1 and destroys only the old rows.
		Transform[] childs = _grid.GetComponentsInChildren<Transform>( true );
		if( childs != null ) {
			for( int i = 1; i < childs.Length; i++ ) {
				if( childs[ i ] != transform ) Destroy( childs[ i ].gameObject );
			}
		}
		// grid
		_grid.Reposition();
		_grid.enabled = false;
		_grid.enabled = true;

		List<Api.SpinStreak> streaks = spinInfo.streaks;
		Font notoSansRegular = Resources.Load( "Font/NotoSans-Regular" ) as Font;
		Font notoSansBold = Resources.Load( "Font/NotoSans-Bold" ) as Font;
		for (int i = 0; i < streaks.Count; i++) {
			Api.SpinStreak item = streaks[ i ];
			// True for i = 1, 3, 5…, so every second row shows the plain background.
			bool isEven = ( i % 2 == 1 );

			GameObject obj = Instantiate( Resources.Load( "Prefabs/Spin/SpinObj" ) ) as GameObject;
			obj.transform.parent = _grid.transform;
			obj.transform.localScale = new Vector3( 1f, 1f, 1f );
			SpinObj so = obj.GetComponent<SpinObj>();

			so._selected.enabled = false;
			so._BG.enabled = false;
			so._BG.spriteName = "list_bg";
			// Rows start as not yet reached, in translucent white with the regular font; the
			// branches below upgrade today's row and earlier days.
			Color32 notReceivedColor = new Color32( 255, 255, 255, 150 );
			so._day.color = notReceivedColor;
			so._bonus.color = notReceivedColor;
			so._day.trueTypeFont = notoSansRegular;
			so._bonus.trueTypeFont = notoSansRegular;

			if( isEven ) {
				so._BG.enabled = true;
			}

			// Example: my_streak 3 makes day 3 the green bold row, days 1–2 full white with a gold
			// bonus, and later days stay translucent.
			if( item.day_idx == spinInfo.my_streak ) {
				// today
				so._selected.enabled = true;
				so._BG.enabled = true;
				so._BG.spriteName = "list_bg_green";
				so._day.color = Color.white;
				so._day.trueTypeFont = notoSansBold;
				so._bonus.color = new Color32( 255, 200, 0, 255 );
				so._bonus.trueTypeFont = notoSansBold;
			} else {
				if( item.day_idx < spinInfo.my_streak ) {
					// received
					so._day.color = Color.white;
					so._bonus.color = new Color32( 255, 200, 0, 255 );
				}
			}

			// The DAY string's {0} placeholder takes the day number.
			so._day.text = StringDataManager.GetString( "SPIN", "DAY" ).Replace( "{0}", "" + item.day_idx );
			so._bonus.text = "+" + item.bonus_pct + "%";
		}

		// boost spin
		childs = _gridBoost.GetComponentsInChildren<Transform>( true );
		if( childs != null ) {
			for( int i = 1; i < childs.Length; i++ ) {
				if( childs[ i ] != transform ) Destroy( childs[ i ].gameObject );
			}
		}

		List<Api.Boost> boosts = spinInfo.boosts;
		// Rows are added in server order; Touch later indexes this list by boost id, so it relies
		// on ids matching list positions.
		_listBoostObj = new List<BoostObj>();

		for (int i = 0; i < boosts.Count; i++) {
			Api.Boost item = boosts[ i ];

			GameObject obj = Instantiate( Resources.Load( "Prefabs/Spin/BoostObj" ) ) as GameObject;
			obj.transform.parent = _gridBoost.transform;
			obj.transform.localScale = new Vector3( 1f, 1f, 1f );
			BoostObj bo = obj.GetComponent<BoostObj>();
			bo._boost_id =  item.boost_id;

			// A zero diamond cost marks the free option: the label shows NONE in green, and the
			// icon and cost are hidden.
			if( item.diamond_cost == 0 ) {
				bo._boostLabel.text = StringDataManager.GetString( "SPIN", "NONE" );
				bo._boostLabel.color = new Color32( 0, 179, 140, 255 );
				bo._icon.gameObject.SetActive( false );
				bo._cost.text = "";
				bo._cost.gameObject.SetActive( false );
			} else {
				bo._boostLabel.text = StringDataManager.GetString( "SPIN", "UP_TO" ).Replace( "{0}", PokerUtil.ConvertDisplayNumber( item.max_win_chip ) );
				bo._boostLabel.color = new Color32( 255, 255, 255, 150 );
				bo._icon.gameObject.SetActive( true );
				bo._cost.text = PokerUtil.ConvertDisplayNumberForComma( item.diamond_cost );
				bo._cost.gameObject.SetActive( true );
			}// End if-else

			// The first boost also fills the collapsed bottom row, which stands for the current
			// choice.
			if( i == 0 ) {
				_bottomObj._boost_id = item.boost_id;

				if( item.diamond_cost == 0 ) {
					_bottomObj._boostLabel.text = StringDataManager.GetString( "SPIN", "NONE" );
					_bottomObj._boostLabel.color = new Color32( 0, 179, 140, 255 );
					_bottomObj._icon.gameObject.SetActive( false );
					_bottomObj._cost.text = "";
					_bottomObj._cost.gameObject.SetActive( false );
				} else {
					_bottomObj._boostLabel.text = StringDataManager.GetString( "SPIN", "UP_TO" ).Replace( "{0}", PokerUtil.ConvertDisplayNumber( item.max_win_chip ) );
					_bottomObj._boostLabel.color = new Color32( 255, 255, 255, 150 );
					_bottomObj._icon.gameObject.SetActive( true );
					_bottomObj._cost.text = PokerUtil.ConvertDisplayNumberForComma( item.diamond_cost );
					_bottomObj._cost.gameObject.SetActive( true );
				}// End if-else
			}// End if

			_listBoostObj.Add( bo );
		}// End for

		// The drawer grows from one 60-unit row to one row per boost, e.g. 3 boosts: 60 to 180.
		_bottomTH.from = 60;
		_bottomTH.to = ( 60 * boosts.Count );

		_gridBoost.Reposition();
		_gridBoost.enabled = false;
		_gridBoost.enabled = true;
		// The expanded list starts hidden; TouchBottom opens it.
		_gridBoost.gameObject.SetActive( false );

		_boostSpinTP.from = _boostSpinStart.transform.localPosition;
		_boostSpinTP.to = _boostSpinShow.transform.localPosition;
		_boostSpinTP.delay = 0.3f;
		_boostSpinTP.duration = duration;
		_boostSpinTP.ResetToBeginning();

		// vip
		_vipIcon.spriteName = PokerUtil.GetVipIconName( spinInfo.player.vip_lv );
		_vipBonus.text = "+" + spinInfo.vip_bonus + "%";
		_vipTP.from = _vipStart.transform.localPosition;
		_vipTP.to = _vipShow.transform.localPosition;
		_vipTP.delay = 0.3f;
		_vipTP.duration = duration;
		_vipTP.ResetToBeginning();

		// league
		_leagueIcon.spriteName = PokerUtil.GetRingName( spinInfo.player.league );
		_leagueBonus.text = "+" + spinInfo.league_bonus + "%";
		// The league panel uses the VIP markers' x with its own markers' y, so both panels slide
		// along the same horizontal path.
		_leagueTP.from = new Vector3( _vipStart.transform.localPosition.x, _leagueStart.transform.localPosition.y, 0 );
		_leagueTP.to = new Vector3( _vipShow.transform.localPosition.x, _leagueShow.transform.localPosition.y, 0 );
		_leagueTP.delay = 0.3f;
		_leagueTP.duration = duration;
		_leagueTP.ResetToBeginning();

		// spin btn
		_spinTP.from = _spinStart.transform.localPosition;
		_spinTP.to = _spinShow.transform.localPosition;
		_spinTP.PlayForward();

		// The spin button, needle and outline are reset to the free look, and _cur_boost_id is set
		// back to 0 below to match.
		_spinBtn.spriteName = "btn_free";
		_needle.spriteName = "needle_free";

		_spinOut.spriteName = "outline_free";

		_need_diamond.text = "";
		_need_diamond.gameObject.SetActive( false );

		_cur_boost_id = 0;
		_cur_boost_diamond = 0;

		// pannel text
		SetPans( 0 );

		// spin
		_tr.from = new Vector3( 0, 0, 120f );
		List<EventDelegate> list = new List<EventDelegate>();
		// OnSpinFinish runs after every wheel tween, including the intro and preview spins; it
		// only acts when _isSpinPlaying is set.
		list.Add( new EventDelegate( this, "OnSpinFinish" ) );
		_tr.onFinished = list;
		_isWaitingSpin = false;
		// Intro spin: 4 s from 120° to -240°. _isWaitingSpin is cleared first so Spin picks the
		// original curve.
		Spin( 4f, -240 );

		_msgBG.SetActive( false );
		_msgTable.gameObject.SetActive( false );
	}// End: SetData()

	/// <summary>
	/// These three callbacks chain the panel slides: streak, then boost, then VIP, then league.
	/// </summary>
	public void OnDailyStreakFinish() {
		_boostSpinTP.PlayForward();
	}// End: OnDailyStreakFinish()

	public void OnBoostSpinFinish() {
		_vipTP.PlayForward();
	}// End: OnBoostSpinFinish()

	public void OnVipFinish() {
		_leagueTP.PlayForward();
	}// End: OnVipFinish()

	public void ShowMsg() {
		// 7s
		_curTime = 1 * 7;
		// The table is repositioned after activation so it lays out with the label shown; Update
		// hides everything when _curTime runs out.
		_msgBG.SetActive( true );
		_msgTable.gameObject.SetActive( true );
		_msgTable.Reposition();
	}// End: ShowMsg()

	public void HideMsg() {
		_msgBG.SetActive( false );
		_msgTable.gameObject.SetActive( false );
		_curTime = 0;
	}// End: HideMsg()

	/// <summary>
	/// Restarts the wheel tween from its from angle to rot over duration seconds and starts the
	/// lamps. The waiting spin uses a straight-line curve (slopes 1) so the wheel turns at an even
	/// speed, e.g. 2 s over 720° from 120° to -600°; other spins use the saved curve.
	/// </summary>
	public void Spin( float duration, float rot ) {
		_isLampPlaying = true;
		_curLampTime = _lampInterval;

		_tr.duration = duration;
		_tr.ResetToBeginning();
		if( _isWaitingSpin ) {
			_tr.animationCurve = new AnimationCurve( new Keyframe( 0, 0, 0, 1 ), new Keyframe( 1f, 1f, 1, 0 ) );
		} else {
			_tr.animationCurve = _oriCurve;
		}
		_tr.to = new Vector3( 0, 0, rot );
		_tr.PlayForward();
	}// End: Spin()

	public void OnSpinFinish() {
		_isLampPlaying = false;

		// The intro and preview spins end here with only the lamps stopped, because the lock is
		// not held for them.
		if (_isSpinPlaying) {
			if (PlayerManager.Instance._playSpinInfo != null) {
				// success
				if (_isWaitingSpin) {
					// show result
					ShowResult();
				} else {
					// show result when something is changed-- diamond
					if (_cur_boost_id == 0 && PlayerManager.Instance._playSpinInfo.free_spin_left == 0 && DBManager.Instance.GetSettingPush() == 0) {
						// spin after 12 hour
						LocalNotification.SendNotification( 1, 43200000L, "POKER Masters", StringDataManager.GetString( "SPIN", "SPIN_LOCALPUSH" ),
							new Color32( 88, 136, 136, 255 ), true, true, true, "app_icon", null, "default" );
					}

					// Starting a coroutine needs an active GameObject, hence the check.
					if (this != null && gameObject.activeInHierarchy) {
						StartCoroutine(StartEnableTouch());
					}
				}// end of if-else
			} else {
				// fail
				if (_isWaitingSpin) {
					// A missing result when the waiting spin ends shows a server error and gives
					// control back without a result spin.
					_isWaitingSpin = false;
					PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError, 1);
					_touch.SetActive(true);
					ResetSpinPlaying();
				}
			}// End if-else
		}// End if
	}// End: OnSpinFinish()
	/// <summary>
	/// Gives the wheel 0.5 s to settle, shows the result popup or an error, then keeps touch
	/// blocked 2 s more before re-enabling it and releasing the lock, 2.5 s after the wheel stops
	/// in total.
	/// </summary>
	private IEnumerator StartEnableTouch() {
		yield return new WaitForSeconds( 0.5f );
		if( PlayerManager.Instance._playSpinInfo != null ) {
			// show popup
			PopupManager.Instance.SetPopup( PopupManager.PopupType.Congratulation, 0 );

			// refresh money
			SetPlayer();

			// Takes the free-spin count from the play result so the next button press sees it.
			_free_spin_left = PlayerManager.Instance._playSpinInfo.free_spin_left;
			if( PlayerManager.Instance._playSpinInfo.free_spin_left > 0 ) {
				_content.text = StringDataManager.GetString( "SPIN", "SPIN_READY" );
			} else {
				_content.text = StringDataManager.GetString( "SPIN", "GET_MORE_REWARD" );
			}
		} else {
			// show error popup
			PopupManager.Instance.SetPopup( PopupManager.PopupType.ServerError, 1 );
		}

		yield return new WaitForSeconds( 2f );
		// touch on
		_touch.SetActive( true );
		ResetSpinPlaying();
	}// End: StartEnableTouch()

	private void ResetSpinPlaying() {
		_isSpinPlaying = false;
	}// End ResetSpinPlaying()

	/// <summary>
	/// Dispatches scene buttons by GameObject name; names not listed are ignored.
	/// </summary>
	public void OnButton(GameObject obj) {
		if (_isSpinPlaying) {
			// do nothing
			return;
		}
		// 버튼 중복클릭 방지할 처리
		if (!ButtonManager.Instance.CanClick(false)) {
			return;
		}

		if( obj.name.Equals( "BtnBack" ) ) {
			SFManager.Instance.Welcome();
		}
		else if( obj.name.Equals( "DailyStreakInfo" ) ) {
			_dailyStreakPop.SetActive( true );
		}
		else if( obj.name.Equals( "CloseDailyStreak" ) ) {
			_dailyStreakPop.SetActive( false );
		}
		else if( obj.name.Equals( "BoostSpinInfo") ) {
			_boostPop.SetActive( true );
		}
		else if( obj.name.Equals( "CloseBoostSpin" ) ) {
			_boostPop.SetActive( false );
		}
		else if( obj.name.Equals( "MsgClose" ) ) {
			HideMsg();
		}
		else if( obj.name.Equals( "SpinBtn" ) ) {
			// The lock is taken before the scale tween so repeated presses are ignored;
			// OnSpinScaleFinish makes the actual choice when the tween ends.
			_isSpinPlaying = true;
			_spinTS.PlayForward();
		}
	}// End: OnButton()

	/// <summary>
	/// Runs when the button scale tween ends. For the free choice, it spins only if a free spin
	/// remains, cancelling reminder 1 from OnSpinFinish; otherwise it shows the limit message. For
	/// a boost, it spins or opens the shop. Both spin paths hide _touch and start a 2 s linear spin
	/// to -600° while the result is awaited, and each refusal releases the lock.
	/// </summary>
	public void OnSpinScaleFinish() {
		if( _cur_boost_id == 0 ) {
			if( _free_spin_left > 0 ) {
				LocalNotification.CancelNotification( 1 );
				_touch.SetActive( false );
				SoundManager.Instance.PlaySound( SoundManager.Snd.SPIN_START, 0.001f );
				SFManager.Instance.PlaySpin( _cur_boost_id );
				_isWaitingSpin = true;
				Spin( 2f, -600 );
			}// End if
			else {
				ShowMsg();
				ResetSpinPlaying();
			}// End else
		} else {
			// Equal diamonds are enough: only a strictly higher price opens the shop, e.g. cost 10
			// with 10 diamonds spins.
			if( _cur_boost_diamond > PlayerManager.Instance._player.diamond ) {
				// move to diamond payment
				SFManager.Instance.ShopList();
				ResetSpinPlaying();
			} else {
				_touch.SetActive( false );
				SoundManager.Instance.PlaySound( SoundManager.Snd.SPIN_START, 0.001f );
				SFManager.Instance.PlaySpin( _cur_boost_id );
				_isWaitingSpin = true;
				Spin( 2f, -600 );
			}// End if-else
		}// End if
	}// End: OnSpinScaleFinish()

	/// <summary>
	/// Opens the boost list: the drawer height tween plays forward and OnShowFinish then swaps the
	/// collapsed row for the grid. onFinished is replaced, not appended, so only the latest handler
	/// runs.
	/// </summary>
	public void TouchBottom() {
		HideMsg();
		_bottomTH.PlayForward();
		List<EventDelegate> list = new List<EventDelegate>();
		list.Add( new EventDelegate( this, "OnShowFinish" ) );
		_bottomTH.onFinished = list;
	}// End: TouchBottom()

	/// <summary>
	/// Selects a boost by dimming every row and highlighting the one at index boost_id. If the id
	/// exists in spin info, it also updates the wheel amounts, price, button art and bottom row,
	/// plays a preview spin and collapses the drawer.
	/// </summary>
	public void Touch( int boost_id ) {
		HideMsg();
		Api.Boost boost = GetBoostByID( boost_id );

		for( int i = 0; i < _listBoostObj.Count; i++ ) {
			_listBoostObj[ i ]._boostLabel.color = new Color32( 255, 255, 255, 150 );
			_listBoostObj[ i ]._cost.color = new Color32( 255, 255, 255, 150 );
		}// End for

		// The index is the boost id itself, so ids must be 0-based positions in _listBoostObj.
		_listBoostObj[ boost_id ]._boostLabel.color = new Color32( 0, 179, 140, 255 );
		_listBoostObj[ boost_id ]._cost.color = new Color32( 0, 179, 140, 255 );

		if( boost != null ) {
			SetPans( boost_id );

			_cur_boost_id = boost.boost_id;
			_cur_boost_diamond = boost.diamond_cost;
			// Preview spin of 3 s; BoostObj only calls Touch while the lock is free, so
			// OnSpinFinish just stops the lamps.
			Spin( 3f, -240 );

			_bottomObj.gameObject.SetActive( true );
			_bottomObj._boost_id = boost.boost_id;
			_bottomObj._boostLabel.color = new Color32( 0, 179, 140, 255 );
			if( boost.diamond_cost == 0 ) {
				_bottomObj._boostLabel.text = StringDataManager.GetString( "SPIN", "NONE" );
				_bottomObj._icon.gameObject.SetActive( false );
				_bottomObj._cost.text = "";
				_bottomObj._cost.gameObject.SetActive( false );
				_spinBtn.spriteName = "btn_free";
				_needle.spriteName = "needle_free";
				_spinOut.spriteName = "outline_free";
				_need_diamond.text = "";
				_need_diamond.gameObject.SetActive( false );
			} else {
				_bottomObj._boostLabel.text = StringDataManager.GetString( "SPIN", "UP_TO" ).Replace( "{0}", PokerUtil.ConvertDisplayNumber( boost.max_win_chip ) );
				_bottomObj._icon.gameObject.SetActive( true );
				_bottomObj._cost.text = PokerUtil.ConvertDisplayNumberForComma( boost.diamond_cost );
				_bottomObj._cost.gameObject.SetActive( true );
				_bottomObj._cost.color = new Color32( 0, 179, 140, 255 );
				_spinBtn.spriteName = "btn_diamond";
				_needle.spriteName = "needle_diamond";
				_spinOut.spriteName = "outline_diamond";
				_need_diamond.text = PokerUtil.ConvertDisplayNumberForComma( boost.diamond_cost );
				_need_diamond.gameObject.SetActive( true );
			}// End if-else

			// Collapses the drawer and hides the grid at once; OnHideFinish flips the arrow when
			// the height tween ends.
			_bottomTH.PlayReverse();

			_gridBoost.gameObject.SetActive( false );

			List<EventDelegate> list = new List<EventDelegate>();
			list.Add( new EventDelegate( this, "OnHideFinish" ) );
			_bottomTH.onFinished = list;
		}// End if
	}// End: Touch()

	/// <summary>
	/// The drawer has opened: the single bottom row is hidden, all boosts are shown and the arrow
	/// points at -90°; onFinished is cleared so later tween ends do not call this.
	/// </summary>
	public void OnShowFinish() {
		_bottomObj.gameObject.SetActive( false );
		_bottomTH.onFinished = null;
		_gridBoost.gameObject.SetActive( true );
		_boostSelect.transform.localEulerAngles = new Vector3( 0, 0, -90f );
	}// End: OnShowFinish()

	public void OnHideFinish() {
		_bottomTH.onFinished = null;
		_boostSelect.transform.localEulerAngles = new Vector3( 0, 0, 90f );
	}// End: OnHideFinish()

	/// <summary>
	/// Linear search of the spin info boosts; returns null when no boost has that id, which Touch
	/// treats as no selection.
	/// </summary>
	public Api.Boost GetBoostByID( int boost_id ) {
		List<Api.Boost> list = PlayerManager.Instance._spinInfo.boosts;
		for( int i = 0; i < list.Count; i++ ) {
			Api.Boost item = list[ i ];
			if( item.boost_id == boost_id ) {
				return item;
			}// End of if
		}// End of for

		return null;
	}// End: GetBoostByID()

	/// <summary>
	/// Fills each wheel label from the pannel numbered i + 1 with the amount for boost 0, 1 or 2;
	/// any other id leaves the labels unchanged.
	/// </summary>
	public void SetPans( int boost_id){
		for( int i = 0; i < _pans.Length; i++ ) {
			Api.SpinPannel pan = GetSpinPannel( i + 1 );
			if( boost_id == 0 ) {
				// 1x
				_pans[ i ].text = "$"+PokerUtil.ConvertDisplayNumberForComma( pan.boost_0 );
			} else if( boost_id == 1 ) {
				// 2x
				_pans[ i ].text = "$" + PokerUtil.ConvertDisplayNumberForComma( pan.boost_1 );
			} else if( boost_id == 2 ) {
				// max
				_pans[ i ].text = "$" + PokerUtil.ConvertDisplayNumberForComma( pan.boost_2 );
			}// End if-else
		}// End for
	}// End: SetPans()

	/// <summary>
	/// Linear search by num; returns null when none matches.
	/// </summary>
	public Api.SpinPannel GetSpinPannel( int num ) {
		for( int i = 0; i < PlayerManager.Instance._spinInfo.pans.Count; i++ ) {
			Api.SpinPannel item = PlayerManager.Instance._spinInfo.pans[ i ];
			if( num == item.num ) {
				return item;
			}// End if
		}// End for

		return null;
	}// End: GetSpinPannel()

	/// <summary>
	/// Starts the result spin with a duration that averages 180° per second from the 120° start,
	/// e.g. spin_num 3 gives -1080°, so (-1080 - 120) / -180 ≈ 6.7 s with the saved curve.
	/// </summary>
	public void ShowResult() {
		// spin
		float wheelRot = GetWheelDegree( PlayerManager.Instance._playSpinInfo.spin_num );
		float duration = ( wheelRot - 120f ) / -180f;

		_isWaitingSpin = false;
		Spin( duration, wheelRot );
	}// End: ShowResult()

	/// <summary>
	/// Maps a result number to a final angle: -450° plus 30° per number plus two extra turns
	/// (-720°), so num 3 gives -1080° and consecutive numbers sit 30° apart.
	/// </summary>
	public float GetWheelDegree( int num ) {
		float rot = -90f;
		float loopRot = -720f;

		rot = -450f + ( 30f * num ) + loopRot;
		return rot;
	}

	/// <summary>
	/// Loads the spin atlas; OnDestroy unloads the same name and drops the background texture
	/// reference.
	/// </summary>
	private void ResourceLoad() {
		string[] atlasName = new string[] { "spin" };
		PokerUtil.LoadAtlas( atlasName );
	}// End: ResourceLoad()

	private void OnDestroy() {
		_BG.mainTexture = null;

		string[] atlasName = new string[] { "spin" };
		PokerUtil.Unload( atlasName );
	}// End: OnDestroy()
}
