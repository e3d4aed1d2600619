/*
 * Runs the friends screen: three tabs (requests, friends, referrals) whose header buttons rotate
 * between three slots, plus two four-column lists that reuse a fixed pool of row objects. Start
 * leaves for the Loading scene when there is no player; otherwise it localizes labels, calls Init,
 * and runs SetData after four end-of-frame waits. SetData builds both pools from PlayerManager's
 * friend data and fills the referral texts. Each frame, Update runs the copy-message timer and the
 * back key, and recycles rows by moving them between the ends of their column and refilling them
 * by _seq. OnChangeSearch narrows _listFriends, the list the friend pool recycles over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using System.Linq;

public class Friend : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it holds the last Friend component to awake.
	/// </summary>
	public static Friend _instance;
	public UITexture _BG;
	public UILabel _request;
	public UILabel _friend;
	public UILabel _referrals;
	// top btn
	public GameObject[] _place;
	/// <summary>
	/// Header buttons use FriendTab order (0 request, 1 friends, 2 referrals). _place holds the
	/// three slot positions. Slot 1 is the front slot, where the selected button sits at alpha 1
	/// and scale 1; slots 0 and 2 show the other two at alpha .5 and scale .7.
	/// </summary>
	public GameObject[] _topBtn;
	public TweenAlpha[] _topBtnTA;
	public TweenPosition[] _topBtnTP;
	public TweenScale[] _topBtnTS;
	/// <summary>
	/// Init replaces the REQUEST default with FRIENDS, so the screen opens on the friends tab.
	/// </summary>
	public FriendTab _curTab = FriendTab.REQUEST;
	/// <summary>
	/// The tab shown before the last switch; DoTween fades its menu out.
	/// </summary>
	public FriendTab _prevTab;
	public enum FriendTab
	{
		REQUEST,
		FRIENDS,
		REFERRALS,
	}
	// menu
	public TweenAlpha[] _menuTA;
	// friend menu
	public UIGrid _gridFriend;
	public UILabel _noFriend;
	public UILabel _countFriend;
	/// <summary>
	/// The pool of built friend rows. It holds at most the rows computed in SetData, however many
	/// friends there are.
	/// </summary>
	public List<FriendObj> _friendList;
	public UISprite _scrollBG;
	public UIInput _searchInput;
	/// <summary>
	/// The data the friend pool shows: the whole friends list after SetData, or the search matches
	/// after OnChangeSearch.
	/// </summary>
	public List<Api.ProfileTiny> _listFriends;
	// Below is for private scroll view
	int[] _topIndex;
	/// <summary>
	/// With _topIndex and _lastIndex, this is the per-column ring state of the friend pool. The top
	/// and bottom values are the row slots (rows within the column) now at each end of the column,
	/// and _lastIndex is the highest slot, used to wrap. A row's pool index is slot*4+column.
	/// </summary>
	int[] _bottomIndex;
	int[] _lastIndex;
	public UIScrollView _svFriend;
	// request menu
	public UIScrollView _svRequest;
	public UIGrid _gridRequest;
	public UILabel _noRequest;
	public UILabel _countRequest;
	public UILabel _countRequestTop;
	public List<RequestObj> _requestList;
	public GameObject _rejectAll;
	public GameObject _acceptAll;
	public UISprite _scrollBGReq;
	// Below is for private scroll view
	int[] _topIndexReq;
	/// <summary>
	/// The same per-column ring state, kept for the request pool.
	/// </summary>
	int[] _bottomIndexReq;
	int[] _lastIndexReq;
	// referrals menu
	public UITable _refMoreTable;
	public GameObject _moreInfo;
	public UILabel _refTxt;
	public UILabel _refTxtInvite;
	public UILabel _more;
	public UILabel _moreInfoTxt;
	public UILabel _myInvite;
	public UILabel _inviteCode;
	public UILabel _copy;
	public UILabel _redeem;
	public UILabel _inviteNow;
	public GameObject _copyMsg;
	public UILabel _copyMsgLabel;
	public UITable _copyMsgTable;
	
	void Awake()
	{
		_instance = this;
		// Hands screen dimming back to the device's system setting.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
	
	void Start()
	{
		// Without a loaded player there is no friend data, so the scene switches to Loading and
		// the rest of Start is skipped.
		if (PlayerManager.Instance._player == null)
		{
			SceneManager.LoadScene("Loading");
			return;
		}
		ConnectionLost.Instance.Init();
		// local string
		_request.text = StringDataManager.GetString("FRIEND", "REQUEST");
		_friend.text = StringDataManager.GetString("FRIEND", "FRIENDS");
		_referrals.text = StringDataManager.GetString("FRIEND", "REFERRALS");
		_searchInput.value = StringDataManager.GetString("FRIEND", "SEARCH");
		_searchInput.defaultText = StringDataManager.GetString("FRIEND", "SEARCH");
		Init();
		// Init sets the tab state at once; the lists are built only when the coroutine reaches
		// SetData.
		StartCoroutine(StartSetData());
		WaitingManager.Instance.Hide();
	}

	/// <summary>
	/// Waits for four end-of-frame points before SetData. SetData sizes the pools from the panel's
	/// view size and the grid's cell height.
	/// </summary>
	IEnumerator StartSetData()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		SetData();
	}
	/* function */
	// initialize
	public void Init()
	{
		_curTab = FriendTab.FRIENDS;
		// Snaps each button to its own slot without tweening, so button 1 (friends) starts in
		// front.
		for (int i = 0; i < 3; ++i)
		{
			_topBtn[i].gameObject.transform.localPosition = _place[i].gameObject.transform.localPosition;
		}
		// The two side buttons start at the alpha and scale the tweens use for side slots.
		_topBtn[0].GetComponent<UISprite>().alpha = .5f;
		_topBtn[2].GetComponent<UISprite>().alpha = .5f;
		_topBtnTS[0].gameObject.transform.localScale = Vector3.one * .7f;
		_topBtnTS[2].gameObject.transform.localScale = Vector3.one * .7f;
		// Rewinds every menu fade and plays only the current tab's, so just the friends menu fades
		// in.
		for (int i = 0; i < 3; ++i)
		{
			_menuTA[i].ResetToBeginning();
			if (i == (int)_curTab)
			{
				_menuTA[i].PlayForward();
			}
		}
		// The copy message and the More panel start hidden.
		HideMsg();
		_moreInfo.SetActive(false);
	}
	
	// OnClick
	public void OnTopMenu(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick()) return;
		// The clicked header button's GameObject name picks the target tab.
		SetMenu(obj.name);
	}
	
	// set Menu when click tab btn
	void DoTween()
	{
		// SetMenu sets from/to on all nine header tweens before calling this, and each tween is
		// rewound and replayed. The new tab's menu fades in after .35 s while the old one fades
		// out at once. The third menu is left alone because it is already faded out.
		for (int i = 0; i < 3; ++i)
		{
			_topBtnTA[i].ResetToBeginning();
			_topBtnTP[i].ResetToBeginning();
			_topBtnTS[i].ResetToBeginning();
			_topBtnTA[i].PlayForward();
			_topBtnTP[i].PlayForward();
			_topBtnTS[i].PlayForward();
			if (i == (int)_curTab)
			{
				_menuTA[i].delay = .35f;
				_menuTA[i].PlayForward();
			}
			else if (i == (int)_prevTab)
			{
				_menuTA[i].delay = 0f;
				_menuTA[i].PlayReverse();
			}
		}
	}
	// SetMenu
	void SetMenu(string curMenu)
	{
		// friend -> request
		if (curMenu.Equals("RequestBG"))
		{
			// Clicking the tab already shown returns before any tween is touched.
			if (_curTab == FriendTab.REQUEST)
			{
				return;
			}
			else if (_curTab == FriendTab.FRIENDS)
			{
				// top btn
				_topBtnTA[0].from = .5f;
				// Each switch rotates the three buttons by one slot. Here Request moves from
				// _place[0] to the front, Friends moves from the front to _place[2], and Referrals
				// wraps from _place[2] to _place[0]. The wrapping button starts at alpha .1 and
				// scale .5.
				_topBtnTA[0].to = 1f;
				_topBtnTP[0].from = _place[0].transform.localPosition;
				_topBtnTP[0].to = _place[1].transform.localPosition;
				_topBtnTS[0].from = Vector3.one * .7f;
				_topBtnTS[0].to = Vector3.one;
				_topBtnTA[1].from = 1f;
				_topBtnTA[1].to = .5f;
				_topBtnTP[1].from = _place[1].transform.localPosition;
				_topBtnTP[1].to = _place[2].transform.localPosition;
				_topBtnTS[1].from = Vector3.one;
				_topBtnTS[1].to = Vector3.one * .7f;
				_topBtnTA[2].from = .1f;
				_topBtnTA[2].to = .5f;
				_topBtnTP[2].from = _place[2].transform.localPosition;
				_topBtnTP[2].to = _place[0].transform.localPosition;
				_topBtnTS[2].from = Vector3.one * .5f;
				_topBtnTS[2].to = Vector3.one * .7f;

				// set Tab
				_prevTab = _curTab;
				// _prevTab must be saved before _curTab changes, because DoTween reads both.
				_curTab = FriendTab.REQUEST;
				DoTween();
			}
			else if (_curTab == FriendTab.REFERRALS)
			{
				// top btn
				_topBtnTA[0].from = .5f;
				// Rotation the other way: Request comes from _place[2] to the front, Referrals
				// leaves the front for _place[0], and Friends wraps from _place[0] to _place[2].
				_topBtnTA[0].to = 1f;
				_topBtnTP[0].from = _place[2].transform.localPosition;
				_topBtnTP[0].to = _place[1].transform.localPosition;
				_topBtnTS[0].from = Vector3.one * .7f;
				_topBtnTS[0].to = Vector3.one;
				_topBtnTA[1].from = .1f;
				_topBtnTA[1].to = .5f;
				_topBtnTP[1].from = _place[0].transform.localPosition;
				_topBtnTP[1].to = _place[2].transform.localPosition;
				_topBtnTS[1].from = Vector3.one * .5f;
				_topBtnTS[1].to = Vector3.one * .7f;
				_topBtnTA[2].from = 1f;
				_topBtnTA[2].to = .5f;
				_topBtnTP[2].from = _place[1].transform.localPosition;
				_topBtnTP[2].to = _place[0].transform.localPosition;
				_topBtnTS[2].from = Vector3.one;
				_topBtnTS[2].to = Vector3.one * .7f;
				
				// set Tab
				_prevTab = _curTab;
				_curTab = FriendTab.REQUEST;
				DoTween();
			}
		}
		//request -> friend
		else if (curMenu.Equals("FriendsBG"))
		{
			// Same scheme with button 1 brought to the front. A name that matches none of the
			// three branches changes nothing.
			if (_curTab == FriendTab.FRIENDS)
			{
				return;
			}
			else if (_curTab == FriendTab.REQUEST)
			{
				// top btn
				_topBtnTA[0].from = 1f;
				// Request leaves the front for _place[0], Friends comes from _place[2] to the
				// front, and Referrals wraps from _place[0] to _place[2].
				_topBtnTA[0].to = .5f;
				_topBtnTP[0].from = _place[1].transform.localPosition;
				_topBtnTP[0].to = _place[0].transform.localPosition;
				_topBtnTS[0].from = Vector3.one;
				_topBtnTS[0].to = Vector3.one * .7f;
				_topBtnTA[1].from = .5f;
				_topBtnTA[1].to = 1f;
				_topBtnTP[1].from = _place[2].transform.localPosition;
				_topBtnTP[1].to = _place[1].transform.localPosition;
				_topBtnTS[1].from = Vector3.one * .7f;
				_topBtnTS[1].to = Vector3.one;
				_topBtnTA[2].from = .1f;
				_topBtnTA[2].to = .5f;
				_topBtnTP[2].from = _place[0].transform.localPosition;
				_topBtnTP[2].to = _place[2].transform.localPosition;
				_topBtnTS[2].from = Vector3.one * .5f;
				_topBtnTS[2].to = Vector3.one * .7f;
				
				// set Tab
				_prevTab = _curTab;
				_curTab = FriendTab.FRIENDS;
				DoTween();
			}
			else if (_curTab == FriendTab.REFERRALS)
			{
				// top btn
				_topBtnTA[0].from = .1f;
				// Request wraps from _place[2] to _place[0], Friends comes from _place[0] to the
				// front, and Referrals leaves for _place[2].
				_topBtnTA[0].to = .5f;
				_topBtnTP[0].from = _place[2].transform.localPosition;
				_topBtnTP[0].to = _place[0].transform.localPosition;
				_topBtnTS[0].from = Vector3.one * .5f;
				_topBtnTS[0].to = Vector3.one * .7f;
				_topBtnTA[1].from = .5f;
				_topBtnTA[1].to = 1f;
				_topBtnTP[1].from = _place[0].transform.localPosition;
				_topBtnTP[1].to = _place[1].transform.localPosition;
				_topBtnTS[1].from = Vector3.one * .7f;
				_topBtnTS[1].to = Vector3.one;
				_topBtnTA[2].from = 1f;
				_topBtnTA[2].to = .5f;
				_topBtnTP[2].from = _place[1].transform.localPosition;
				_topBtnTP[2].to = _place[2].transform.localPosition;
				_topBtnTS[2].from = Vector3.one;
				_topBtnTS[2].to = Vector3.one * .7f;

				// set Tab
				_prevTab = _curTab;
				_curTab = FriendTab.FRIENDS;
				DoTween();
			}
		}
		// -> referrals
		else if (curMenu.Equals("ReferralsBG"))
		{
			if (_curTab == FriendTab.REQUEST)
			{
				// top btn
				_topBtnTA[0].from = 1f;
				// Request leaves the front for _place[2], Friends wraps from _place[2] to
				// _place[0], and Referrals comes from _place[0] to the front.
				_topBtnTA[0].to = .5f;
				_topBtnTP[0].from = _place[1].transform.localPosition;
				_topBtnTP[0].to = _place[2].transform.localPosition;
				_topBtnTS[0].from = Vector3.one;
				_topBtnTS[0].to = Vector3.one * .7f;
				_topBtnTA[1].from = .1f;
				_topBtnTA[1].to = .5f;
				_topBtnTP[1].from = _place[2].transform.localPosition;
				_topBtnTP[1].to = _place[0].transform.localPosition;
				_topBtnTS[1].from = Vector3.one * .5f;
				_topBtnTS[1].to = Vector3.one * .7f;
				_topBtnTA[2].from = .5f;
				_topBtnTA[2].to = 1f;
				_topBtnTP[2].from = _place[0].transform.localPosition;
				_topBtnTP[2].to = _place[1].transform.localPosition;
				_topBtnTS[2].from = Vector3.one * .7f;
				_topBtnTS[2].to = Vector3.one;
				
				// set Tab
				_prevTab = _curTab;
				_curTab = FriendTab.REFERRALS;
				DoTween();
			}
			else if (_curTab == FriendTab.FRIENDS)
			{
				// top btn
				_topBtnTA[0].from = .1f;
				// Request wraps from _place[0] to _place[2], Friends leaves for _place[0], and
				// Referrals comes from _place[2] to the front.
				_topBtnTA[0].to = .5f;
				_topBtnTP[0].from = _place[0].transform.localPosition;
				_topBtnTP[0].to = _place[2].transform.localPosition;
				_topBtnTS[0].from = Vector3.one * .5f;
				_topBtnTS[0].to = Vector3.one * .7f;
				_topBtnTA[1].from = 1f;
				_topBtnTA[1].to = .5f;
				_topBtnTP[1].from = _place[1].transform.localPosition;
				_topBtnTP[1].to = _place[0].transform.localPosition;
				_topBtnTS[1].from = Vector3.one;
				_topBtnTS[1].to = Vector3.one * .7f;
				_topBtnTA[2].from = .5f;
				_topBtnTA[2].to = 1f;
				_topBtnTP[2].from = _place[2].transform.localPosition;
				_topBtnTP[2].to = _place[1].transform.localPosition;
				_topBtnTS[2].from = Vector3.one * .7f;
				_topBtnTS[2].to = Vector3.one;
				
				// set Tab
				_prevTab = _curTab;
				_curTab = FriendTab.REFERRALS;
				DoTween();
			}
			else if (_curTab == FriendTab.REFERRALS) return;
		}
	}
	
	// Back(Exit Button)
	public void OnExit()
	{
		// The back key in Update also calls this, so both go through the same CanClick gate.
		if (!ButtonManager.Instance.CanClick()) return;
		SFManager.Instance.Welcome();
	}
	
	//set Data
	public void SetData()
	{
		// clear scrollview
		Transform[] requestChildren = _svRequest.GetComponentsInChildren<Transform>(true);
		// GetComponentsInChildren returns the scroll view's own transform first, so the loop
		// starts at 1. Every other descendant is destroyed except objects named Grid or
		// ScrollView, which removes rows from any earlier SetData call.
		if (requestChildren != null)
		{
			for (int i = 1; i < requestChildren.Length; ++i)
			{
				if (requestChildren[i] != transform && (!requestChildren[i].gameObject.name.Equals("Grid") && !requestChildren[i].gameObject.name.Equals("ScrollView")))
				{
					Destroy(requestChildren[i].gameObject);
				}
			}
		}
		// Clears the friends scroll view the same way.
		Transform[] friendChildren = _svFriend.GetComponentsInChildren<Transform>(true);
		if (friendChildren != null)
		{
			for (int i = 1; i < friendChildren.Length; ++i)
			{
				if (friendChildren[i] != transform && (!friendChildren[i].gameObject.name.Equals("Grid") && !friendChildren[i].gameObject.name.Equals("ScrollView")))
				{
					Destroy(friendChildren[i].gameObject);
				}
			}
		}
		_gridFriend.Reposition();
		_gridFriend.enabled = false;
		_gridFriend.enabled = true;
		_gridRequest.Reposition();
		_gridRequest.enabled = false;
		_gridRequest.enabled = true;
		// Both scroll positions return to the start before the pools are rebuilt.
		_svFriend.SetDragAmount(0f, 0f, false);
		_svRequest.SetDragAmount(0f, 0f, false);
		
		// requestList
		_requestList = new List<RequestObj>();
		if (PlayerManager.Instance._friendList.requests != null && PlayerManager.Instance._friendList.requests.Count > 0)
		{
			int objHeight = (int)_gridRequest.cellHeight;
			int viewObjCount;
			float viewHeight = _svRequest.GetComponent<UIPanel>().GetViewSize().y;
			float extraHeight = 750f;
			int maxVerNum = 1;
			int maxHorNum = 4;
			bool needScr = false;
			// Counts the rows of four to build. maxVerNum grows while that many rows are shorter
			// than the view plus 750, and stops early once every request fits. With cellHeight
			// 200, viewHeight 1000 and 100 requests, it passes 8 (1600 < 1750) and exits at 9.
			for (; objHeight*maxVerNum < viewHeight + extraHeight; ++maxVerNum)
			{
				if (PlayerManager.Instance._friendList.requests.Count <= maxVerNum*maxHorNum) break;
			}
			// When the loop ended on height, it went one row too far, so it steps back. In the
			// example, 36 < 100 gives 8 rows. With 6 requests the loop breaks at 2 (6 ≤ 8) and
			// stays at 2.
			if (maxVerNum*maxHorNum < PlayerManager.Instance._friendList.requests.Count)
			{
				--maxVerNum;
			}
			viewObjCount = maxVerNum;
			// Dragging is enabled only when the built rows are taller than the view. The 8 rows of
			// 200 (1600) against 1000 give true; 2 rows give false.
			if (objHeight*maxVerNum > viewHeight) needScr = true;
			_topIndexReq = new int[maxHorNum];
			_bottomIndexReq = new int[maxHorNum];
			_lastIndexReq = new int[maxHorNum];
			// Every column starts with slot 0 on top and the last slot at the bottom; 8 rows give
			// bottom 7 and last 7. All columns get the same values, even when the last row is
			// partial.
			for (int i = 0; i < maxHorNum; ++i)
			{
				_topIndexReq[i] = 0;
				_bottomIndexReq[i] = viewObjCount-1;
				_lastIndexReq[i] = _bottomIndexReq[i];
			}
			// no data check
			_noRequest.gameObject.SetActive(false);
			_countRequestTop.transform.parent.gameObject.SetActive(true);
			_countRequestTop.text = string.Empty + PlayerManager.Instance._friendList.requests.Count;
			for (int i = 0; i < PlayerManager.Instance._friendList.requests.Count; ++i)
			{
				// Only viewObjCount*4 rows are built (32 in the example). Later items reuse these
				// objects as Update recycles them.
				if (i >= viewObjCount*maxHorNum) break;
				Api.ProfileTiny profile = PlayerManager.Instance._friendList.requests[i];
				GameObject obj = Instantiate(Resources.Load("Prefabs/Friend/RequestObj")) as GameObject;
				// Parented to the grid so that Reposition lays them out. Scale is reset to 1 after
				// parenting.
				obj.transform.parent = _gridRequest.transform;
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				RequestObj row = obj.GetComponent<RequestObj>();
				// Here i is both the data index and the pool index. SetItemRequest stores it as
				// _seq and stores i%4 as the column.
				SetItemRequest(row, profile, i, needScr);
				_requestList.Add(row);
			}
			_gridRequest.Reposition();
			_gridRequest.enabled = false;
			_gridRequest.enabled = true;
			_countRequest.text = StringDataManager.GetString("POPUP", "TOTAL_REQUESTS").Replace("{0}", PokerUtil.ConvertDisplayNumberForComma(PlayerManager.Instance._friendList.requests.Count));
			for (int i = 0; i < _requestList.Count; ++i)
			{
				// Once laid out, rows become direct children of the scroll view. Later grid
				// repositioning then skips them, and Update places them itself.
				_requestList[i].transform.parent = _svRequest.transform;
			}
			// button
			_rejectAll.SetActive(true);
			_acceptAll.SetActive(true);
			_rejectAll.GetComponentInChildren<UILabel>().text = StringDataManager.GetString("POPUP", "REJECT_ALL");
			_acceptAll.GetComponentInChildren<UILabel>().text = StringDataManager.GetString("POPUP", "ACCEPT_ALL");
		}
		else
		{
			// With no requests, the empty label and a zero total show, and the top badge and both
			// bulk buttons hide.
			_noRequest.text = StringDataManager.GetString("POPUP", "NO_REQUESTS");
			_noRequest.gameObject.SetActive(true);
			_countRequest.text = StringDataManager.GetString("POPUP", "TOTAL_REQUESTS").Replace("{0}", "0");
			_countRequestTop.transform.parent.gameObject.SetActive(false);
			_rejectAll.SetActive(false);
			_acceptAll.SetActive(false);
		}
		
		// friendList
		_friendList = new List<FriendObj>();
		// The same list object as PlayerManager's friends, not a copy. Update reads its Count and
		// items when recycling friend rows.
		_listFriends = PlayerManager.Instance._friendList.friends;
		if (PlayerManager.Instance._friendList.friends != null && PlayerManager.Instance._friendList.friends.Count > 0)
		{
			// Same sizing, index setup and pool build as the request list, with friends as the
			// data.
			int objHeight = (int)_gridFriend.cellHeight;
			int viewObjCount;
			float viewHeight = _svFriend.GetComponent<UIPanel>().GetViewSize().y;
			float extraHeight = 750f;
			int maxVerNum = 1;
			int maxHorNum = 4;
			bool needScr = false;
			for (; objHeight*maxVerNum < viewHeight + extraHeight; ++maxVerNum)
			{
				if (PlayerManager.Instance._friendList.friends.Count <= maxVerNum*maxHorNum) break;
			}
			if (maxVerNum*maxHorNum < PlayerManager.Instance._friendList.friends.Count)
			{
				--maxVerNum;
			}
			viewObjCount = maxVerNum;
			if (objHeight*maxVerNum > viewHeight) needScr = true;
			_topIndex = new int[maxHorNum];
			_bottomIndex = new int[maxHorNum];
			_lastIndex = new int[maxHorNum];
			for (int i = 0; i < maxHorNum; ++i)
			{
				_topIndex[i] = 0;
				_bottomIndex[i] = viewObjCount-1;
				_lastIndex[i] = _bottomIndex[i];
			}
			// no data check
			_noFriend.gameObject.SetActive(false);
			for (int i = 0; i < PlayerManager.Instance._friendList.friends.Count; ++i)
			{
				if (i >= viewObjCount*maxHorNum) break;
				Api.ProfileTiny profile = PlayerManager.Instance._friendList.friends[i];
				GameObject obj = Instantiate(Resources.Load("Prefabs/Friend/FriendObj")) as GameObject;
				obj.transform.parent = _gridFriend.transform;
				obj.transform.localScale = new Vector3(1f, 1f, 1f);
				FriendObj row = obj.GetComponent<FriendObj>();
				SetItemFriend(row, profile, i, needScr);
				_friendList.Add(row);
			}
			_gridFriend.Reposition();
			_gridFriend.enabled = false;
			_gridFriend.enabled = true;
			_countFriend.text = StringDataManager.GetString("POPUP", "TOTAL") + " " + PokerUtil.ConvertDisplayNumberForComma(PlayerManager.Instance._friendList.friends.Count);
			for (int i = 0; i < _friendList.Count; ++i)
			{
				_friendList[i].transform.parent = _svFriend.transform;
			}
		}
		else
		{
			_noFriend.text = StringDataManager.GetString("POPUP", "NO_FRIENDS");
			_noFriend.gameObject.SetActive(true);
			_countFriend.text = StringDataManager.GetString("POPUP", "TOTAL") + " 0";
		}

		// Referral texts are filled whether or not either list is empty.
		SetReferralsText();
	}

	/// <summary>
	/// Fills one request row from a profile and records its place: _seq is the data index the row
	/// now shows, and _col = i%4 its column, so item 9 lands in column 1. Update calls this again
	/// whenever it recycles a row, always with needScr true.
	/// </summary>
	public void SetItemRequest(RequestObj obj, Api.ProfileTiny p, int i, bool needScr)
	{
		obj._nick.text = p.nick;
		obj._user_id = p.user_id;
		obj._dragSV.scrollView = _svRequest;
		// buttons
		obj._btnLabel[0].text = StringDataManager.GetString("POPUP", "REJECT");
		obj._btnLabel[1].text = StringDataManager.GetString("POPUP", "ACCEPT");
		// photo
		obj._photo_url = p.photo_url;
		obj._default_img = p.default_img;
		// is online
		if (p.location.status.Equals("off_line"))
		{
			// Any status other than off_line shows the online icon.
			obj._onlineIcon.SetActive(false);
		}
		else
		{
			obj._onlineIcon.SetActive(true);
		}
		// request time
		string txt = StringDataManager.GetString("FRIEND", "JUST_MOMENTS") + " " + StringDataManager.GetString("FRIEND", "AGO");
		// Values up to 59 keep the just-moments text. Above that, the value goes to
		// GetShowingDateFormat with the min unit.
		if (p.friend_status_ago > 59)
		{
			txt = PokerUtil.GetShowingDateFormat(p.friend_status_ago, "min") + " " + StringDataManager.GetString("FRIEND", "AGO");
		}
		obj._log.text = txt;
		// Drag components follow needScr, so rows of a list that fits its view do not drag it.
		obj._dragSV.enabled = needScr;
		obj._dragSV2.enabled = needScr;
		// Below is for private scroll view
		obj._seq = i;
		obj._col = i%4;
	}

	/// <summary>
	/// Fills a friend row the same way as SetItemRequest, plus the message badge and location
	/// markers. ring_table and tournament are compared against the same status string, so at most
	/// one of the join and tournament markers shows.
	/// </summary>
	public void SetItemFriend(FriendObj obj, Api.ProfileTiny p, int i, bool needScr)
	{
		obj._nick.text = p.nick;
		obj._user_id = p.user_id;
		obj._strNick = p.nick;
		// photo
		obj._photo_url = p.photo_url;
		obj._default_img = p.default_img;
		// is online
		if (p.location.status.Equals("off_line"))
		{
			obj._onlineIcon.SetActive(false);
		}
		else
		{
			obj._onlineIcon.SetActive(true);
		}
		// new msg
		if (p.new_msg_count > 0)
		{
			// A positive count shows the number with the lit sprites and hides the dot. Zero or
			// less shows the gray sprites and the dot with empty text.
			obj._msgCount.text = PokerUtil.ConvertDisplayNumberForComma(p.new_msg_count);
			obj._msgBg.spriteName = "msg_btn";
			obj._msgDot.gameObject.SetActive(false);
			obj._msgIcon.spriteName = "msg_icon_on";
		}
		else
		{
			obj._msgCount.text = string.Empty;
			obj._msgBg.spriteName = "msg_btn_gray";
			obj._msgDot.gameObject.SetActive(true);
			obj._msgIcon.spriteName = "msg_icon_off";
		}
		if (p.location.status.Equals("ring_table"))
		{
			obj._join.SetActive(true);
			var fSB = p.location.ring_table_stake.small_blind;
			var fBB = p.location.ring_table_stake.big_blind;
			// The stakes label reads $small/big, each number formatted by ConvertDisplayNumber.
			obj._joinLabel.text = "$" + PokerUtil.ConvertDisplayNumber(fSB) + "/" + PokerUtil.ConvertDisplayNumber(fBB);
		}
		else
		{
			obj._join.SetActive(false);
		}
		if (p.location.status.Equals("tournament"))
		{
			obj._tournament.SetActive(true);
			obj._tournamentLabel.text = StringDataManager.GetString("POPUP", "TOURNAMENT");
		}
		else
		{
			obj._tournament.SetActive(false);
		}
		// Bound to the friends scroll view on every fill, including recycled rows.
		obj._dragSV.scrollView = _svFriend;
		obj._dragSV.enabled = needScr;
		obj._dragSV2.enabled = needScr;
		// Below is for private scroll view
		obj._seq = i;
		obj._col = i%4;
	}

	public void SetReferralsText()
	{
		// Expects the referral policy to be present in PlayerManager's friend list. Its reward
		// amount, condition days, hand count, max count and code go into the localized templates.
		Api.ReferralPolicy data = PlayerManager.Instance._friendList.referral;
		// invite code
		_refTxt.text = StringDataManager.GetString("FRIEND", "REFERRALS_TXT").Replace("{0}", PokerUtil.ConvertDisplayNumberForComma(data.referral_reward_amount));
		_refTxtInvite.text = StringDataManager.GetString("FRIEND", "WHEN_YOU_INVITE");
		_more.text = StringDataManager.GetString("FRIEND", "MORE");
		// MORE_INFO1 takes {0} as the condition days and {1} as the hand count; MORE_INFO2 takes
		// {0} as the max referral count. The two are joined with a space.
		_moreInfoTxt.text = StringDataManager.GetString("FRIEND", "MORE_INFO1").Replace("{0}", string.Empty+data.referral_condition_days).Replace("{1}", string.Empty+data.referral_condition_hand_count) + " " + StringDataManager.GetString("FRIEND", "MORE_INFO2").Replace("{0}", string.Empty+data.max_referral_count);
		_myInvite.text = StringDataManager.GetString("FRIEND", "MY_INVITE_CODE");
		_inviteCode.text = PlayerManager.Instance._friendList.referral.referral_code;
		_copy.text = StringDataManager.GetString("FRIEND", "COPY");
		_redeem.text = StringDataManager.GetString("FRIEND", "REDEEM");
		_inviteNow.text = StringDataManager.GetString("FRIEND", "INVITE_NOW");
		// Relaid out after all texts are set, since their lengths may have changed the row sizes.
		_refMoreTable.Reposition();
	}
	
	// Button
	public void OnButton(GameObject obj)
	{
		// Dispatch is by the clicked GameObject's name; names with no branch do nothing.
		if (!ButtonManager.Instance.CanClick()) return;
		// request page
		if (obj.name.Equals("RejectAll"))
		{
			// Both bulk actions pass -1, with the bool giving reject or accept.
			SFManager.Instance.AnswerFriendReq(false, -1);
		}
		else if (obj.name.Equals("AcceptAll"))
		{
			SFManager.Instance.AnswerFriendReq(true, -1);
		}
		// referral page
		else if (obj.name.Equals("More"))
		{
			_moreInfo.SetActive(true);
		}
		else if (obj.name.Equals("CloseMore"))
		{
			_moreInfo.SetActive(false);
		}
		else if (obj.name.Equals("Copy"))
		{
			UniClipboard.SetText(PlayerManager.Instance._friendList.referral.referral_code);
			// The message stays up for 5 seconds, counted down in Update, unless MsgClose hides it
			// sooner.
			ShowMsg(StringDataManager.GetString("FRIEND", "COPY_MSG"), 5f);
		}
		else if (obj.name.Equals("Redeem"))
		{
			PopupManager.Instance.SetPopup(PopupManager.PopupType.EnterRedeem, 0);
		}
		else if (obj.name.Equals("InviteNow"))
		{
			GeneralShare shareClass = new GeneralShare();
			// {0} receives the referral code and {1} the store URL.
			string msg =  StringDataManager.GetString("FRIEND", "SHARE_TXT").Replace("{0}", PlayerManager.Instance._friendList.referral.referral_code).Replace("{1}", PokerUtil.GetStoreURL());
			shareClass.shareText("POKER Masters", msg);
		}
		else if (obj.name.Equals("MsgClose"))
		{
			HideMsg();
		}
	}

	// FriendList search
	public void OnChangeSearch()
	{
		// The built rows show, from the top, the friends whose nick holds the text (all of them when it is
		// empty); Update recycles them over that list. The grid lays them out while they are its children.
		string search = string.IsNullOrEmpty(_searchInput.value) ? string.Empty : _searchInput.value.ToLower();
		// Matching is case-insensitive because both sides are lowered. An empty search is Contains
		// of an empty string, which matches every nick; "an" matches both "Anna" and "Dan".
		_listFriends = PlayerManager.Instance._friendList.friends.FindAll(p => p.nick.ToLower().Contains(search));
		// The view jumps back to the start, since rows are refilled from match 0.
		_svFriend.SetDragAmount(0f, 0f, false);
		for (int i = 0; i < _friendList.Count; ++i)
		{
			_friendList[i].HidePhoto();
			// Row i gets match i and keeps its current drag setting. Rows past the matches keep
			// their old data and are hidden below.
			if (i < _listFriends.Count) SetItemFriend(_friendList[i], _listFriends[i], i, _friendList[i]._dragSV.enabled);
			_friendList[i].transform.parent = _gridFriend.transform;
			// Each column's ring resets to slot 0 on top and its last slot at the bottom, matching
			// the grid order the rows are refilled in.
			_topIndex[i%4] = 0;
			_bottomIndex[i%4] = _lastIndex[i%4];
		}
		if (string.IsNullOrEmpty(_searchInput.value))
		{
			for (int i = 0; i < _friendList.Count; ++i)
			{
				_friendList[i].gameObject.SetActive(true);
			}
			_gridFriend.Reposition();
			_gridFriend.enabled = false;
			_gridFriend.enabled = true;
			// With no search, every pooled row shows, and the background height follows the pool:
			// 32 rows at 4 per line give 8 cell heights.
			_scrollBG.height = (int)_gridFriend.cellHeight * Mathf.CeilToInt(_friendList.Count / (float)_gridFriend.maxPerLine);
			// The counter goes back to the full friends count.
			_countFriend.text = StringDataManager.GetString("POPUP", "TOTAL") + " " + PokerUtil.ConvertDisplayNumberForComma(PlayerManager.Instance._friendList.friends.Count);
		}
		else
		{
			// Only the first cnt rows stay active. For example, 10 matches at 4 per line make the
			// background 3 cell heights tall.
			int cnt = _listFriends.Count;
			for (int i = 0; i < _friendList.Count; ++i)
			{
				_friendList[i].gameObject.SetActive(i < cnt);
			}
			_gridFriend.Reposition();
			_gridFriend.enabled = false;
			_gridFriend.enabled = true;
			int newObjCount = Mathf.CeilToInt(cnt / (float)_gridFriend.maxPerLine);
			_scrollBG.height = (int)_gridFriend.cellHeight * newObjCount;
			_countFriend.text = StringDataManager.GetString("POPUP", "TOTAL") + " " + PokerUtil.ConvertDisplayNumberForComma(cnt);
		}
		for (int i = 0; i < _friendList.Count; ++i)
		{
			// Rows leave the grid again, so Update's own positioning is not undone by a later grid
			// layout.
			_friendList[i].transform.parent = _svFriend.transform;
		}
	}
	
	/* return */
	void Update()
	{
		// Show Msg
		if (_curTime > 0f)
		{
			// Counts down the seconds set by ShowMsg. At zero it hides the message and parks the
			// timer at 0, so this branch stops running.
			_curTime -= Time.deltaTime;
			if (_curTime <= 0f)
			{
				HideMsg();
				_curTime = 0f;
			}
		}
		
		//back key (return to lobby)
		if (PokerUtil.CheckBack() && !PopupManager.Instance.IsPopupActive())
		{
			// Skipped while a popup is open.
			OnExit();
		}
		
		// Below is for private scroll view
		if (_requestList != null)
		{
			// Each row is asked CheckScroll every frame. A row that reports an edge advances its
			// own column's ring, and the other columns are left alone.
			for (int i = 0; i < _requestList.Count; ++i)
			{
				if (_requestList[i].CheckScroll() == (int)ScrollCheck.SCROLL_DOWN)
				{
					// Down: the column's bottom row (pool index bottom*4+col) gives the next data
					// index, its _seq plus 4, which is one row further in that column. If that
					// item exists, the column's top row moves one cellHeight below the bottom row
					// at the column's fixed x and is refilled with it.
					int maxNum = 4; // maxHorNum
					int col = _requestList[i]._col;
					int bottomIndex = _bottomIndexReq[col];
					int btnObjIndex = bottomIndex*maxNum + col;
					int topIndex = _topIndexReq[col];
					int topObjIndex = topIndex*maxNum + col;
					
					// if last obj
					if (btnObjIndex < _requestList.Count)
					{
						int nextSeq = _requestList[btnObjIndex]._seq + maxNum;
						float posY;
						// if obj exist
						if (nextSeq < PlayerManager.Instance._friendList.requests.Count)
						{
							posY = _requestList[btnObjIndex].transform.localPosition.y - _gridRequest.cellHeight;
							// change pos
							if (col == 0) _requestList[topObjIndex].transform.localPosition = new Vector3(-800f, posY, 0f);
							else if (col == 1) _requestList[topObjIndex].transform.localPosition = new Vector3(-400f, posY, 0f);
							else if (col == 2) _requestList[topObjIndex].transform.localPosition = new Vector3(0f, posY, 0f);
							else _requestList[topObjIndex].transform.localPosition = new Vector3(400f, posY, 0f);
							_requestList[topObjIndex].HidePhoto();
							SetItemRequest(_requestList[topObjIndex], PlayerManager.Instance._friendList.requests[nextSeq], nextSeq, true);
							// adjust index
							_bottomIndexReq[col] = _topIndexReq[col];
							_topIndexReq[col] += 1;
							// Wraps the top slot to 0 once slot*4 passes the last pool index; with
							// 32 rows, top 8 gives 32 > 31.
							if (_topIndexReq[col]*maxNum > _requestList.Count-1)
							{
								_topIndexReq[col] = 0;
							}
						}
					}
				}
				else if (_requestList[i].CheckScroll() == (int)ScrollCheck.SCROLL_UP)
				{
					// Up mirrors down: the top row's _seq minus 4 is the item above it. If that is
					// 0 or more, the bottom row moves one cellHeight above the top row and is
					// refilled with it.
					int maxNum = 4; // maxHorNum
					int col = _requestList[i]._col;
					int bottomIndex = _bottomIndexReq[col];
					int btnObjIndex = bottomIndex*maxNum + col;
					int topIndex = _topIndexReq[col];
					int topObjIndex = topIndex*maxNum + col;
					
					// if first obj
					if (btnObjIndex < _requestList.Count)
					{
						float posY;
						int nextSeq = _requestList[topObjIndex]._seq - maxNum;
						// if obj exist
						if (nextSeq >= 0)
						{
							posY = _requestList[topObjIndex].transform.localPosition.y + _gridRequest.cellHeight;
							// change pos
							if (col == 0) _requestList[btnObjIndex].transform.localPosition = new Vector3(-800f, posY, 0f);
							else if (col == 1) _requestList[btnObjIndex].transform.localPosition = new Vector3(-400f, posY, 0f);
							else if (col == 2) _requestList[btnObjIndex].transform.localPosition = new Vector3(0f, posY, 0f);
							else _requestList[btnObjIndex].transform.localPosition = new Vector3(400f, posY, 0f);
							_requestList[btnObjIndex].HidePhoto();
							SetItemRequest(_requestList[btnObjIndex], PlayerManager.Instance._friendList.requests[nextSeq], nextSeq, true);
							// The moved row becomes the top and the bottom steps back one slot,
							// wrapping from -1 to the column's last slot.
							_topIndexReq[col] = _bottomIndexReq[col];
							_bottomIndexReq[col] -= 1;
							if (_bottomIndexReq[col] < 0)
							{
								_bottomIndexReq[col] = _lastIndexReq[col];
							}
						}
					}
				}
				else
				{
					// Rows not at an edge this frame get CheckLoadPhoto instead.
					_requestList[i].CheckLoadPhoto();
				}
			}
		}
		if (_friendList != null)
		{
			// The friend pool recycles the same way but reads _listFriends, so after a search it
			// walks only the matches.
			for (int i = 0; i < _friendList.Count; ++i)
			{
				if (_friendList[i].CheckScroll() == (int)ScrollCheck.SCROLL_DOWN)
				{
					int maxNum = 4; // maxHorNum
					int col = _friendList[i]._col;
					int bottomIndex = _bottomIndex[col];
					int btnObjIndex = bottomIndex*maxNum + col;
					int topIndex = _topIndex[col];
					int topObjIndex = topIndex*maxNum + col;
					
					// if last obj
					if (btnObjIndex < _friendList.Count)
					{
						int nextSeq = _friendList[btnObjIndex]._seq + maxNum;
						float posY;
						// if obj exist
						if (nextSeq < _listFriends.Count)
						{
							posY = _friendList[btnObjIndex].transform.localPosition.y - _gridFriend.cellHeight;
							// change pos
							if (col == 0) _friendList[topObjIndex].transform.localPosition = new Vector3(-800f, posY, 0f);
							else if (col == 1) _friendList[topObjIndex].transform.localPosition = new Vector3(-400f, posY, 0f);
							else if (col == 2) _friendList[topObjIndex].transform.localPosition = new Vector3(0f, posY, 0f);
							else _friendList[topObjIndex].transform.localPosition = new Vector3(400f, posY, 0f);
							_friendList[topObjIndex].HidePhoto();
							SetItemFriend(_friendList[topObjIndex], _listFriends[nextSeq], nextSeq, true);
							_bottomIndex[col] = _topIndex[col];
							_topIndex[col] += 1;
							if (_topIndex[col]*maxNum > _friendList.Count-1)
							{
								_topIndex[col] = 0;
							}
						}
					}
				}
				else if (_friendList[i].CheckScroll() == (int)ScrollCheck.SCROLL_UP)
				{
					int maxNum = 4; // maxHorNum
					int col = _friendList[i]._col;
					int bottomIndex = _bottomIndex[col];
					int btnObjIndex = bottomIndex*maxNum + col;
					int topIndex = _topIndex[col];
					int topObjIndex = topIndex*maxNum + col;
					
					// if first obj
					if (btnObjIndex < _friendList.Count)
					{
						float posY;
						int nextSeq = _friendList[topObjIndex]._seq - maxNum;
						// if obj exist
						if (nextSeq >= 0)
						{
							posY = _friendList[topObjIndex].transform.localPosition.y + _gridFriend.cellHeight;
							// change pos
							if (col == 0) _friendList[btnObjIndex].transform.localPosition = new Vector3(-800f, posY, 0f);
							else if (col == 1) _friendList[btnObjIndex].transform.localPosition = new Vector3(-400f, posY, 0f);
							else if (col == 2) _friendList[btnObjIndex].transform.localPosition = new Vector3(0f, posY, 0f);
							else _friendList[btnObjIndex].transform.localPosition = new Vector3(400f, posY, 0f);
							_friendList[btnObjIndex].HidePhoto();
							SetItemFriend(_friendList[btnObjIndex], _listFriends[nextSeq], nextSeq, true);
							_topIndex[col] = _bottomIndex[col];
							_bottomIndex[col] -= 1;
							if (_bottomIndex[col] < 0)
							{
								_bottomIndex[col] = _lastIndex[col];
							}
						}
					}
				}
				else
				{
					_friendList[i].CheckLoadPhoto();
				}
			}
		}
	}
	
	/// <summary>
	/// Seconds left before the copy message hides; 0 means no countdown is running.
	/// </summary>
	float _curTime = 0f;
	/// <summary>
	/// Shows the message and starts the countdown. Calling it again while the message is shown
	/// replaces the text and restarts the time.
	/// </summary>
	public void ShowMsg(string msg, float duration)
	{
		_copyMsg.SetActive(true);
		_copyMsgLabel.text = msg;
		_copyMsgTable.Reposition();
		_curTime = duration;
	}
	public void HideMsg()
	{
		// Tolerates a message object that is unassigned or already destroyed.
		if (_copyMsg != null)
			_copyMsg.SetActive(false);
	}

	/// <summary>
	/// Drops the texture references of the background and every pooled row, then releases inactive
	/// NGUI draw calls and unloads assets that nothing references any more.
	/// </summary>
	void OnDestroy()
	{
		// tex
		_BG.mainTexture = null;
		if (_requestList != null && _requestList.Count > 0)
		{
			for (int i = 0; i < _requestList.Count; ++i)
			{
				_requestList[i]._texture.mainTexture = null;
			}
		}
		if (_friendList != null && _friendList.Count > 0)
		{
			for (int i = 0; i < _friendList.Count; ++i)
			{
				_friendList[i]._texture.mainTexture = null;
			}
		}
		UIDrawCall.ReleaseInactive();
		Resources.UnloadUnusedAssets();
	}
}
