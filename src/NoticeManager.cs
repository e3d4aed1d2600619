/*
 * Shows the game's transient notices: chat bubbles, challenge-complete and rank-up popups, game
 * and friend invites with a countdown, a scrolling live announcement, and an event coin popup. One
 * instance lives on a prefab that is loaded lazily and kept across scenes. Init must run first,
 * since it sets each tween's start and end from marker objects. Most notices are driven by tweens:
 * a Show method plays a tween forward and sets its onFinished to a callback. That callback hides
 * the panel, replays the tween or runs the chosen action, so the hide logic runs only after the
 * animation has ended. Update counts down the two invite timers and closes an invite when its time
 * runs out.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class NoticeManager : MonoBehaviour {

    /// <summary>
    /// Backing field for Instance. It stays null until the first Instance read creates the manager.
    /// </summary>
    public static NoticeManager instance = null;

    public GameObject _bubbleRoot;
    public GameObject _startPos;
    public GameObject _showPos;
    public UITable _table;
    public TweenPosition _bubbleTP;

    public GameObject _lobbyBottomShow;
    public GameObject _gameBottomShow;
    public GameObject _lobbyBottom;
    public GameObject _gameBottom;

    public GameObject _notiLobby;
    public GameObject _notiGame;
    public GameObject _tailLobby;
    public GameObject _tailGame;
    public GameObject _rankupLobby;
    public GameObject _rankupGame;
    public GameObject _tailLobbyRankup;
    public GameObject _tailGameRankup;

    public GameObject _gameInvite;
    public GameObject _gameInviteStart;
    public GameObject _gameInviteShow;
    public UISprite _gameInviteBGStart;
    public UISprite _gameInviteBG;
    public UISprite _gameInviteBGShdow;
    public GameObject _gameInviteCloseStart;
    public GameObject _gameInviteClose;
    public TweenPosition _gameInviteTP;
    public UITexture _texture;
    public UILabel _invitation;
    public UILabel _room;
    public UILabel _btnReject;
    public UILabel _btnAccept;
    /// <summary>
    /// Inviter's user id from the last shown game invite. OnHideFinish uses it to join that
    /// player's room when the player accepted.
    /// </summary>
    public int _invite_user_id;
    /// <summary>
    /// Seconds left on the game invite countdown. Update only ticks while this is above zero, and
    /// setting it to 0 stops the countdown without waiting for it to expire.
    /// </summary>
    public float _curTime;
    /// <summary>
    /// Either "Accept" or empty. OnHideFinish reads it once the hide tween ends, so any value other
    /// than "Accept" just closes the invite.
    /// </summary>
    public string _afterAction;
    public bool _isGameInviteShowing;

    public GameObject _friendInvite;
    public GameObject _friendInviteStart;
    public GameObject _friendInviteShow;
    public TweenPosition _friendInviteTP;
    public UITexture _textureFriend;
    public UILabel _invitationFriend;
    public UILabel _btnRejectFriend;
    public UILabel _btnAcceptFriend;
    /// <summary>
    /// Id of the player who sent the friend request. OnHideFinishFriend sends it back with the
    /// accept or reject answer.
    /// </summary>
    public int _requester_id;
    public float _curTimeFriend;
    /// <summary>
    /// "Accept", "Reject" or empty. When it is empty, OnHideFinishFriend sends no answer at all,
    /// which is what happens when the timer runs out or the close button is used.
    /// </summary>
    public string _afterActionFriend;
    public bool _isFriendInviteShowing;

    public GameObject _fullScreen;
    public int _screenWidth;
    public int _screenHeight;

    public GameObject _liveNoticeShow;
    public GameObject _liveNotice;
    public TweenAlpha _liveNoticeTA;
    public UILabel _liveLabel;
    public TweenPosition _liveLabelTP;
    /// <summary>
    /// Replays of the live label scroll still left after the current pass. ShowLive sets it to 1,
    /// so the message scrolls across twice.
    /// </summary>
    public int _liveCnt;

    public GameObject _eventNotice;
    public GameObject _eventStart;
    public GameObject _eventShow;
    public GameObject _eventEnd;
    public TweenPosition _eventTP;
    /// <summary>
    /// Marker positions cached in Init. They are reused as tween endpoints for each event popup.
    /// </summary>
    public Vector3 _vecEventStart;
    public Vector3 _vecEventShow;
    public Vector3 _vecEventEnd;
    public UITexture _eventTextureBG;
    public UILabel _eventTitle;
    public UITable _eventTable;
    public UILabel _eventTotal;
    public UILabel _eventCount;
    public UITexture _eventTextureAsset;
    public UITexture _eventTextureIcon;
    public UILabel _eventAmount;
    public GameObject _eventAmountBG;

    public static NoticeManager Instance {
        // The first read loads the NoticeManager prefab from Resources, sets its scale and marks
        // it DontDestroyOnLoad. Later reads return the same component, so the manager survives
        // scene loads.
        get {
            if (instance == null)
            {
                GameObject managerObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Manager/NoticeManager"));
                managerObj.transform.localScale = new Vector3(0.001851852f, 0.001851852f, 0.001851852f);
                DontDestroyOnLoad(managerObj);
                instance = managerObj.GetComponent<NoticeManager>();
            }

            return NoticeManager.instance;
        }
    }

    /// <summary>
    /// Must be called before any Show method. Until StartInit finishes, the tweens still have
    /// whatever endpoints the prefab was saved with.
    /// </summary>
    public void Init() {
        StartCoroutine(StartInit());
    }

    private IEnumerator StartInit() {
        // Marker positions and widget sizes are read only after four frame ends. The values copied
        // below are therefore those left after layout changes in those frames.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // from and to are the same point, so this tween only puts the bubble root at the show
        // position and does not move it.
        this._bubbleTP.from = this._showPos.transform.localPosition;
        this._bubbleTP.to = this._showPos.transform.localPosition;
        this._bubbleTP.ResetToBeginning();

        // The lobby bottom bar takes both the position and the width of its marker. The game
        // bottom bar takes only the position.
        this._lobbyBottom.transform.localPosition = this._lobbyBottomShow.transform.localPosition;
        this._lobbyBottom.GetComponent<UIWidget>().width = this._lobbyBottomShow.GetComponent<UIWidget>().width;

        this._gameBottom.transform.localPosition = this._gameBottomShow.transform.localPosition;

        this._friendInviteTP.from = this._friendInviteStart.transform.localPosition;
        this._friendInviteTP.to = this._friendInviteShow.transform.localPosition;
        this._friendInviteTP.ResetToBeginning();

        // Game invite slides from its start marker to its show marker. HideInvite plays this same
        // tween in reverse.
        this._gameInviteTP.from = this._gameInviteStart.transform.localPosition;
        this._gameInviteTP.to = this._gameInviteShow.transform.localPosition;
        this._gameInviteTP.ResetToBeginning();

        this._gameInviteBG.width = this._gameInviteBGStart.width;
        this._gameInviteBGShdow.width = this._gameInviteBGStart.width;
        this._gameInviteClose.transform.localPosition = this._gameInviteCloseStart.transform.localPosition;

        // Screen size is read from a full-screen widget after layout, not from Screen, so it is in
        // the UI's units.
        this._screenWidth = this._fullScreen.GetComponent<UIWidget>().width;
        this._screenHeight = this._fullScreen.GetComponent<UIWidget>().height;

        // A fixed point, like the bubble tween: the live notice stays at its show marker.
        this._liveNotice.GetComponent<TweenPosition>().from = this._liveNoticeShow.transform.localPosition;
        this._liveNotice.GetComponent<TweenPosition>().to = this._liveNoticeShow.transform.localPosition;
        this._liveNotice.GetComponent<TweenPosition>().ResetToBeginning();

        this._vecEventStart = this._eventStart.transform.localPosition;
        this._vecEventShow = this._eventShow.transform.localPosition;
        this._vecEventEnd = this._eventEnd.transform.localPosition;

        // The event popup enters over 0.5 s. StartHideEvent later reuses this same tween, with new
        // endpoints, for the exit.
        this._eventTP.duration = 0.5f;
        this._eventTP.from = this._vecEventStart;
        this._eventTP.to = this._vecEventShow;
        this._eventTP.ResetToBeginning();
    }

    /// <summary>
    /// Adds a new bubble under the bubble root, sliding in from x = -1000 to its place. Its
    /// _curTime is set to 30, and _isLast is set to true.
    /// </summary>
    public void ShowBubbleChat(int user_id, string nick, string msg) {
        SoundManager.Instance.PlaySound(SoundManager.Snd.POP, 0.001f);
        
        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Friend/BubbleChat"));

        obj.transform.parent = this._bubbleRoot.transform;
        obj.transform.localScale = new Vector3(1, 1, 1);

        BubbleChat chat = obj.GetComponent<BubbleChat>();
        chat._user_id = user_id;
        chat._nick.text = nick;
        chat._msg.text = msg;
        chat._curTime = 30;
        chat._isLast = true;

        chat._tp.from = new Vector3(-1000, 0, 0);
        chat._tp.to = Vector3.zero;
        chat._tp.ResetToBeginning();
        chat._tp.PlayForward();

        // The table is laid out only after the bubble has placed itself, so the rows account for
        // the new bubble.
        StartCoroutine(StartReposition(chat));
    }

    private IEnumerator StartReposition(BubbleChat chat) {
        yield return StartCoroutine(chat.StartSetPosition());
        // Extra 0.2 s pause between the bubble's own placement and the table reposition.
        yield return new WaitForSeconds(0.2f);
        this._table.Reposition();
    }

    /// <summary>
    /// Destroys every bubble under the bubble root, active or not.
    /// </summary>
    public void ClearAll() {
        Transform[] list = this._bubbleRoot.GetComponentsInChildren<Transform>(true);
        if (list!=null) {
            // Starts at 1 because GetComponentsInChildren lists the root's own Transform first.
            // Any object named "BubbleRoot" is kept as well.
            for (int i=1;i<list.Length;i++) {
                if (list[i] != transform && !list[i].gameObject.name.Equals("BubbleRoot")) {
                    Destroy(list[i].gameObject);    
                }
            }    
        }
    }

    /// <summary>
    /// place 0 puts the popup under the lobby parent and uses the lobby tail. Any other value uses
    /// the game parent and the game tail.
    /// </summary>
    public void ShowChallengeNoti(Api.Quest quest, int place) {
        SoundManager.Instance.PlaySound(SoundManager.Snd.POP, 0.001f);

        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Challenge/CompleteObj"));

        if (place ==  0) {
            obj.transform.parent = this._notiLobby.transform;
        } else {
            obj.transform.parent = this._notiGame.transform;
        }
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(1, 1, 1);

        CompleteObj comp = obj.GetComponent<CompleteObj>();
        comp._curTime = 5;
        comp._content.text = StringDataManager.GetString("CHALLENGE", "YOU_VE_COMPLETED");
        comp._sub_content.text = quest.title;
        // Only the exact reward_type "chip" shows the coin icon, with a "$" prefix and the short
        // number format. Any other type shows the diamond with comma grouping.
        if (quest.reward_type.Equals("chip")) {
            comp._coin.gameObject.SetActive(true);
            comp._diamond.gameObject.SetActive(false);
            comp._amount.text = "$"+PokerUtil.ConvertDisplayNumber(quest.reward_amount);
        } else {
            comp._coin.gameObject.SetActive(false);
            comp._diamond.gameObject.SetActive(true);
            comp._amount.text = PokerUtil.ConvertDisplayNumberForComma(quest.reward_amount);
        }

        // Both tweens are rewound before playing, so a reused prefab always animates from its
        // first frame.
        comp._tp.ResetToBeginning();
        comp._th.ResetToBeginning();
        comp._tp.PlayForward();
        comp._th.PlayForward();

        if (place ==  0) {
            comp._tail = this._tailLobby;
        } else {
            comp._tail = this._tailGame;
        }

        if (comp != null) {
            StartCoroutine(comp.StartShowObject());
        }
    }

    /// <summary>
    /// Hides both challenge tails. A reference that is null is skipped.
    /// </summary>
    public void HideTail() {
        if (this._tailLobby != null) {
            this._tailLobby.SetActive(false);
        }
        if (this._tailGame != null) {
            this._tailGame.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a rank-up popup only when the new rank number is lower than the previous one.
    /// </summary>
    public void ShowRankup(Api.NoticeRankChangeResponse res, int place) {

        // A previous rank of 0 is replaced with a random higher number, so the popup has something
        // to count from. Random.Range with ints excludes the upper bound: for new_rank 50,
        // prev_rank ends up between 350 and 1049.
        if (res.prev_rank == 0) {
            res.prev_rank = res.new_rank + UnityEngine.Random.Range(300, 1000);
        }

        // An equal or higher rank number means no rise, so nothing plays and no sound is made.
        if (res.new_rank >= res.prev_rank) {
            return;
        }

        SoundManager.Instance.PlaySound(SoundManager.Snd.POP, 0.001f);

        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/League/RankupObj"));
        
        if (place ==  0) {
            obj.transform.parent = this._rankupLobby.transform;
        } else {
            obj.transform.parent = this._rankupGame.transform;
        }
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = new Vector3(1, 1, 1);

        RankupObj rank = obj.GetComponent<RankupObj>();
        rank._curTime = 5;
        rank._content.text = StringDataManager.GetString("COMMON", "RANK_UP");
        // The ring sprite comes from the player's current league, not from the response.
        rank._ring.spriteName = PokerUtil.GetRingName(PlayerManager.Instance._player.league);
        rank._tp.ResetToBeginning();
        rank._th.ResetToBeginning();
        rank._tp.PlayForward();
        rank._th.PlayForward();

        if (place ==  0) {
            rank._tail = this._tailLobbyRankup;
        } else {
            rank._tail = this._tailGameRankup;
        }
        // Both ranks are handed to the popup before ShowObject, which is what displays the change.
        rank._prev_rank = res.prev_rank;
        rank._new_rank = res.new_rank;

        if (rank != null) {
            rank.ShowObject();
        }
    }

    private void Update() {
        // Ticks the game invite countdown. When it reaches zero it hides the invite with
        // _afterAction unchanged. After ShowInvite that value is empty, so a timed-out invite is
        // simply closed.
        if (this._curTime > 0) {
            this._curTime -= Time.deltaTime;

            if (this._curTime <= 0) {
                HideInvite();
                // Clamped so the label below reads "(0)" rather than a negative number, and so
                // Update stops ticking on the next frame.
                this._curTime = 0;
            }
            // The cast truncates. Starting from 7, the first frame shows "(6)" once a little time
            // has passed.
            this._btnAccept.text = StringDataManager.GetString("POPUP", "ACCEPT")+" ("+((int)this._curTime)+")";
        }

        // Same countdown for the friend request. When it expires with no choice, no answer is
        // sent.
        if (this._curTimeFriend > 0) {
            this._curTimeFriend -= Time.deltaTime;

            if (this._curTimeFriend <= 0) {
                HideInviteFriend();
                this._curTimeFriend = 0;
            }
            this._btnAcceptFriend.text = StringDataManager.GetString("POPUP", "ACCEPT")+" ("+((int)this._curTimeFriend)+")";
        }
    }

    // Invite
    public void ShowInvite(Api.InviteFriendGameResponse res) {
        // A second invite that arrives while one is on screen is dropped, not queued. The flag is
        // cleared only in OnHideFinish.
        if (this._isGameInviteShowing) {
            return;
        }
        this._isGameInviteShowing = true;
        SoundManager.Instance.PlaySound(SoundManager.Snd.POP, 0.001f);
         
        this._gameInvite.SetActive(true);
        this._afterAction = string.Empty;

        // The slide-in is delayed one frame end so that it plays after the panel has been
        // activated.
        StartCoroutine(StartInvite());

        // With a null response the panel still opens and the timer runs, but the labels, photo and
        // inviter id keep their previous values.
        if (res != null) {
            ShowPhoto(res.inviter.photo_url, res.inviter.default_img);
            this._invitation.text = StringDataManager.GetString("FRIEND", "SENT_INVITATION").Replace("{0}", res.inviter.nick);
            // The room line joins the table label with the stake's blinds, for example "$" small
            // blind " / $" big blind, each in the short number format.
            this._room.text = StringDataManager.GetString("FRIEND", "RING_TABLE")+"$"+PokerUtil.ConvertDisplayNumber(res.stake.small_blind)+" / $"+PokerUtil.ConvertDisplayNumber(res.stake.big_blind);
            _invite_user_id = res.inviter.user_id;
        }
        this._curTime = 7;
        this._btnReject.text = StringDataManager.GetString("POPUP", "REJECT");
        this._btnAccept.text = StringDataManager.GetString("POPUP", "ACCEPT")+" ("+((int)this._curTime)+")";
    }

    private IEnumerator StartInvite() {
        yield return new WaitForEndOfFrame();
        this._gameInviteTP.PlayForward();
    }

    /// <summary>
    /// Slides the invite back to its start marker. The onFinished list is replaced, not added to,
    /// so OnHideFinish is the only callback when the reverse play ends.
    /// </summary>
    public void HideInvite() {
        this._gameInviteTP.PlayReverse();
        
        List<EventDelegate> onFinished = new List<EventDelegate>();
        onFinished.Add(new EventDelegate(this, "OnHideFinish"));
        this._gameInviteTP.onFinished = onFinished;
    }

    /// <summary>
    /// Runs when the hide tween finishes. It sends a join request only for "Accept" and then resets
    /// the panel.
    /// </summary>
    public void OnHideFinish() {

        if (!string.IsNullOrEmpty(_afterAction)) {
            if (_afterAction.Equals("Accept")) {
                SFManager.Instance.JoinFriendRoom(this._invite_user_id);
            }
            _afterAction = string.Empty;
        }

        // Clearing onFinished here matters. Without it, the next ShowInvite's forward play would
        // finish into OnHideFinish and close the new invite at once.
        this._gameInviteTP.onFinished = null;
        this._gameInvite.SetActive(false);
        // Drops the avatar so the next invite does not briefly show the previous inviter.
        this._texture.mainTexture = null;

        this._isGameInviteShowing = false;
    }

    public void ShowPhoto(string photo_url, int default_img) {
        // In case when Activing is false, it maybe disappears too late.
        if (this.gameObject != null && this.gameObject.activeInHierarchy) {
            // Uses the photo URL when there is one. Otherwise it loads the stock avatar picked by
            // default_img.
            if (!string.IsNullOrEmpty(photo_url)) {
                StartCoroutine(StartLoadPhoto(photo_url, default_img));
            } else {
                StartCoroutine(StartLoadImg(PlayerManager.GetDefaultImgPath(default_img)));
            }
        }
    }

    /// <summary>
    /// Looks for the photo in the temporary cache, under the file name taken from the URL. It
    /// downloads the photo only when there is no usable cached copy.
    /// </summary>
    private IEnumerator StartLoadPhoto(string url, int default_img) {
        this._texture.mainTexture = null;

        // An empty file name skips the cache lookup and goes straight to the download.
        string filenm = PokerUtil.GetFileFromUrl(url);
        if (!string.IsNullOrEmpty(filenm)) {
            string cachePath = Application.temporaryCachePath;
            string cacheFilenm = cachePath+ "/"+filenm;

            // Any IO or decode exception is swallowed, and the code falls through to the download.
            try {
                if (!Directory.Exists(cachePath)) {
                    Directory.CreateDirectory(cachePath);
                }

                if (File.Exists(cacheFilenm)) {
                    byte[] bytes = File.ReadAllBytes(cacheFilenm);
                    // The 4x4 size is only a placeholder. LoadImage resizes the texture to the
                    // image it decodes.
                    Texture2D tex = new Texture2D(4, 4);
                    if (tex.LoadImage(bytes)) {
                        this._texture.mainTexture = tex;
                        // A cache hit that decodes ends the coroutine here without any network
                        // request. A file that fails to decode falls through to the download.
                        yield break;
                    }
                }

            } catch (Exception) {
                // Cache load error
            }
        }

        using (WWW www = new WWW(url)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                // The downloaded texture is shown first. The bytes are then written to the cache,
                // so the next call for the same URL can be served from disk.
                this._texture.mainTexture = www.texture;

                string cachePath = Application.temporaryCachePath;
                string cacheFilenm = cachePath + "/" + filenm;

                try {
                    if (!Directory.Exists(cachePath)) {
                        Directory.CreateDirectory(cachePath);
                    }

                    // Overwrites any earlier cached file of the same name, including one that
                    // failed to decode.
                    File.WriteAllBytes(cacheFilenm, www.bytes);

                } catch (Exception) {
                    // Cache save error
                }
            } else {
                // On a download error the stock avatar for default_img is loaded instead.
                StartCoroutine(StartLoadImg(PlayerManager.GetDefaultImgPath(default_img)));
            }
        }
        yield return null;
    }

    private IEnumerator StartLoadImg(string url) {
        this._texture.mainTexture = null;
        
        using (WWW www = new WWW(url)) {
            yield return www;
            this._texture.mainTexture = www.texture;
        }
        yield return null;
    }


    // Friend Invite
    public void ShowInviteFriend(Api.RcvFriendReqResponse res) {
        if (this._isFriendInviteShowing) {
            return;
        }
        this._isFriendInviteShowing = true;
        SoundManager.Instance.PlaySound(SoundManager.Snd.POP, 0.001f);
         
        this._friendInvite.SetActive(true);
        this._afterActionFriend = string.Empty;

        StartCoroutine(StartInviteFriend());

        // With a null response, the requester id and text keep their values from the previous
        // request.
        if (res != null) {
            ShowPhotoFriend(res.photo_url, res.default_img);
            this._invitationFriend.text = StringDataManager.GetString("POPUP", "FRIEND_REQUEST").Replace("{0}", res.nick);
            this._requester_id = res.requester_id;
        }
        this._curTimeFriend = 7;
        this._btnRejectFriend.text = StringDataManager.GetString("POPUP", "REJECT");
        this._btnAcceptFriend.text = StringDataManager.GetString("POPUP", "ACCEPT")+" ("+((int)this._curTimeFriend)+")";
    }

    private IEnumerator StartInviteFriend() {
        yield return new WaitForEndOfFrame();
        this._friendInviteTP.PlayForward();
    }

    /// <summary>
    /// Replaces the onFinished list, so OnHideFinishFriend is the only callback when the reverse
    /// slide ends.
    /// </summary>
    public void HideInviteFriend() {
        this._friendInviteTP.PlayReverse();
        
        List<EventDelegate> onFinished = new List<EventDelegate>();
        onFinished.Add(new EventDelegate(this, "OnHideFinishFriend"));
        this._friendInviteTP.onFinished = onFinished;
    }

    /// <summary>
    /// Sends an answer only when a choice was made. "Accept" sends true; any other non-empty value,
    /// in practice "Reject", sends false.
    /// </summary>
    public void OnHideFinishFriend() {

        if (!string.IsNullOrEmpty(_afterActionFriend)) {
            if (_afterActionFriend.Equals("Accept")) {
                SFManager.Instance.AnswerFriendReq(true, this._requester_id);
            } else {
                SFManager.Instance.AnswerFriendReq(false, this._requester_id);
            }
            _afterActionFriend = string.Empty;
        }

        // Cleared for the same reason as in OnHideFinish: the next forward play must not finish
        // into this hide callback.
        this._friendInviteTP.onFinished = null;
        this._friendInvite.SetActive(false);
        this._textureFriend.mainTexture = null;

        this._isFriendInviteShowing = false;
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Each branch first zeroes the matching timer, so
    /// Update stops ticking before the hide tween runs.
    /// </summary>
    public void OnButton(GameObject obj) {
        if (obj.name.Equals("CloseInvite")) {
            this._curTime = 0;
            HideInvite();
        } else if (obj.name.Equals("CloseLive")) {
            HideLive();
        } else if (obj.name.Equals("Reject")) {
            this._curTime = 0;
            HideInvite();
        } else if (obj.name.Equals("Accept")) {
            this._afterAction = "Accept";
            this._curTime = 0;
            HideInvite();
        } else if (obj.name.Equals("CloseFriend")) {
            this._curTimeFriend = 0;
            HideInviteFriend();
        } else if (obj.name.Equals("RejectFriend")) {
            // For friend requests, Reject is stored explicitly so OnHideFinishFriend sends a false
            // answer. Closing sends nothing.
            this._afterActionFriend = "Reject";
            this._curTimeFriend = 0;
            HideInviteFriend();
        } else if (obj.name.Equals("AcceptFriend")) {
            this._afterActionFriend = "Accept";
            this._curTimeFriend = 0;
            HideInviteFriend();
        }
    }

    /// <summary>
    /// Same as ShowPhoto, but for the friend request's avatar texture.
    /// </summary>
    public void ShowPhotoFriend(string photo_url, int default_img) {
        // In case when Activing is false, it maybe disappears too late.
        if (this.gameObject != null && this.gameObject.activeInHierarchy) {
            if (!string.IsNullOrEmpty(photo_url)) {
                StartCoroutine(StartLoadPhotoFriend(photo_url, default_img));
            } else {
                StartCoroutine(StartLoadImgFriend(PlayerManager.GetDefaultImgPath(default_img)));
            }
        }
    }

    /// <summary>
    /// Same cache-then-download flow as StartLoadPhoto, writing to the friend request texture.
    /// </summary>
    private IEnumerator StartLoadPhotoFriend(string url, int default_img) {
        this._textureFriend.mainTexture = null;

        string filenm = PokerUtil.GetFileFromUrl(url);
        if (!string.IsNullOrEmpty(filenm)) {
            string cachePath = Application.temporaryCachePath;
            string cacheFilenm = cachePath+ "/"+filenm;

            try {
                if (!Directory.Exists(cachePath)) {
                    Directory.CreateDirectory(cachePath);
                }

                if (File.Exists(cacheFilenm)) {
                    byte[] bytes = File.ReadAllBytes(cacheFilenm);
                    Texture2D tex = new Texture2D(4, 4);
                    if (tex.LoadImage(bytes)) {
                        this._textureFriend.mainTexture = tex;
                        yield break;
                    }
                }

            } catch (Exception) {
                // cache load error
            }
        }

        // Downloads when there is no cached file, when it cannot be read, or when it fails to
        // decode. A successful download is saved to the cache.
        using (WWW www = new WWW(url)) {
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                this._textureFriend.mainTexture = www.texture;

                string cachePath = Application.temporaryCachePath;
                string cacheFilenm = cachePath + "/" + filenm;

                try {
                    if (!Directory.Exists(cachePath)) {
                        Directory.CreateDirectory(cachePath);
                    }

                    File.WriteAllBytes(cacheFilenm, www.bytes);

                } catch (Exception) {
                    // Cache save error
                }
            } else {
                // On a download error the stock avatar for default_img is loaded instead.
                StartCoroutine(StartLoadImgFriend(PlayerManager.GetDefaultImgPath(default_img)));
            }
        }
        yield return null;
    }

    private IEnumerator StartLoadImgFriend(string url) {
        this._textureFriend.mainTexture = null;
        
        using (WWW www = new WWW(url)) {
            yield return www;
            this._textureFriend.mainTexture = www.texture;
        }
        yield return null;
    }

    /// <summary>
    /// Scrolls one announcement across the live bar. A null response, a null message list or an
    /// empty list is ignored.
    /// </summary>
    public void ShowLive(Api.LiveAnnounceResponse res) {

        if (res == null || res.msgs == null || res.msgs.Count == 0) {
            return;
        }

        string msg = string.Empty;
        // Takes the "eng" message as a fallback and keeps looking. A match for the current
        // language replaces it and stops the loop. For [eng, kor] with language "kor", the Korean
        // message is shown.
        for (int i=0;i<res.msgs.Count;i++) {
            if (res.msgs[i].lang.Equals("eng")) {
                // English default
                msg = res.msgs[i].msg;
            } else if (res.msgs[i].lang.Equals(StringDataManager.GetLang())) {
                msg = res.msgs[i].msg;
                break;
            }
        }

        // When neither English nor the current language is present, nothing is shown.
        if (string.IsNullOrEmpty(msg)) {
            return;
        }

        _liveNotice.SetActive(true);

        _liveLabel.text = msg;
        // The label is sized to its text first, so its width can set how far the scroll must
        // travel.
        _liveLabel.AssumeNaturalSize();

        float width = _liveLabel.width;

        _liveLabelTP.duration = 15f;
        _liveLabelTP.from = new Vector3(525, 0, 0);
        // The label scrolls from x = 525 to x = -1050 minus its width, so the end point moves
        // further out for longer text. For a 400-wide label it ends at -1450, still over 15
        // seconds, so longer text moves faster.
        _liveLabelTP.to = new Vector3(-1050-width, 0, 0);
        _liveLabelTP.ResetToBeginning();
        _liveLabelTP.PlayForward();

        // Rewinds the fade but does not play it. Only HideLive plays it.
        _liveNoticeTA.ResetToBeginning();

        _liveCnt = 1;

        List<EventDelegate> onFinished = new List<EventDelegate>();
        onFinished.Add(new EventDelegate(this, "OnFinishLive"));
        _liveLabelTP.onFinished = onFinished;
    }

    /// <summary>
    /// Called at the end of each scroll pass. While passes remain, it counts one down and restarts
    /// the scroll; after the last pass it fades the bar out.
    /// </summary>
    public void OnFinishLive() {
        if (_liveCnt > 0) {
            _liveCnt--;
            _liveLabelTP.ResetToBeginning();
            _liveLabelTP.PlayForward();
        } else {
            HideLive();
        }
    }

    /// <summary>
    /// Zeroing the count means any later OnFinishLive goes straight to hiding. The alpha tween then
    /// plays from its start, and its end deactivates the bar.
    /// </summary>
    public void HideLive() {
        _liveCnt = 0;
        _liveNoticeTA.ResetToBeginning();
        _liveNoticeTA.PlayForward();

        List<EventDelegate> onFinished = new List<EventDelegate>();
        onFinished.Add(new EventDelegate(this, "OnHideLive"));
        _liveNoticeTA.onFinished = onFinished;
    }

    public void OnHideLive() {
        _liveNotice.SetActive(false);    
    }

    /// <summary>
    /// Fills the event coin popup and slides it in. OnShowEvent waits, StartHideEvent slides it
    /// out, and OnHideEvent resets it.
    /// </summary>
    public void ShowEvent(Api.GainEventCoinResponse res) {
        SoundManager.Instance.PlaySound(SoundManager.Snd.POP_SOUND, 0.001f);

        _eventTitle.text = StringDataManager.GetString("POPUP", "YOU_GOT").Replace("{0}", res.coin_name);
        _eventTotal.text = StringDataManager.GetString("POPUP", "TOTAL");
        _eventCount.text = string.Empty + res.amount_total;

        // Lays out the title, total and count rows after their text is set.
        _eventTable.Reposition();

        // The gained-amount badge appears only when the amount is positive. Zero or a negative
        // amount hides it.
        if (res.given_amount > 0) {
            _eventAmountBG.SetActive(true);
            _eventAmount.text = string.Empty + res.given_amount;
        } else {
            _eventAmountBG.SetActive(false);
        }

        // A background code loads a stored image. Without one, the default event background from
        // Resources is used.
        if (res.asset_bg_code != null && !string.IsNullOrEmpty(res.asset_bg_code)) {

            StartCoroutine(StartLoadAsset(res.asset_bg_code, 0));

        } else {
            _eventTextureBG.mainTexture = Resources.Load<Texture2D>("Event/event_bg");
        }
        // An asset code sets both the asset and icon textures. Without one, both are cleared.
        if (res.asset_code != null && !string.IsNullOrEmpty(res.asset_code)) {

            StartCoroutine(StartLoadAsset(res.asset_code, 1));

        } else {
            _eventTextureAsset.mainTexture = null;
            _eventTextureIcon.mainTexture = null;
        }

        _eventNotice.SetActive(true);

        // Endpoints are set again here because StartHideEvent changes them for the exit.
        _eventTP.from = _vecEventStart;
        _eventTP.to = _vecEventShow;
        _eventTP.ResetToBeginning();
        _eventTP.PlayForward();

        List<EventDelegate> onFinished = new List<EventDelegate>();
        onFinished.Add(new EventDelegate(this, "OnShowEvent"));
        _eventTP.onFinished = onFinished;
    }

    /// <summary>
    /// Clears the callback so that the next tween end does not call this method again, then
    /// schedules the exit.
    /// </summary>
    public void OnShowEvent() {
        _eventTP.onFinished = null;
        StartCoroutine(StartHideEvent());
    }

    private IEnumerator StartHideEvent() {
        // The popup stays at the show position for 1.5 s before leaving.
        yield return new WaitForSeconds(1.5f);

        // The same tween now moves from the show marker to the end marker, over the 0.5 s set in
        // Init.
        _eventTP.from = _vecEventShow;
        _eventTP.to = _vecEventEnd;
        _eventTP.ResetToBeginning();
        _eventTP.PlayForward();

        List<EventDelegate> onFinished = new List<EventDelegate>();
        onFinished.Add(new EventDelegate(this, "OnHideEvent"));
        _eventTP.onFinished = onFinished;
    }

    /// <summary>
    /// Restores the entry endpoints so the next ShowEvent starts from the start marker. It then
    /// hides the popup and drops its textures.
    /// </summary>
    public void OnHideEvent() {
        _eventTP.onFinished = null;

        _eventTP.from = _vecEventStart;
        _eventTP.to = _vecEventShow;
        _eventTP.ResetToBeginning();

        _eventNotice.gameObject.SetActive(false);

        _eventTextureAsset.mainTexture = null;
        _eventTextureBG.mainTexture = null;

        // Clears the player's pending event notice once the popup has gone.
        if (PlayerManager.Instance._eventNoticeInfo != null) {
            PlayerManager.Instance._eventNoticeInfo = null;
        }
    }

    /// <summary>
    /// Loads a PNG named code + ".png" from persistent storage. type 0 targets the background; any
    /// other value targets both the asset and icon textures.
    /// </summary>
    private IEnumerator StartLoadAsset(string code, int type) {

        string filenm =  code+".png";
        string path = Application.persistentDataPath + "/" + filenm;

        if (File.Exists(path)) {
            byte[] bytes = File.ReadAllBytes(path);
            Texture2D tex = new Texture2D(4, 4);
            // The decode result is not checked, so the texture is assigned whether or not
            // LoadImage succeeds.
            tex.LoadImage(bytes);
            if (type == 0) {
                _eventTextureBG.mainTexture = tex;    
            } else {
                _eventTextureAsset.mainTexture = tex;
                _eventTextureIcon.mainTexture = tex;
            }
        } else {
            if (type == 0) {
                _eventTextureBG.mainTexture = Resources.Load<Texture2D>("Event/event_bg");    
            } else {
                _eventTextureAsset.mainTexture = null;
                _eventTextureIcon.mainTexture = null;
            }
        }

        yield return null;
    }
}
