using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using Api;

/// <summary>
/// The game server connection. Each request method sends one extension request; each answer or
/// push is read into its packet class, kept in PlayerManager / GameInfoManager and handed to the
/// screen that waits for it. Events arrive on the main thread through ProcessEvents in Update.
/// </summary>
public class SFManager : MonoBehaviour
{
	private static SFManager				instance = null;

	public static string					RESULT_CODE_SUCCESS = "SUCCESS";

	public static string					BET_CHECK = "check";
	public static string					BET_BET = "bet";
	public static string					BET_RAISE = "raise";
	public static string					BET_ALL_IN = "all_in";

	private static readonly string			ZONE = "Game";
	// Ranks in a page of the league ranking (LeagueInfo, League, LeaguePopup).
	public static readonly int				LEAGUE_PAGE = 20;
	private readonly float					CONNECT_TIMEOUT = 10f;

	// Loading sets both from the version answer.
	public string							Host = "127.0.0.1";
	public int								TcpPort = 9933;

	private SmartFox						_sfs;
	private bool							_isLogin;
	private float							_curTime;
	private bool							_leaguePopup;
	private List<GameInfo>					_gameInfoQueue;
	private long							_depo_id;

	public static SFManager Instance
	{
		get
		{
			if( instance == null )
			{
				GameObject go = GameObject.Instantiate(Resources.Load(@"Prefabs/Manager/SFManager")) as GameObject;
				DontDestroyOnLoad(go);
				instance = go.GetComponent<SFManager>();
			}

			return instance;
		}
	}

	void Update()
	{
		if( _sfs != null )
		{
			_sfs.ProcessEvents();
		}

		// A connection attempt that neither succeeds nor fails in time is treated as failed.
		if( _curTime > 0 )
		{
			_curTime -= Time.deltaTime;
			if( _curTime <= 0 )
			{
				_curTime = 0;
				OnConnectFailed();
			}
		}
	}

	//-------------------------------------------------------------------------------
	// connection
	//-------------------------------------------------------------------------------
	public void Connect()
	{
		// A connection still open or on its way is dropped for the new one.
		if( _sfs != null )
		{
			_sfs.Disconnect();
		}
		_isLogin = false;

		_sfs = new SmartFox();
		_sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		_sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
		_sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
		_sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
		_sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);

		if( IsLoading() )
		{
			Loading._instance.SetState("sf_connect");
		}
		_curTime = CONNECT_TIMEOUT;
		_sfs.Connect(Host, TcpPort);
	}

	/// <summary>
	/// Connected and logged in, so requests are served.
	/// </summary>
	public bool IsConnected()
	{
		return _sfs != null && _sfs.IsConnected && _isLogin;
	}

	public void ResetConnectTimer()
	{
		_curTime = 0;
	}

	void OnConnection(BaseEvent evt)
	{
		_curTime = 0;
		if( (bool)evt.Params["success"] )
		{
			ISFSObject param = new SFSObject();
			param.PutUtfString("access_key", DBManager.Instance.GetAccessKey());
			_sfs.Send(new LoginRequest("", "", ZONE, param));

			if( IsLoading() )
			{
				Loading._instance.SetState("sf_login");
			}
		}
		else
		{
			OnConnectFailed();
		}
	}

	void OnConnectFailed()
	{
		if( IsLoading() )
		{
			Loading._instance.SetState("sf_error");
		}
		ShowConnectionLost();
	}

	void OnConnectionLost(BaseEvent evt)
	{
		_isLogin = false;
		// A Disconnect of our own is not a lost connection.
		if( "manual".Equals(evt.Params["reason"]) )
		{
			return;
		}
		ShowConnectionLost();
	}

	void ShowConnectionLost()
	{
		if( PopupManager.Instance.CanShowConnectionLost() )
		{
			PopupManager.Instance.SetPopup(PopupManager.PopupType.ConnectionLost);
		}
	}

	/// <summary>
	/// The first login goes on to the lobby through Welcome. A login again after a lost connection
	/// leaves the rest to ConnectionLost, which leaves the room.
	/// </summary>
	void OnLogin(BaseEvent evt)
	{
		_isLogin = true;
		ISFSObject data = (ISFSObject)evt.Params["data"];
		if( data.GetSFSObject("player") != null )
		{
			PlayerManager.Instance._player = new Api.Player(data.GetSFSObject("player"));
		}

		if( IsLoading() )
		{
			// The notices the server pushes from now on need their layout first.
			NoticeManager.Instance.Init();
			Welcome();
		}
	}

	void OnLoginError(BaseEvent evt)
	{
		_isLogin = false;
		if( IsLoading() )
		{
			Loading._instance.SetState("sf_error", (string)evt.Params["errorMessage"]);
		}
		PopupManager.Instance.SetPopup(PopupManager.PopupType.LoginError);
	}

	bool IsLoading()
	{
		return PokerUtil.GetCurrentScene().Equals("Loading") && Loading._instance != null;
	}

	void Send(string cmd, ISFSObject param)
	{
		if( _sfs == null )
		{
			return;
		}
		_sfs.Send(new ExtensionRequest(cmd, param));
	}

	//-------------------------------------------------------------------------------
	// requests
	//-------------------------------------------------------------------------------
	public void Welcome()
	{
		Send("Welcome", new SFSObject());
	}

	public void FindRoomReq(string game_type, string stakes, string speed, string players)
	{
		FindRoomRequest req = new FindRoomRequest();
		req.game_type = game_type;
		req.stake_id = stakes;
		req.speed = speed;
		req.seat_max = players;
		Send(FindRoomRequest.getCmd(), req.toSFS());
	}

	/// <summary>
	/// auto_max_buyin: the player's chips cover the table's maximum buy-in.
	/// </summary>
	public void JoinFoundRoom(int room_id, bool auto_max_buyin)
	{
		JoinFoundRoomRequest req = new JoinFoundRoomRequest();
		req.room_id = room_id;
		req.auto_max_buyin = auto_max_buyin;
		Send(JoinFoundRoomRequest.getCmd(), req.toSFS());
	}

	public void JoinFriendRoom(int user_id)
	{
		JoinFriendRoomRequest req = new JoinFriendRoomRequest();
		req.friend_user_id = user_id;
		Send(JoinFriendRoomRequest.getCmd(), req.toSFS());
	}

	public void SitDown(int seat_idx, long buyin, int seat_count)
	{
		ISFSObject param = new SFSObject();
		param.PutInt("seat_id", seat_idx);
		param.PutLong("buyin", buyin);
		param.PutInt("seat_count", seat_count);
		Send("SitDown", param);
	}

	public void SitUp()
	{
		Send("SitUp", new SFSObject());
	}

	public void LeaveRoom()
	{
		Send("LeaveRoom", new SFSObject());
	}

	public void BettingAction(string type, long amount)
	{
		ISFSObject param = new SFSObject();
		param.PutUtfString("bet_type", type);
		param.PutLong("bet_amount", amount);
		Send("BettingAction", param);
	}

	public void ShopList()
	{
		ShopListRequest req = new ShopListRequest();
		Send(ShopListRequest.getCmd(), req.toSFS());
	}

	public void Payload(string product_id)
	{
		GooglePurchasePayloadRequest req = new GooglePurchasePayloadRequest();
		req.productId = product_id;
		Send(GooglePurchasePayloadRequest.getCmd(), req.toSFS());
	}

	public void DeliverGooglePurchase(string product_id, string order_id, string purchase_token, string payload)
	{
		DeliverGooglePurchaseRequest req = new DeliverGooglePurchaseRequest();
		req.product_id = product_id;
		req.order_id = order_id;
		req.purchase_token = purchase_token;
		req.payload = payload;
		Send(DeliverGooglePurchaseRequest.getCmd(), req.toSFS());
	}

	public void SpinInfo()
	{
		SpinInfoRequest req = new SpinInfoRequest();
		Send(SpinInfoRequest.getCmd(), req.toSFS());
	}

	/// <summary>
	/// The last result is cleared first, so SpinScene can tell a spin that got no answer.
	/// </summary>
	public void PlaySpin(int boost_id)
	{
		PlayerManager.Instance._playSpinInfo = null;
		PlaySpinRequest req = new PlaySpinRequest();
		req.boost_id = boost_id;
		Send(PlaySpinRequest.getCmd(), req.toSFS());
	}

	/// <summary>
	/// The first page of the league ranks; isPopup opens them in LeaguePopup, otherwise in scene
	/// "League".
	/// </summary>
	public void LeagueInfo(bool isPopup)
	{
		_leaguePopup = isPopup;
		LeagueRank(1, LEAGUE_PAGE);
	}

	public void LeagueRank(int start_rank, int end_rank)
	{
		LeagueRankRequest req = new LeagueRankRequest();
		req.start_rank = start_rank;
		req.end_rank = end_rank;
		Send(LeagueRankRequest.getCmd(), req.toSFS());
	}

	public void ProfileReq(int user_id)
	{
		ISFSObject param = new SFSObject();
		param.PutInt("user_id", user_id);
		Send("Profile", param);
	}

	public void FriendList()
	{
		Send(FriendListResponse.getCmd(), new SFSObject());
	}

	public void FriendMsgList(int user_id, int last_msg_idx, int msg_count)
	{
		FriendMsgListRequest req = new FriendMsgListRequest();
		req.friend_user_id = user_id;
		req.last_msg_idx = last_msg_idx;
		req.msg_count = msg_count;
		Send(FriendMsgListRequest.getCmd(), req.toSFS());
	}

	/// <summary>
	/// user_id -1 answers every request at once.
	/// </summary>
	public void AnswerFriendReq(bool accept, int user_id)
	{
		ISFSObject param = new SFSObject();
		param.PutBool("accept", accept);
		param.PutInt("requester_id", user_id);
		Send("AnswerFriendReq", param);
	}

	public void AcceptAndSendGift(long depo_id)
	{
		// The answer does not name the gift, so Gift is told which one it was.
		_depo_id = depo_id;
		AcceptAndSendGiftRequest req = new AcceptAndSendGiftRequest();
		req.depo_id = depo_id;
		Send(AcceptAndSendGiftRequest.getCmd(), req.toSFS());
	}

	public void InviteFriend(int user_id)
	{
		InviteFriendGameRequest req = new InviteFriendGameRequest();
		req.friend_user_id = user_id;
		Send(InviteFriendGameRequest.getCmd(), req.toSFS());
	}

	public void SendFriendMsg(int user_id, string msg)
	{
		SendFriendMsgRequest req = new SendFriendMsgRequest();
		req.to_user_id = user_id;
		req.msg = msg;
		Send(SendFriendMsgRequest.getCmd(), req.toSFS());
	}

	public void SendGift(int[] user_ids)
	{
		SendGiftRequest req = new SendGiftRequest();
		req.friend_user_ids = user_ids;
		Send(SendGiftRequest.getCmd(), req.toSFS());
	}

	public void DepoBoxList()
	{
		DepoBoxListRequest req = new DepoBoxListRequest();
		Send(DepoBoxListRequest.getCmd(), req.toSFS());
	}

	public void QuestList()
	{
		QuestListRequest req = new QuestListRequest();
		Send(QuestListRequest.getCmd(), req.toSFS());
	}

	public void RewardQuest(string quest_id)
	{
		RewardQuestRequest req = new RewardQuestRequest();
		req.quest_id = quest_id;
		Send(RewardQuestRequest.getCmd(), req.toSFS());
	}

	public void ResetQuest(string quest_id)
	{
		ResetQuestRequest req = new ResetQuestRequest();
		req.quest_id = quest_id;
		Send(ResetQuestRequest.getCmd(), req.toSFS());
	}

	public void ChangeNick(string nick)
	{
		ChangeNickRequest req = new ChangeNickRequest();
		req.new_nick = nick;
		Send(ChangeNickRequest.getCmd(), req.toSFS());
	}

	public void SetLang(string lang)
	{
		SetLangRequest req = new SetLangRequest();
		req.lang = lang;
		Send(SetLangRequest.getCmd(), req.toSFS());
	}

	public void InGameChat(string msg)
	{
		InGameChatRequest req = new InGameChatRequest();
		req.msg = msg;
		Send(InGameChatRequest.getCmd(), req.toSFS());
	}

	public void RegisterReferral(string code)
	{
		RegisterReferralRequest req = new RegisterReferralRequest();
		req.referral_code = code;
		Send(RegisterReferralRequest.getCmd(), req.toSFS());
	}

	//-------------------------------------------------------------------------------
	// answers and pushes
	//-------------------------------------------------------------------------------
	void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params["cmd"];
		ISFSObject p = (ISFSObject)evt.Params["params"];
		string scene = PokerUtil.GetCurrentScene();
		// Notices go to the lobby's place unless the table is showing.
		int place = scene.Equals("Game") ? 1 : 0;

		if( cmd.Equals("Welcome") )
		{
			SetLobbyData(p);
			if( IsLoading() )
			{
				Loading._instance.SetState("success");
			}
			else
			{
				SceneManager.LoadScene("Lobby");
			}
		}
		else if( cmd.Equals(FindRoomResponse.getCmd()) )
		{
			FindRoomResponse res = new FindRoomResponse(p);
			PlayerManager.Instance._rooms = res.rooms;
			if( scene.Equals("FindRoom") )
			{
				FindRoom._instance.SetData();
			}
			else if( scene.Equals("Lobby") && Lobby._instance != null )
			{
				// A table search the lobby started (a news page's command) joins a room itself.
				Lobby._instance.SetResponse(res);
			}
			else
			{
				SceneManager.LoadScene("FindRoom");
			}
		}
		else if( cmd.Equals(RoomUpdateResponse.getCmd()) )
		{
			// Kept while a room list is held (from the lobby or a search answer until FindRoom closes);
			// FindRoom applies the queued updates itself, one per frame.
			if( PlayerManager.Instance._rooms != null )
			{
				RoomUpdateResponse res = new RoomUpdateResponse(p);
				if( PlayerManager.Instance._roomsUpdate == null )
				{
					PlayerManager.Instance._roomsUpdate = new List<SimpleRoom>();
				}
				PlayerManager.Instance._roomsUpdate.Add(res.room);
			}
		}
		else if( cmd.Equals(GameInfo.getCmd()) )
		{
			GameInfo info = new GameInfo(p);
			if( _gameInfoQueue != null )
			{
				// The table is loading: it gets these once it is up.
				_gameInfoQueue.Add(info);
			}
			else if( scene.Equals("Game") && Game._instance != null )
			{
				GameInfoManager._gameInfo = info;
				Game._instance.SetResponse(info);
			}
			else
			{
				// Game's Start would read the first one; it gets them all, in order, once it is up.
				GameInfoManager._gameInfo = info;
				_gameInfoQueue = new List<GameInfo>();
				_gameInfoQueue.Add(info);
				SceneManager.LoadScene("Game");
				StartCoroutine(StartGame());
			}
		}
		else if( cmd.Equals(InGameChatResponse.getCmd()) )
		{
			if( scene.Equals("Game") && Game._instance != null )
			{
				Game._instance.SetResponse(new InGameChatResponse(p));
			}
		}
		else if( cmd.Equals(LeaveRoomResponse.getCmd()) )
		{
			GameInfoManager._gameInfo = null;
			Welcome();
		}
		else if( cmd.Equals(SpinInfoResponse.getCmd()) )
		{
			SpinInfoResponse res = new SpinInfoResponse(p);
			PlayerManager.Instance._spinInfo = res;
			SetPlayer(res.player);
			SceneManager.LoadScene("SpinScene");
		}
		else if( cmd.Equals(PlaySpinResponse.getCmd()) )
		{
			// SpinScene reads it when the waiting spin ends.
			PlaySpinResponse res = new PlaySpinResponse(p);
			SetPlayer(res.player);
			PlayerManager.Instance._playSpinInfo = res;
		}
		else if( cmd.Equals(FriendListResponse.getCmd()) || cmd.Equals("AnswerFriendReq") )
		{
			PlayerManager.Instance._friendList = new FriendListResponse(p);
			if( scene.Equals("Friend") )
			{
				Friend._instance.SetData();
			}
			else if( cmd.Equals(FriendListResponse.getCmd()) )
			{
				SceneManager.LoadScene("Friend");
			}
		}
		else if( cmd.Equals(RegisterReferralResponse.getCmd()) )
		{
			RegisterReferralResponse res = new RegisterReferralResponse(p);
			SetPlayer(res.player);
			EnterRedeem.Instance.SetResponse(res);
		}
		else if( cmd.Equals(LeagueRankResponse.getCmd()) )
		{
			LeagueRankResponse res = new LeagueRankResponse(p);
			if( scene.Equals("League") )
			{
				League._instance.SetResponse(res);
			}
			else if( _leaguePopup || (LeaguePopup.instance != null && LeaguePopup.instance.gameObject.activeInHierarchy) )
			{
				LeaguePopup.Instance.SetResponse(res);
			}
			else
			{
				SceneManager.LoadScene("League");
				StartCoroutine(StartLeague(res));
			}
			_leaguePopup = false;
		}
		else if( cmd.Equals(GooglePurchasePayloadResponse.getCmd()) )
		{
			GooglePurchasePayloadResponse res = new GooglePurchasePayloadResponse(p);
			IAPManager.Instance.Purchase(res.productId, res.payload);
		}
		else if( cmd.Equals(DeliverGooglePurchaseResponse.getCmd()) )
		{
			DeliverGooglePurchaseResponse res = new DeliverGooglePurchaseResponse(p);
			SetPlayer(res.player);
			IAPManager.Instance.OnDelivered(res.result != null && res.result.result_code.Equals(RESULT_CODE_SUCCESS));
		}
		else if( cmd.Equals(SendFriendMsgResponse.getCmd()) )
		{
			// The open thread takes it; otherwise a friend's message shows as a bubble.
			SendFriendMsgResponse res = new SendFriendMsgResponse(p);
			if( MsgChat.instance != null && MsgChat.instance.gameObject.activeInHierarchy )
			{
				MsgChat.Instance.SetResponse(res);
			}
			else
			{
				NoticeManager.Instance.ShowBubbleChat(res.friend_user_id, res.sender_nick, res.friend_msg.msg);
			}
		}
		else if( cmd.Equals(FriendMsgListResponse.getCmd()) )
		{
			MsgChat.Instance.SetResponse(new FriendMsgListResponse(p));
		}
		else if( cmd.Equals("Profile") )
		{
			Profile.Instance.SetResponse(new Api.Profile(p));
		}
		else if( cmd.Equals(DepoBoxListResponse.getCmd()) )
		{
			Gift.Instance.SetResponse(new DepoBoxListResponse(p));
		}
		else if( cmd.Equals(AcceptAndSendGiftResponse.getCmd()) )
		{
			AcceptAndSendGiftResponse res = new AcceptAndSendGiftResponse(p);
			SetPlayer(res.player);
			Gift.Instance.SetResponse(res, _depo_id);
		}
		else if( cmd.Equals(QuestListResponse.getCmd()) )
		{
			Challenge.Instance.SetResponse(new QuestListResponse(p));
		}
		else if( cmd.Equals(RewardQuestResponse.getCmd()) )
		{
			RewardQuestResponse res = new RewardQuestResponse(p);
			SetPlayer(res.player);
			Challenge.Instance.SetResponse(res);
		}
		else if( cmd.Equals(ResetQuestResponse.getCmd()) )
		{
			Challenge.Instance.SetResponse(new ResetQuestResponse(p));
		}
		else if( cmd.Equals(ChangeNickResponse.getCmd()) )
		{
			ChangeNickResponse res = new ChangeNickResponse(p);
			SetPlayer(res.player);
			global::ChangeNick.Instance.SetResponse(res);
		}
		else if( cmd.Equals(ShopListRequest.getCmd()) )
		{
			global::Store.Instance.SetResponse(p.GetSFSArray("products"));
			PopupManager.Instance.SetPopup(PopupManager.PopupType.Store);
		}
		else if( cmd.Equals(LeagueUpdateResponse.getCmd()) )
		{
			// LeagueResult shows it when it opens.
			LeagueUpdateResponse res = new LeagueUpdateResponse(p);
			SetPlayer(res.player);
			LeagueResult.Instance.SetResponse(res);
			PopupManager.Instance.SetPopup(PopupManager.PopupType.LeagueResult);
		}
		else if( cmd.Equals(NoticeQuestCompleteResponse.getCmd()) )
		{
			NoticeManager.Instance.ShowChallengeNoti(new NoticeQuestCompleteResponse(p).quest, place);
		}
		else if( cmd.Equals(NoticeRankChangeResponse.getCmd()) )
		{
			NoticeManager.Instance.ShowRankup(new NoticeRankChangeResponse(p), place);
		}
		else if( cmd.Equals(InviteFriendGameResponse.getCmd()) )
		{
			NoticeManager.Instance.ShowInvite(new InviteFriendGameResponse(p));
		}
		else if( cmd.Equals(RcvFriendReqResponse.getCmd()) )
		{
			NoticeManager.Instance.ShowInviteFriend(new RcvFriendReqResponse(p));
		}
		else if( cmd.Equals(LiveAnnounceResponse.getCmd()) )
		{
			NoticeManager.Instance.ShowLive(new LiveAnnounceResponse(p));
		}
		else if( cmd.Equals(GainEventCoinResponse.getCmd()) )
		{
			// Kept while its notice shows; NoticeManager clears it when the notice hides.
			GainEventCoinResponse res = new GainEventCoinResponse(p);
			PlayerManager.Instance._eventNoticeInfo = res;
			NoticeManager.Instance.ShowEvent(res);
		}
	}

	/// <summary>
	/// The scene loads at the start of the next frame; the game infos that came until then are
	/// handed over in order.
	/// </summary>
	System.Collections.IEnumerator StartGame()
	{
		yield return null;
		List<GameInfo> list = _gameInfoQueue;
		_gameInfoQueue = null;
		for( int i = 0; i < list.Count; i++ )
		{
			GameInfoManager._gameInfo = list[i];
			Game._instance.SetResponse(list[i]);
		}
	}

	/// <summary>
	/// The scene loads at the start of the next frame; its ranks are handed over once it has.
	/// </summary>
	System.Collections.IEnumerator StartLeague(LeagueRankResponse res)
	{
		yield return null;
		League._instance.SetResponse(res);
	}

	/// <summary>
	/// The lobby data of the Welcome answer: the player and the table types.
	/// </summary>
	void SetLobbyData(ISFSObject p)
	{
		SetPlayer(p.GetSFSObject("player") != null ? new Api.Player(p.GetSFSObject("player")) : null);
		if( p.GetSFSObject("ring_table_type") != null )
		{
			PlayerManager.Instance._ringTableType = new RingTableType(p.GetSFSObject("ring_table_type"));
		}
		if( p.GetSFSObject("sit_n_go_type") != null )
		{
			PlayerManager.Instance._sitNGoType = new SitNGoType(p.GetSFSObject("sit_n_go_type"));
		}
		if( p.GetSFSObject("event_table_type") != null )
		{
			PlayerManager.Instance._eventTableType = new EventTableType(p.GetSFSObject("event_table_type"));
		}
	}

	/// <summary>
	/// Answers that carry the player replace the stored one; answers without it keep it.
	/// </summary>
	void SetPlayer(Api.Player player)
	{
		if( player != null )
		{
			PlayerManager.Instance._player = player;
		}
	}
}
