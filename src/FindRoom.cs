/*
 * Drives a lobby room-finder screen: a slide-up filter panel of centering pickers (game type,
 * stake, seats, speed) and a horizontally scrolling strip of room cards drawn from the shared room
 * list in PlayerManager. Picker callbacks only change the pending _sel filter. Find sends that
 * filter through SFManager and commits it to _cur, which filters live updates, and to _prev, which
 * is restored when the panel is closed without searching. The strip shows at most five cards by
 * recycling the RoomPref pool as a ring: _curRpFirst and _curRpLast mark its ends, and each card's
 * _rooms_idx points into PlayerManager.Instance._rooms. Each frame Update recycles cards as the
 * view scrolls and, while the view is not being dragged, applies one queued add, update or delete
 * from _roomsUpdate, keeping list indices and the card ring in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Api;
using System;

public class FindRoom : MonoBehaviour {
	/// <summary>
	/// Set in Awake to the latest instance, giving other code static access to this screen.
	/// </summary>
	public static FindRoom _instance;
	
	public UITexture _BG;

	/// <summary>
	/// ClickUp plays both height tweens forward to raise the option panel and ClickDown plays them
	/// in reverse to lower it.
	/// </summary>
	public TweenHeight _bottomShadowTH;
	public TweenHeight _bottomBGTH;
	public UISprite _bottomBtn;
	/// <summary>
	/// Its GameObject name, "Up" or "Down", is both the button name OnButton dispatches on and the
	/// state that OnTweenHeightFinish flips.
	/// </summary>
	public GameObject _updown;
	public GameObject _options;

	/// <summary>
	/// Start wires each picker's onCenter to the matching OnCenter handler, which receives the
	/// centered child and decides by its name.
	/// </summary>
	public UICenterOnChild _centerGameType;
	public UICenterOnChild _centerStakesAll;
	public UICenterOnChild _centerRingTable;
	public UICenterOnChild _centerSitNGo;
	public UICenterOnChild _centerPlayers;
	public UICenterOnChild _centerSpeed;
	public UICenterOnChild _centerSpeedAll;

	public GameObject _topStakes;
	public GameObject _topPlayers;
	public GameObject _topSpeed;
	/// <summary>
	/// Option columns shown or hidden by OnCenterGameType; the "All" variants hold a single All
	/// entry, and SetStake fills the ring-table and sit-n-go stake columns.
	/// </summary>
	public GameObject _optionStakesAll;
	public GameObject _optionRingTable;
	public GameObject _optionSitNGo;
	public GameObject _optionPlayers;
	public GameObject _optionSpeed;
	public GameObject _optionSpeedAll;

	public UILabel _lbFindRoom;

	public UILabel _lbGameType;
	public UILabel _lbGameTypeSel;
	public UILabel _lbStakes;
	public UILabel _lbStakesSel;
	public UILabel _lbPlayers;
	public UILabel _lbPlayersSel;
	public UILabel _lbSpeed;
	public UILabel _lbSpeedSel;

	public UILabel _lbFind;
	public UILabel _lbNoTable;

	/// <summary>
	/// Each array is indexed in the order its handler highlights: game type All, RingTable, SitNGo;
	/// players All, P5, P9; speed All, Fast, Normal. SetText needs at least three game type and
	/// speed entries.
	/// </summary>
	public UILabel[] _lbGameTypeOption;
	/// <summary>
	/// Rebuilt by SetStake in the same order as the matching stake list.
	/// </summary>
	public UILabel[] _lbRingTableOption;
	public UILabel[] _lbSitNGoOption;
	public UILabel[] _lbPlayersOption;
	public UILabel[] _lbSpeedOption;

	public UILabel _lbStakesAll;
	public UILabel _lbStakeRingTableAll;
	public UILabel _lbStakeSitNGoAll;
	public UILabel _lbSpeedAll;

	public UIGrid _gridRingTable;
	public UIGrid _gridSitNGo;

	/// <summary>
	/// Localized strings cached by SetText. They are display text only; filter values use the fixed
	/// keys "all", "ring_table", "sit_n_go", "fast", "normal" and stake ids.
	/// </summary>
	string _strRingTable;
	string _strSitNGo;
	string _strAll;
	string _strFast;
	string _strNormal;

	/// <summary>
	/// Filter applied to incoming room updates in CheckUpdate; only Find and ResetPrevSel set it.
	/// </summary>
	string _curGameType;
	string _curPlayers;
	string _curSpeed;
	string _curStakes;

	/// <summary>
	/// Pending picker selection, written by the OnCenter handlers and sent by Find.
	/// </summary>
	string _selGameType;
	string _selPlayers;
	string _selSpeed;
	string _selStakes;

	/// <summary>
	/// Last filter committed by Find, kept with the label texts below; closing the panel without
	/// Find copies these back into _cur, _sel and the selection labels.
	/// </summary>
	string _prevGameType;
	string _prevPlayers;
	string _prevSpeed;
	string _prevStakes;

	string _prevGameTypeLb;
	string _prevPlayersLb;
	string _prevSpeedLb;
	string _prevStakesLb;

	public UIGrid _gridRoom;
	public UICenterOnChild _centerRoom;
	public UIScrollView _svRoom;
	/// <summary>
	/// Card pool recycled as a circular buffer; SetRoom places each card at an x position that is a
	/// multiple of the grid cell width.
	/// </summary>
	public RoomPref[] _rp;
	//	1 2 3 4 5
	//_curRpFirst = 0, _curRpLast = 4, _curRpTotal = 5
	//	2 3 4 5 1
	//_curRpFirst = 1, _curRpLast = 0, _curRpTotal = 5
	public int _curRpFirst;
	public int _curRpLast;
	/// <summary>
	/// _curRpTotal counts active cards; both ends at -1 with a total of 0 mean an empty strip. The
	/// code treats five cards as a full ring.
	/// </summary>
	public int _curRpTotal;
	public string _curCenterRoom;
	public int _curRoomIndex;

	/// <summary>
	/// True while the option panel is raised; active card colliders are kept disabled for that
	/// whole time.
	/// </summary>
	public bool _isOptionUp;

	/// <summary>
	/// Number of rooms MakeTestData generates in full mode.
	/// </summary>
	public int _testRoomCnt;
	public int _textDeleteIdx;

	/// <summary>
	/// Registers the singleton before any Start runs and lets the device follow the system sleep
	/// setting.
	/// </summary>
	void Awake() {
		_instance = this;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	// Use this for initialization
	void Start () {
		// Without a loaded player the screen has nothing to build, so it returns to the loading
		// scene and skips the rest of setup.
		if( PlayerManager.Instance._player == null ) {
			UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
			return;
		}

		ResourceLoad();

		ConnectionLost.Instance.Init();

		// Must come before the filter defaults below, because the saved label texts copy _strAll.
		SetText();
		// Must run before any picker callback, since OnCenterRingTable and OnCenterSitNGo loop
		// over the label arrays it creates.
		SetStake();
		
		// Every filter starts at "all", matching the selection labels SetText just wrote.
		_curGameType = "all"; _curPlayers = "all"; _curSpeed = "all"; _curStakes = "all";
		_selGameType = "all"; _selPlayers = "all"; _selSpeed = "all"; _selStakes = "all";
		_prevGameType = "all"; _prevPlayers = "all"; _prevSpeed = "all"; _prevStakes = "all";
		_prevGameTypeLb = _strAll; _prevPlayersLb = _strAll; _prevSpeedLb = _strAll; _prevStakesLb = _strAll;

		_centerGameType.onCenter = OnCenterGameType;
		_centerStakesAll.onCenter = OnCenterStakesAll;
		_centerRingTable.onCenter = OnCenterRingTable;
		_centerSitNGo.onCenter = OnCenterSitNGo;
		_centerPlayers.onCenter = OnCenterPlayers;
		_centerSpeed.onCenter = OnCenterSpeed;
		_centerSpeedAll.onCenter = OnCenterSpeedAll;

		// SetData reads PlayerManager.Instance._rooms.Count, so the room list must already exist
		// at this point.
		SetData();

		WaitingManager.Instance.Hide();
	}

	void ResourceLoad() {
		PokerUtil.LoadAtlas(new string[] { "findroom" });
	}

	/// <summary>
	/// Generates rooms with random data. Full mode replaces _rooms with _testRoomCnt rooms numbered
	/// from 0. Update mode queues one room with a random id from 10 to 19 into _roomsUpdate, so
	/// CheckUpdate either adds it or, if that id is already listed, redraws it.
	/// </summary>
	public void MakeTestData( bool isUpdate=false ) {
		if( isUpdate == false || PlayerManager.Instance._rooms == null ) {
			PlayerManager.Instance._rooms = new List<SimpleRoom>();
		}

		int loop = _testRoomCnt;
		if( isUpdate == true ) {
			loop = 1;
		}
		for( int i=0; i<loop; i++ ) {
			SimpleRoom room = new SimpleRoom();
			room.room_id = i;
			if( isUpdate == true ) {
				room.room_id = UnityEngine.Random.Range(10, 20);
			}
			room.is_started_tournament = false;
			room.max_seat = (UnityEngine.Random.Range(0,2) != 0)? 9 : 5;
			room.game_type = (UnityEngine.Random.Range(0,2) != 0)? "sit_n_go" : "ring_table";
			if( room.game_type.Equals("ring_table") ) {
				// Stake ids are 1-based strings: with three stakes Random.Range(0,3) gives 0 to 2,
				// stored as "1" to "3", which SetRoom turns back into list indices 0 to 2.
				int stake = UnityEngine.Random.Range(0,PlayerManager.Instance._ringTableType.stakes.Count)+1;
				room.stake_id = "" + stake;
			}
			else {
				int stake = UnityEngine.Random.Range(0,PlayerManager.Instance._sitNGoType.stakes.Count)+1;
				room.stake_id = "" + stake;
			}
			room.speed = (UnityEngine.Random.Range(0,2) != 0)? "normal" : "fast";
			room.players = new List<SimpleTablePlayer>();
			SimpleTablePlayer pl = new SimpleTablePlayer();
			pl.nick = "Player1001156";
			pl.inhand_chip = 20000;
			pl.user_id = 1156;
			pl.seat_id = 1;
			pl.default_img = 15;
			room.players.Add(pl);

			if( isUpdate == false ) {
				PlayerManager.Instance._rooms.Add(room);
			}
			else {
				if( PlayerManager.Instance._roomsUpdate == null ) {
					PlayerManager.Instance._roomsUpdate = new List<SimpleRoom>();
				}
				PlayerManager.Instance._roomsUpdate.Add(room);
			}
		}
	}

	/// <summary>
	/// Writes localized text to the fixed labels and caches the strings later used for option names
	/// and room cards.
	/// </summary>
	public void SetText() {
		_lbFindRoom.text = StringDataManager.GetString( "LOBBY", "FIND_ROOM");
		_lbGameType.text = StringDataManager.GetString( "LOBBY", "GAME_TYPE");
		_lbStakes.text = StringDataManager.GetString( "LOBBY", "STAKE");
		_lbPlayers.text = StringDataManager.GetString( "LOBBY", "PLAYERS");
		_lbSpeed.text = StringDataManager.GetString( "LOBBY", "SPEED");
		_lbFind.text = StringDataManager.GetString( "LOBBY", "FIND");
		_lbNoTable.text = StringDataManager.GetString( "LOBBY", "NO_ROOMS");

		_strRingTable = StringDataManager.GetString( "INGAME", "RING_TABLE");
		_strSitNGo = StringDataManager.GetString( "INGAME", "SIT_N_GO");
		_strAll = StringDataManager.GetString( "LOBBY", "ALL");
		_strFast = StringDataManager.GetString( "POPUP", "FAST");
		_strNormal = StringDataManager.GetString( "POPUP", "NORMAL");

		_lbGameTypeSel.text = _strAll;
		_lbStakesSel.text = _strAll;
		_lbSpeedSel.text = _strAll;
		_lbPlayersSel.text = _strAll;

		_lbStakesAll.text = _strAll;
		_lbGameTypeOption[0].text = _strAll;
		_lbGameTypeOption[1].text = _strRingTable;
		_lbGameTypeOption[2].text = _strSitNGo;
		_lbPlayersOption[0].text = _strAll;
		_lbSpeedOption[0].text = _strAll;
		_lbSpeedOption[1].text = _strFast;
		_lbSpeedOption[2].text = _strNormal;
		_lbSpeedAll.text = _strAll;
		_lbStakeRingTableAll.text = _strAll;
		_lbStakeSitNGoAll.text = _strAll;
	}

	/// <summary>
	/// Creates one stake label per stake under each grid. Each label's GameObject name is its
	/// stake_id, which the stake pickers then store as the filter value, and its text is the blinds
	/// or join fee shown to the player.
	/// </summary>
	public void SetStake() {
		_lbRingTableOption = new UILabel[PlayerManager.Instance._ringTableType.stakes.Count];
		for( int i=0; i<PlayerManager.Instance._ringTableType.stakes.Count; i++ ) {
			GameObject obj = Instantiate(Resources.Load("Prefabs/FindRoom/Stake") as GameObject);
			obj.transform.parent = _gridRingTable.transform;
			obj.transform.localScale = Vector3.one;
			RingTableStake rt = PlayerManager.Instance._ringTableType.stakes[i];
			obj.name = rt.stake_id;
			obj.GetComponent<UILabel>().text = "$" + PokerUtil.ConvertDisplayNumber(rt.small_blind) + "/" + PokerUtil.ConvertDisplayNumber(rt.big_blind);
			_lbRingTableOption[i] = obj.GetComponent<UILabel>();
		}
		// Lays out the newly parented children in the grid.
		_gridRingTable.Reposition();

		_lbSitNGoOption = new UILabel[PlayerManager.Instance._sitNGoType.stakes.Count];
		for( int i=0; i<PlayerManager.Instance._sitNGoType.stakes.Count; i++ ) {
			GameObject obj = Instantiate(Resources.Load("Prefabs/FindRoom/Stake") as GameObject);
			obj.transform.parent = _gridSitNGo.transform;
			obj.transform.localScale = Vector3.one;
			SitNGoStake sn = PlayerManager.Instance._sitNGoType.stakes[i];
			obj.name = sn.stake_id;
			obj.GetComponent<UILabel>().text = "$" + PokerUtil.ConvertDisplayNumber(sn.join_fee);
			_lbSitNGoOption[i] = obj.GetComponent<UILabel>();
		}
		_gridSitNGo.Reposition();
	}

	/// <summary>
	/// Runs when the game type picker settles. It hides every type-dependent column, then shows the
	/// stake and speed columns that fit the chosen type: All shows the single-entry stake and speed
	/// columns, RingTable its stake list and speed picker, and SitNGo its stake list with the
	/// single-entry speed column.
	/// </summary>
	public void OnCenterGameType( GameObject item ) {
		_optionRingTable.SetActive(false);
		_optionSitNGo.SetActive(false);
		_optionStakesAll.SetActive(false);
		_optionSpeed.SetActive(false);
		_optionSpeedAll.SetActive(false);

		// Unselected color; every label is dimmed first, and only the centered one is then set to
		// white.
		Color colorB = new Color32(110,149,161,255);
		for( int i=0; i<_lbGameTypeOption.Length; i++ ) {
			_lbGameTypeOption[i].color = colorB;
		}

		if( item.name.Equals("All") ) {
			_optionStakesAll.SetActive(true);
			_optionSpeedAll.SetActive(true);
			_lbGameTypeSel.text = _strAll;
			_selGameType = "all";
			_lbGameTypeOption[0].color = Color.white;
		}
		else if( item.name.Equals("RingTable") ) {
			_optionRingTable.SetActive(true);
			_optionSpeed.SetActive(true);
			_lbGameTypeSel.text = _strRingTable;
			_selGameType = "ring_table";
			_lbGameTypeOption[1].color = Color.white;
		}
		else if( item.name.Equals("SitNGo") ) {
			_optionSitNGo.SetActive(true);
			_optionSpeedAll.SetActive(true);
			_lbGameTypeSel.text = _strSitNGo;
			_selGameType = "sit_n_go";
			_lbGameTypeOption[2].color = Color.white;
		}
	}

	/// <summary>
	/// The single-entry stake column can only center on All.
	/// </summary>
	public void OnCenterStakesAll( GameObject item ) {
		if( item.name.Equals("All") ) {
			_lbStakesSel.text = _strAll;
			_selStakes = "all";
			_lbStakesAll.color = Color.white;
		}
	}

	/// <summary>
	/// Stake item names are stake ids from SetStake, so selecting a label stores its stake id in
	/// _selStakes, while its display text goes to the selection label.
	/// </summary>
	public void OnCenterRingTable( GameObject item ) {
		Color colorB = new Color32(110,149,161,255);
		_lbStakeRingTableAll.color = colorB;
		for( int i=0; i<_lbRingTableOption.Length; i++ ) {
			_lbRingTableOption[i].color = colorB;
		}

		if( item.name.Equals("All") ) {
			_lbStakesSel.text = _strAll;
			_selStakes = "all";
			_lbStakeRingTableAll.color = Color.white;
		}
		else {
			_lbStakesSel.text = item.GetComponent<UILabel>().text;
			_selStakes = item.name;
			item.GetComponent<UILabel>().color = Color.white;
		}
	}
	
	public void OnCenterSitNGo( GameObject item ) {
		Color colorB = new Color32(110,149,161,255);
		_lbStakeSitNGoAll.color = colorB;
		for( int i=0; i<_lbSitNGoOption.Length; i++ ) {
			_lbSitNGoOption[i].color = colorB;
		}
		
		if( item.name.Equals("All") ) {
			_lbStakesSel.text = _strAll;
			_selStakes = "all";
			_lbStakeSitNGoAll.color = Color.white;
		}
		else {
			_lbStakesSel.text = item.GetComponent<UILabel>().text;
			_selStakes = item.name;
			item.GetComponent<UILabel>().color = Color.white;
		}
	}

	/// <summary>
	/// Seat values are the counts as strings, "5" or "9", to match the "" + max_seat comparisons in
	/// CheckUpdate.
	/// </summary>
	public void OnCenterPlayers( GameObject item ) {
		Color colorB = new Color32(110,149,161,255);
		for( int i=0; i<_lbPlayersOption.Length; i++ ) {
			_lbPlayersOption[i].color = colorB;
		}

		if( item.name.Equals("All") ) {
			_lbPlayersSel.text = _strAll;
			_selPlayers = "all";
			_lbPlayersOption[0].color = Color.white;
		}
		else if( item.name.Equals("P5") ) {
			_lbPlayersSel.text = "5";
			_selPlayers = "5";
			_lbPlayersOption[1].color = Color.white;
		}
		else if( item.name.Equals("P9") ) {
			_lbPlayersSel.text = "9";
			_selPlayers = "9";
			_lbPlayersOption[2].color = Color.white;
		}
	}

	/// <summary>
	/// The values "fast" and "normal" are compared with SimpleRoom.speed in CheckUpdate.
	/// </summary>
	public void OnCenterSpeed( GameObject item ) {
		Color colorB = new Color32(110,149,161,255);
		for( int i=0; i<_lbSpeedOption.Length; i++ ) {
			_lbSpeedOption[i].color = colorB;
		}

		if( item.name.Equals("All") ) {
			_lbSpeedSel.text = _strAll;
			_selSpeed = "all";
			_lbSpeedOption[0].color = Color.white;
		}
		else if( item.name.Equals("Fast") ) {
			_lbSpeedSel.text = _strFast;
			_selSpeed = "fast";
			_lbSpeedOption[1].color = Color.white;
		}
		else if( item.name.Equals("Normal") ) {
			_lbSpeedSel.text = _strNormal;
			_selSpeed = "normal";
			_lbSpeedOption[2].color = Color.white;
		}
	}
	
	public void OnCenterSpeedAll( GameObject item ) {
		if( item.name.Equals("All") ) {
			_lbSpeedSel.text = _strAll;
			_selSpeed = "all";
			_lbSpeedAll.color = Color.white;
		}
	}

	/// <summary>
	/// Restores the filter values and the selection label texts to the ones committed by the last
	/// Find.
	/// </summary>
	public void ResetPrevSel() {
		_curGameType = _prevGameType;	_curStakes = _prevStakes;	_curSpeed = _prevSpeed;	_curPlayers = _prevPlayers;
		_selGameType = _prevGameType;	_selStakes = _prevStakes;	_selSpeed = _prevSpeed;	_selPlayers = _prevPlayers;
		_lbGameTypeSel.text = _prevGameTypeLb;	_lbStakesSel.text = _prevStakesLb;	_lbSpeedSel.text = _prevSpeedLb;	_lbPlayersSel.text = _prevPlayersLb;
	}

	/// <summary>
	/// Back action, guarded by ButtonManager.CanClick like the buttons; it hands control to
	/// SFManager.Welcome.
	/// </summary>
	public void OnExit() {
		if( ButtonManager.Instance.CanClick(false) == false ) {
			return;
		}
		SFManager.Instance.Welcome();
	}

	/// <summary>
	/// Dispatches panel buttons by GameObject name. Every branch that acts checks
	/// ButtonManager.CanClick first. Closing the panel any way other than Find also discards the
	/// pending selection through ResetPrevSel.
	/// </summary>
	public void OnButton( GameObject obj ) {
		if( obj.name.Equals("Up") ) {
			if( ButtonManager.Instance.CanClick(false) == false ) {
				return;
			}
			ClickUp();
		}
		else if( obj.name.Equals("Down") ) {
			if( ButtonManager.Instance.CanClick(false) == false ) {
				return;
			}
			ClickDown();
			ResetPrevSel();
		}
		else if( obj.name.Equals("OptionIcon") ) {
			if( ButtonManager.Instance.CanClick(false) == false ) {
				return;
			}

			if( _isOptionUp ) {
				ClickDown();
				ResetPrevSel();
			}
			else {
				ClickUp();
			}
		}
		else if( obj.name.Equals("SelectionTouch") ) {
			// Touching the selection area only opens the panel; while it is already up, the touch
			// does nothing.
			if( _isOptionUp == false ) {
				if( ButtonManager.Instance.CanClick(false) == false ) {
					return;
				}
				ClickUp();
			}
		}
		else if( obj.name.Equals("Find") ) {
			if( ButtonManager.Instance.CanClick(false) == false ) {
				return;
			}
			// The request uses the pending selection. The same values then become both the live
			// filter and the restore point, and the current label texts are saved so a later
			// cancel shows them again.
			SFManager.Instance.FindRoomReq( _selGameType, _selStakes, _selSpeed, _selPlayers );
			_curGameType = _selGameType;	_curStakes = _selStakes;	_curSpeed = _selSpeed;	_curPlayers = _selPlayers;
			_prevGameType = _selGameType;	_prevStakes = _selStakes;	_prevSpeed = _selSpeed; _prevPlayers = _selPlayers;
			_prevGameTypeLb = _lbGameTypeSel.text;	_prevStakesLb = _lbStakesSel.text;	_prevSpeedLb = _lbSpeedSel.text;	_prevPlayersLb = _lbPlayersSel.text;
			ClickDown();
		}
	}

	/// <summary>
	/// Only active cards are changed; inactive pool slots are skipped.
	/// </summary>
	public void SetRoomCollider( bool isEnable ) {
		for( int i=0; i<_rp.Length; i++ ) {
			if( _rp[i].gameObject.activeInHierarchy ) {
				_rp[i].SetAllColliders(isEnable);
			}
		}
	}

	/// <summary>
	/// Card colliders stay disabled while the panel is up; AddRoom and UpdateRoom disable them
	/// again after redrawing a card.
	/// </summary>
	public void ClickUp() {
		_isOptionUp = true;
		
		_bottomBGTH.PlayForward();
		_bottomShadowTH.PlayForward();

		SetRoomCollider(false);
	}
	
	/// <summary>
	/// The options content is hidden at once, before the tween finishes lowering the panel, and
	/// card colliders are re-enabled.
	/// </summary>
	public void ClickDown() {
		_isOptionUp = false;
		
		_bottomBGTH.PlayReverse();
		_bottomShadowTH.PlayReverse();
		
		_options.SetActive(false);

		SetRoomCollider(true);
	}

	/// <summary>
	/// Flips the arrow button each time it is called: from "Up" the options become visible and the
	/// button turns into "Down"; otherwise it goes back to "Up" with the options hidden.
	/// </summary>
	public void OnTweenHeightFinish() {
		if( _updown.name.Equals("Up") ) {
			_bottomBtn.spriteName = "down_arrow";
			_updown.name = "Down";
			
			_options.SetActive(true);
		}
		else {
			_bottomBtn.spriteName = "up_arrow";
			_updown.name = "Up";
			
			_options.SetActive(false);
		}
	}

	/// <summary>
	/// Handles the back key, card recycling during scrolling, and the update queue, in that order.
	/// </summary>
	void Update () {
		if( PokerUtil.CheckBack() == true && PopupManager.Instance.IsPopupActive() == false ) {
			OnExit();
		}

		// Recycling is needed only with a full ring; below five cards, AddRoom gives each new room
		// its own card.
		if( _rp != null && _curRpTotal > 0 && _curRpTotal == 5 ) {
			for( int i=0; i<_rp.Length; i++ ) {
				if( _rp[i].gameObject.activeInHierarchy ) {
					//_rp배열에서 방 위치 안움직이니까 갯수 5개일때만 체크
					int check = _rp[i].CheckScroll();
					CheckMoveRoom(check);
				}
			}
		}

		// Queued updates wait while the user drags, and at most one is applied per frame.
		if( _svRoom.isDragging == false ) {
			CheckUpdate();
		}
	}

	/// <summary>
	/// Applies the head of the update queue, then removes it. An entry with no game_type means the
	/// room is gone. Otherwise the room is checked against the committed _cur filter: with game
	/// type "all" only the seat count is checked, while a specific type must match type, stake id,
	/// seat count and speed in turn. Example: filter ring_table with stake "2" hides a ring_table
	/// room whose stake_id is "3". A passing room is added if its id is new and redrawn if already
	/// listed; a failing one is dropped from the queue.
	/// </summary>
	public void CheckUpdate() {
		if( PlayerManager.Instance._roomsUpdate != null && PlayerManager.Instance._roomsUpdate.Count > 0 ) {
			SimpleRoom room = PlayerManager.Instance._roomsUpdate[0];

			if( room.game_type == null || string.IsNullOrEmpty( room.game_type ) ) {
				DeleteRoom( room );
			}
			else {
				bool isVisible = true;
				if( _curGameType.Equals("all") ) {
					if( _curPlayers.Equals("all") == false && _curPlayers.Equals("" + room.max_seat) == false ) {
						isVisible = false;
					}
				}
				else {
					if( _curGameType.Equals(room.game_type) == false ) {
						isVisible = false;
					}
					else {
						if( _curStakes.Equals("all") == false && _curStakes.Equals(room.stake_id) == false ) {
							isVisible = false;
						}
						else {
							if( _curPlayers.Equals("all") == false && _curPlayers.Equals("" + room.max_seat) == false ) {
								isVisible = false;
							}
							else {
								if( _curSpeed.Equals("all") == false && _curSpeed.Equals(room.speed) == false ) {
									isVisible = false;
								}
							}
						}
					}
				}

				if( isVisible == true ) {
					if( IsExist( room ) == false ) {
						if( room.game_type != null && string.IsNullOrEmpty(room.game_type) == false ) {
							AddRoom( room );
						}
					}
					else {
						if( room.game_type != null && string.IsNullOrEmpty(room.game_type) == false ) {
							UpdateRoom( room );
						}
					}
				}
			}
			// Removed only after processing, because AddRoom reads the room from _roomsUpdate[0].
			PlayerManager.Instance._roomsUpdate.RemoveAt(0);

			// The card count may have changed, so the empty-list label is refreshed.
			CheckNoTable();
		}
	}

	/// <summary>
	/// Rooms are matched by room_id only.
	/// </summary>
	public bool IsExist( SimpleRoom room ) {
		for( int i=0; i<PlayerManager.Instance._rooms.Count; i++ ) {
			if( room.room_id == PlayerManager.Instance._rooms[i].room_id ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Slides the ring by one card. With check 1, the room after the last card's index is drawn
	/// into the first slot, one cell right of the last card, and that slot becomes the new last.
	/// Example with five slots, first 0 and last 4: slot 0 is refilled, last becomes 0 and first
	/// becomes 1. Check -1 mirrors this by moving the last slot one cell left of the first. At
	/// either end of _rooms nothing moves.
	/// </summary>
	public void CheckMoveRoom( int check ) {
		if( check == 1 ) {
			int lastNextIdx = _rp[_curRpLast]._rooms_idx+1;
			if( lastNextIdx < PlayerManager.Instance._rooms.Count ) {
				float pos = _rp[_curRpLast].transform.localPosition.x + _gridRoom.cellWidth;
				SetRoom( PlayerManager.Instance._rooms[lastNextIdx], lastNextIdx, pos, _curRpFirst );
				_curRpLast = _curRpFirst;
				_curRpFirst++;
				if( _curRpFirst >= _rp.Length ) {
					_curRpFirst -= _rp.Length;
				}
			}
		}
		else if( check == -1 ) {
			int firstPrevIdx = _rp[_curRpFirst]._rooms_idx-1;
			if( firstPrevIdx >= 0 ) {
				float pos = _rp[_curRpFirst].transform.localPosition.x - _gridRoom.cellWidth;
				SetRoom( PlayerManager.Instance._rooms[firstPrevIdx], firstPrevIdx, pos, _curRpLast );
				_curRpFirst = _curRpLast;
				_curRpLast--;
				if( _curRpLast < 0 ) {
					_curRpLast += _rp.Length;
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the strip from scratch. It hides all cards, resets the scroll and shuffles the
	/// rooms so they appear in random order. It then fills slot i with room i at x = i * cellWidth,
	/// or clears the slot when there are fewer rooms than slots. The ring ends are set to 0 and
	/// count-1, or to -1, -1 and 0 when there are no rooms.
	/// </summary>
	public void SetData() {
		_centerRoom.onCenter = null;

		for( int i=0; i<_rp.Length; i++ ) {
			_rp[i].gameObject.SetActive(false);
		}
		_gridRoom.Reposition();

		_svRoom.ResetPosition();

		int defaultCnt = Mathf.Min( PlayerManager.Instance._rooms.Count, _rp.Length );
		if( defaultCnt == 0 ) {
			_curRpFirst = -1; _curRpLast = -1; _curRpTotal = 0;
		}
		else {
			_curRpFirst = 0; _curRpLast = defaultCnt-1; _curRpTotal = defaultCnt;
			PokerUtil.ShuffleList<SimpleRoom>( PlayerManager.Instance._rooms );
		}

		CheckNoTable();

		for( int i=0; i<_rp.Length; i++ ) {
			if( i < PlayerManager.Instance._rooms.Count ) {
				SetRoom( PlayerManager.Instance._rooms[i], i, i*_gridRoom.cellWidth, i );
			}
			else {
				SetRoom( null, i, i*_gridRoom.cellWidth, i );
			}
		}

		// With two or more rooms the second card is centered, otherwise the only one.
		if( PlayerManager.Instance._rooms.Count > 1 ) {
			_centerRoom.CenterOn( _rp[1].transform );
		}
		else if( PlayerManager.Instance._rooms.Count > 0 ) {
			_centerRoom.CenterOn( _rp[0].transform );
		}
	}

	IEnumerator StartMoveCenter() {
		yield return new WaitForEndOfFrame();
		if( PlayerManager.Instance._rooms.Count > 1 ) {
			_centerRoom.CenterOn( _rp[1].transform );
		}
		else if( PlayerManager.Instance._rooms.Count > 0 ) {
			_centerRoom.CenterOn( _rp[0].transform );
		}
	}

	/// <summary>
	/// Binds one pool slot. A null room hides the slot and clears its id and data but still records
	/// the given index and x, so callers pass -1 and 0 when freeing a slot. For a room, stake_id is
	/// read as a 1-based index into the matching stake list; for example "3" selects stakes[2].
	/// Ring tables show blinds and speed, while sit-n-go shows the join fee and hides speed.
	/// </summary>
	public void SetRoom( SimpleRoom room, int rooms_idx, float pos, int rp_idx ) {
		RoomPref rp = _rp[rp_idx];
		if( room == null ) {
			rp.gameObject.SetActive(false);		//_rp배열에서 방 포지션 안움직이니까 _rp배열 room갯수 5개일때만 포지션 움직이는거 체크
			rp._rooms_idx = rooms_idx;
			rp.transform.localPosition = new Vector3(pos, 0, 0);

			rp._room_id = 0;
			rp._data = null;
		}
		else {
			rp.gameObject.SetActive(true);
			rp.transform.localPosition = new Vector3(pos, 0, 0);
			rp._rooms_idx = rooms_idx;
			rp._room_id = room.room_id;
			rp._data = room;

			if( room.game_type.Equals("ring_table") ) {
				rp._roomBG.spriteName = "findroom_ring_table";
				rp._lbRoomType.text = _strRingTable;
				int stake_idx = int.Parse( room.stake_id )-1;
				RingTableStake rt = PlayerManager.Instance._ringTableType.stakes[stake_idx];
				rp._lbRoomStake.text = "$" + PokerUtil.ConvertDisplayNumber(rt.small_blind) + "/" + PokerUtil.ConvertDisplayNumber(rt.big_blind);
				rp._playerBG.spriteName = "player_bg";
				rp._speedBG.SetActive(true);
				rp._lbSpeed.text = (room.speed.Equals("fast"))? _strFast : _strNormal;
			}
			else if( room.game_type.Equals("sit_n_go") ) {
				rp._roomBG.spriteName = "findroom_sitngo_table";
				rp._lbRoomType.text = _strSitNGo;
				int stake_idx = int.Parse( room.stake_id )-1;
				SitNGoStake sn = PlayerManager.Instance._sitNGoType.stakes[stake_idx];
				rp._lbRoomStake.text = "$" + PokerUtil.ConvertDisplayNumber(sn.join_fee);
				rp._playerBG.spriteName = "player_bg_sitngo";
				rp._speedBG.SetActive(false);
			}
			
			rp._lbPlayer.text = "" + room.max_seat;
			rp._tableStake.Reposition();
			rp._tableOption.Reposition();

			// The room gets an event badge only when all four event conditions are set and each
			// one is either "any" or equal to the room's type, stake id, seat count and speed.
			bool isEventTable = false;
			if( PlayerManager.Instance._eventTableType != null ) {
				EventTableType ev = PlayerManager.Instance._eventTableType;
				if( ev.table_type != null && ev.stake_condition != null && ev.seat_count != null && ev.speed != null ) {
					if( ev.table_type.Equals("any") || room.game_type.Equals(ev.table_type) ) {
						if( ev.stake_condition.Equals("any") || room.stake_id.Equals( ev.stake_condition ) ) {
							string max_seat = "" + room.max_seat;
							if( ev.seat_count.Equals("any") || max_seat.Equals(ev.seat_count) ) {
								if( ev.speed.Equals("any") || room.speed.Equals(ev.speed) ) {
									isEventTable = true;
								}
							}
						}
					}
				}
			}

			if( isEventTable == true ) {
				rp._event.SetActive(true);
				rp._lbEvent.text = PlayerManager.Instance._eventTableType.label;
				rp._eventTable.Reposition();
			}
			else {
				rp._event.SetActive(false);
			}

			rp.SetPlayers( room.max_seat, room.game_type, room.players, room.room_id, room.stake_id );
		}
	}

	/// <summary>
	/// Appends the room to _rooms. With fewer than five cards, the new room takes the slot after
	/// the last card, one cell to its right, or x 0 in an empty strip, where _curRpLast goes from
	/// -1 to 0 and _curRpFirst is raised to 0. The slot is drawn from _roomsUpdate[0], so this must
	/// be called while that entry is the room being added, as CheckUpdate does.
	/// </summary>
	public void AddRoom( SimpleRoom room ) {
		PlayerManager.Instance._rooms.Add( room );
		int last_idx = PlayerManager.Instance._rooms.Count-1;

		if( _curRpTotal < 5 ) {
			float pos = 0;
			if( _curRpTotal > 0 ) {
				pos = _rp[_curRpLast].transform.localPosition.x + _gridRoom.cellWidth;
			}
			_curRpLast++;
			if( _curRpLast >= _rp.Length ) {
				_curRpLast -= _rp.Length;
			}
			_curRpTotal++;

			if( _curRpFirst < 0 ) {
				_curRpFirst = 0;
			}
			SetRoom( PlayerManager.Instance._roomsUpdate[0], last_idx, pos, _curRpLast );

			if( _isOptionUp ) {
				SetRoomCollider(false);
			}

			// In a strip that was empty, the first card is centered.
			if( _curRpTotal == 1 ) {
				_centerRoom.CenterOn( _rp[_curRpLast].transform );
			}
		}
		else {
			// With a full ring nothing is drawn here, and the new room is reached only through
			// recycling. Count-2 is used because the new room already holds the final index.
			if( _rp[_curRpLast]._rooms_idx == PlayerManager.Instance._rooms.Count-2 ) {
				//최대 방 갯수가 되었을때 다음 방이 추가되면 움직이는 모습 보여주기
				int check = _rp[_curRpFirst].CheckScroll();
				if( check == 1 ) {
					CheckMoveRoom(check);
				}
			}
		}
	}

	/// <summary>
	/// Replaces the listed room with the same id and redraws the card showing it in place, keeping
	/// its x position and list index. A room with no card is replaced only in the list and appears
	/// when a card is recycled onto it.
	/// </summary>
	public void UpdateRoom( SimpleRoom room ) {
		int idx = -1;
		for( int i=0; i<PlayerManager.Instance._rooms.Count; i++ ) {
			if( room.room_id == PlayerManager.Instance._rooms[i].room_id ) {
				idx = i;
				PlayerManager.Instance._rooms[i] = room;
				break;
			}
		}

		if( idx >= 0 ) {
			for( int i=0; i<_rp.Length; i++ ) {
				RoomPref rp = _rp[i];
				if( rp._room_id == room.room_id ) {
					float pos = rp.transform.localPosition.x;
					SetRoom( room, idx, pos, i );

					if( _isOptionUp ) {
						SetRoomCollider(false);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Removes a room by id and repairs the card ring so it stays a contiguous run of _rooms
	/// indices; nothing happens if the id is not listed. Below five cards, the case depends on
	/// which card held the room and which card is centered. With a full ring, the gap is closed by
	/// pulling rooms in from one side.
	/// </summary>
	public void DeleteRoom( SimpleRoom room ) {
		int rooms_idx = -1;
		for( int i=0; i<PlayerManager.Instance._rooms.Count; i++ ) {
			if( room.room_id == PlayerManager.Instance._rooms[i].room_id ) {
				rooms_idx = i;
				PlayerManager.Instance._rooms.RemoveAt( i );
				break;
			}
		}
		if( rooms_idx < 0 ) {
			return;
		}

		// _curRpFirst = 0, _curRpLast = 4, _curRpTotal = 5
		if( _curRpTotal == 0 ) {
			//		no room case.
		}
		else if( _curRpTotal < 5 ) {
			// The last card is gone, so the strip returns to the empty state.
			if( _curRpTotal == 1 ) {
				SetRoom( null, -1, 0, _curRpLast );
				
				_curRpFirst = -1; _curRpLast = -1; _curRpTotal = 0;
			}
			else if( _curRpTotal > 1 ) {
				//////////////////////////////////////////////////////////////////////////////////
				if( _rp[_curRpFirst]._room_id == room.room_id ) {
					// Removing the first card: the rest keep their positions and rooms, but each
					// index drops by one, since they followed the removed room in _rooms.
					bool isMove = false;
					if( _rp[_curRpFirst].gameObject.name.Equals(_centerRoom.centeredObject.name) ) {
						isMove = true;
					}

					SetRoom( null, -1, 0, _curRpFirst );
					
					_curRpFirst++;
					if( _curRpFirst >= _rp.Length ) {
						_curRpFirst -= _rp.Length;
					}
					_curRpTotal--;

					// With one card left it is centered; otherwise focus moves only if the removed
					// card had it.
					if( _curRpTotal == 1 ) {
						_centerRoom.CenterOn( _rp[_curRpLast].transform );
					}
					else if( isMove == true ) {
						_centerRoom.CenterOn( _rp[_curRpFirst].transform );
					}

					for( int i=0; i<_rp.Length; i++ ) {
						RoomPref rp = _rp[i];
						if( rp.gameObject.activeInHierarchy ) {
							rp._rooms_idx--;
						}
					}
				}
				//////////////////////////////////////////////////////////////////////////////////
				else if( _rp[_curRpLast]._room_id == room.room_id ) {
					// Removing the last card needs no index change, since no card shows a room
					// after it.
					bool isMove = false;
					if( _rp[_curRpLast].gameObject.name.Equals(_centerRoom.centeredObject.name) ) {
						isMove = true;
					}

					SetRoom( null, -1, 0, _curRpLast );

					_curRpLast--;
					if( _curRpLast < 0 ) {
						_curRpLast += _rp.Length;
					}
					_curRpTotal--;

					if( _curRpTotal == 1 ) {
						_centerRoom.CenterOn( _rp[_curRpFirst].transform );
					}
					else if( isMove == true ) {
						_centerRoom.CenterOn( _rp[_curRpLast].transform );
					}
				}
				//////////////////////////////////////////////////////////////////////////////////
				else {
					// Slot before the last one, wrapped around the ring.
					int check_value = _curRpLast-1;
					if( check_value < 0 ) {
						check_value += _rp.Length;
					}
					if( _rp[check_value]._room_id == room.room_id ) {
						//이곳에 걸리는 케이스는 _curRpTotal이 4 (not 5) 인경우일때만 들어옴
						if( _rp[_curRpLast].gameObject.name.Equals(_centerRoom.centeredObject.name) ) {
							//_rp[_curRpFirst] 자리를 지우고 _curRpLast를 댕긴다(?)
							SetRoom( null, -1, 0, _curRpFirst );
							// Example with four cards in slots 0 to 3 showing rooms 0 to 3 and
							// room 2 removed: slot 0 is cleared and the others drop to indices 0
							// to 2. First becomes 1, and slots 1 and 2 are redrawn with rooms 0
							// and 1, while the centered slot 3 keeps its room.
							for( int i=0; i<_rp.Length; i++ ) {
								RoomPref rp = _rp[i];
								if( rp.gameObject.activeInHierarchy ) {
									rp._rooms_idx--;
								}
							}

							_curRpFirst++;
							if( _curRpFirst >= _rp.Length ) {
								_curRpFirst -= _rp.Length;
							}
							_curRpTotal--;

							int rp_idx = _curRpFirst;
							while( rp_idx != _curRpLast ) {
								int r_idx = _rp[rp_idx]._rooms_idx;
								float pos = _rp[rp_idx].transform.localPosition.x;
								SetRoom( PlayerManager.Instance._rooms[r_idx], r_idx, pos, rp_idx );
								rp_idx++;
								if( rp_idx >= _rp.Length ) {
									rp_idx -= _rp.Length;
								}
							}
						}
						else {
							//_rp[_curRpLast] 자리를 지운다
							SetRoom( null, -1, 0, _curRpLast );

							// Same example with the last card not centered: slot 3 is cleared and
							// slot 2 is redrawn from its unchanged index 2, which now holds the
							// room that was at index 3.
							_curRpLast--;
							if( _curRpLast < 0 ) {
								_curRpLast += _rp.Length;
							}
							_curRpTotal--;
							
							int cur_idx = _rp[_curRpLast]._rooms_idx;
							float cur_pos = _rp[_curRpLast].transform.localPosition.x;
							SetRoom( PlayerManager.Instance._rooms[cur_idx], cur_idx, cur_pos, _curRpLast );
						}
					}
					//////////////////////////////////////////////////////////////////////////////////
					else {
						// Removal at the second of four cards. If the first card is centered, the
						// last slot is freed, and the cards from the new last back to the second
						// are redrawn from their own indices, which now hold the following rooms.
						// Otherwise the first slot is freed, indices drop by one, and the new
						// first card is redrawn.
						if( _rp[_curRpFirst].gameObject.name.Equals(_centerRoom.centeredObject.name) ) {
							//_rp[_curRpLast] 자리를 지운다
							SetRoom( null, -1, 0, _curRpLast );
							
							_curRpLast--;
							if( _curRpLast < 0 ) {
								_curRpLast += _rp.Length;
							}
							_curRpTotal--;
							
							int rp_idx = _curRpLast;
							while( rp_idx != _curRpFirst ) {
								int r_idx = _rp[rp_idx]._rooms_idx;
								float pos = _rp[rp_idx].transform.localPosition.x;
								SetRoom( PlayerManager.Instance._rooms[r_idx], r_idx, pos, rp_idx );
								rp_idx--;
								if( rp_idx < 0 ) {
									rp_idx += _rp.Length;
								}
							}
						}
						else {
							//_rp[_curRpFirst] 자리를 지운다
							SetRoom( null, -1, 0, _curRpFirst );
							for( int i=0; i<_rp.Length; i++ ) {
								RoomPref rp = _rp[i];
								if( rp.gameObject.activeInHierarchy ) {
									rp._rooms_idx--;
								}
							}
							
							_curRpFirst++;
							if( _curRpFirst >= _rp.Length ) {
								_curRpFirst -= _rp.Length;
							}
							_curRpTotal--;
							
							int cur_idx = _rp[_curRpFirst]._rooms_idx;
							float cur_pos = _rp[_curRpFirst].transform.localPosition.x;
							SetRoom( PlayerManager.Instance._rooms[cur_idx], cur_idx, cur_pos, _curRpFirst );
						}
					}
				}
			}
		}
		else {
			// Full ring: a removed room after the last card needs no card change.
			if( rooms_idx > -1 ) {
				if( rooms_idx > _rp[_curRpLast]._rooms_idx ){
					//Add는 이곳 DeleteRoom은 나가는 경우에만 실행되니까
					//this case is add room
				}
				else if( rooms_idx < _rp[_curRpFirst]._rooms_idx ) {
					// A removed room before the first card lowers every card's index by one, while
					// each card keeps its room.
					for( int i=0; i<_rp.Length; i++ ) {
						RoomPref rp = _rp[i];
						rp._rooms_idx--;
					}
				}
				else {
					// delIdx is the removed card's position counted from the first card, 0 to 4.
					// Positions 0 and 1 close the gap from the left: cards up to the gap take the
					// room before them, and later cards only lower their index. Positions 3 and 4
					// close it from the right: cards from the gap on take the room now at their
					// old index. Position 2 closes from the left when the card at position 3 is
					// centered, otherwise from the right.
					int delIdx = GetRemovePos( rooms_idx );
					int first_idx = _curRpFirst;
					int last_prev_idx = _curRpLast-1;
					if( last_prev_idx < 0 ) {
						last_prev_idx += _rp.Length;
					}

					for( int i=0; i<_rp.Length; i++ ) {
						int rp_idx = first_idx+i;
						if( rp_idx >= _rp.Length ) {
							rp_idx -= _rp.Length;
						}
						RoomPref rp = _rp[rp_idx];

						if( i==0 ||i==1 || (i==2 && delIdx==2 && IsCentered(_rp[last_prev_idx].gameObject)==true) ) {
							if( delIdx<=1 || (delIdx==2 && IsCentered(_rp[last_prev_idx].gameObject)==true) ) {
								// Taking index minus one fills the gap from the left, and for a
								// card after the gap it redraws the same room under its lowered
								// index.
								int firstPrevIdx = rp._rooms_idx-1;
								if( firstPrevIdx >= 0 ) {
									SetRoom( PlayerManager.Instance._rooms[firstPrevIdx], firstPrevIdx, rp.transform.localPosition.x, rp_idx );
								}
								else {
									// The first card has no room before it. If at least five rooms
									// remain and a room follows the last card, this slot moves one
									// cell past the last card; the last card's old index still
									// names that room, since later positions are lowered further
									// on in the loop. Otherwise the card is dropped and the total
									// shrinks.
									if( i==0 ) {
										bool isMove = false;
										if( IsCentered(_rp[_curRpFirst].gameObject)==true ) {
											isMove = true;
										}

										if( PlayerManager.Instance._rooms.Count >= 5 ) {
											int lastNextIdx = _rp[_curRpLast]._rooms_idx;
											if( lastNextIdx < PlayerManager.Instance._rooms.Count ) {
												float pos = _rp[_curRpLast].transform.localPosition.x + _gridRoom.cellWidth;
												_curRpLast++;
												if( _curRpLast >= _rp.Length ) {
													_curRpLast -= _rp.Length;
												}
												SetRoom( PlayerManager.Instance._rooms[lastNextIdx], lastNextIdx, pos, _curRpLast );
											}
											else {
												SetRoom( null, -1, 0, _curRpFirst );
												_curRpTotal--;
											}
										}
										else {
											SetRoom( null, -1, 0, _curRpFirst );
											_curRpTotal--;
										}

										_curRpFirst++;
										if( _curRpFirst >= _rp.Length ) {
											_curRpFirst -= _rp.Length;
										}

										if( isMove == true ) {
											_centerRoom.CenterOn( _rp[_curRpFirst].transform );
										}
									}
								}
							}
							else if( delIdx==2 ) {
								//_curRpTotel을 더해서 5가 되있는 경우에는 들어오는 케이스가 없을것으로 생각됨.
								//_curRpTotal이 4(5가 아닌) 상태에서 1명 나가면 3명 남으니까 필요 없을것으로 생각됨.
							}
						}
						else if( i==2 || i==3 || i==4 ) {
							// Cards before the gap keep their room and index.
							if( delIdx>i ) {
								continue;
							}

							if( delIdx>2 || (delIdx==2 && IsCentered(_rp[last_prev_idx].gameObject)==false) ) {
								// After the removal, the old index names the next room in the
								// list, so the card shifts to it.
								int nextIdx = rp._rooms_idx;
								if( nextIdx < PlayerManager.Instance._rooms.Count ) {
									SetRoom( PlayerManager.Instance._rooms[nextIdx], nextIdx, rp.transform.localPosition.x, rp_idx );
								}
								else {
									// The last card held the list's final room. If at least five
									// rooms remain and a room precedes the first card, its slot
									// moves one cell before the first card; otherwise it is
									// dropped.
									if( i==4 ) {
										bool isMove = false;
										if( IsCentered(_rp[_curRpLast].gameObject)==true ) {
											isMove = true;
										}

										if( PlayerManager.Instance._rooms.Count >= 5 ) {
											int firstPrevIdx = _rp[_curRpFirst]._rooms_idx-1;
											if( firstPrevIdx >= 0 ) {
												float pos = _rp[_curRpFirst].transform.localPosition.x - _gridRoom.cellWidth;
												_curRpFirst--;
												if( _curRpFirst < 0 ) {
													_curRpFirst += _rp.Length;
												}
												SetRoom( PlayerManager.Instance._rooms[firstPrevIdx], firstPrevIdx, pos, _curRpFirst );
											}
											else {
												SetRoom( null, -1, 0, _curRpLast );
												_curRpTotal--;
											}
										}
										else {
											SetRoom( null, -1, 0, _curRpLast );
											_curRpTotal--;
										}

										_curRpLast--;
										if( _curRpLast < 0 ) {
											_curRpLast += _rp.Length;
										}

										if( isMove == true ) {
											_centerRoom.CenterOn( _rp[_curRpLast].transform );
										}
									}
								}
							}
							else {
								// Cards past a gap closed from the left keep their room and only
								// lower their index.
								rp._rooms_idx--;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Compares by name, so the pool's cards need distinct GameObject names.
	/// </summary>
	public bool IsCentered( GameObject obj ) {
		if( obj.name.Equals(_centerRoom.centeredObject.name) ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the position, counted from the first card around the ring, of the card showing the
	/// given list index, or -1 if no card shows it.
	/// </summary>
	public int GetRemovePos( int remove_index ) {
		for( int i=0; i<_rp.Length; i++ ) {
			int idx = _curRpFirst+i;
			if( idx >= _rp.Length ) {
				idx -= _rp.Length;
			}
			
			RoomPref rp = _rp[idx];
			if( rp._rooms_idx == remove_index ) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The label follows the card count, not the list size.
	/// </summary>
	public void CheckNoTable() {
		if( _curRpTotal == 0 ) {
			_lbNoTable.gameObject.SetActive(true);
		}
		else {
			_lbNoTable.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Clears and nulls both shared room lists, drops texture references on the background and on
	/// every player avatar of each card, and unloads the atlas loaded in ResourceLoad.
	/// </summary>
	void OnDestroy() {
		if( PlayerManager.Instance._rooms != null ) {
			PlayerManager.Instance._rooms.Clear();
			PlayerManager.Instance._rooms = null;
		}
		if( PlayerManager.Instance._roomsUpdate != null ) {
			PlayerManager.Instance._roomsUpdate.Clear();
			PlayerManager.Instance._roomsUpdate = null;
		}

		_BG.mainTexture = null;
		for( int i=0; i<_rp.Length; i++ ) {
			RoomPref rp = _rp[i];
			for( int j=0; j<rp._playerObj5.Length; j++ ) {
				PlayerObj pObj = rp._playerObj5[j];
				pObj._texture.mainTexture = null;
			}
			for( int j=0; j<rp._playerObj9.Length; j++ ) {
				PlayerObj pObj = rp._playerObj9[j];
				pObj._texture.mainTexture = null;
			}
		}

		PokerUtil.Unload( new string[] { "findroom" } );
	}
}
