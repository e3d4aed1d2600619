/*
 * Sends the game server's scripted JSON pushes from data/push and checks how NoticeManager shows
 * them. Invites show one at a time with a countdown, and a friend request is answered to the
 * server only on accept or reject. A rank change shows only when the new rank number is lower, and
 * live announcements show in the player's language. The first tests sign in as a guest and go
 * through the server; the rest reset the engine and call NoticeManager directly, timing each hide
 * with RunUntil and its limit in seconds.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>What the game server pushes, shown by NoticeManager in the lobby and at the table.</summary>
public class NoticeTests
{
	static StandIn.Servers Servers => ServerFixture.Servers;

	static bool InScene(string name) => SceneManager.GetActiveScene().name == name;

	static NoticeManager InLobbyAsGuest()
	{
		ServerFixture.GuestInLobby();
		return NoticeManager.instance;
	}

	/// <summary>The server's scripted push of that kind (stubs/Server/data/push), as its console sends it.</summary>
	static void Push(string cmd, Func<string, string> edit = null)
	{
		// "$auth" is replaced by the auth server's base URL, so URLs in the push point at the
		// running server.
		string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "push", cmd + ".json")).Replace("$auth", Servers.Auth.BaseUrl);
		Servers.Game.Push(cmd, edit == null ? json : edit(json));
	}

	static T One<T>(GameObject parent) where T : Component
	{
		// Passing true includes inactive children; One gives null when none is left, which is how
		// a destroyed toast is detected.
		T[] all = parent.GetComponentsInChildren<T>(true);
		return all.Length == 0 ? null : all[0];
	}

	static void Tap(NoticeManager n, string button) => n.OnButton(new GameObject(button));

	[Fact]
	public void Pushes_FromTheStart_ShowInTheLobbyAndAtTheTable()
	{
		// The cached photo is deleted first, so the later file check proves this run fetched it.
		File.Delete(Path.Combine(Application.temporaryCachePath, "alice.png"));
		NoticeManager n = InLobbyAsGuest();
		foreach (string cmd in new[] { "SendFriendMsg", "NoticeQuestComplete", "NoticeRankChange", "LiveAnnounce", "GainEventCoin", "InviteFriendGame" })
			Push(cmd);
		Assert.True(EngineLoop.RunUntil(() => n._invitation.text == "Alice invited you to a game."));
		Assert.Equal(0.5f, n._eventTP.duration);	// Init ran at the login
		Assert.Equal("Join me at the table!", One<BubbleChat>(n._bubbleRoot)._msg.text);
		CompleteObj quest = One<CompleteObj>(n._notiLobby);
		Assert.Equal("Play 10 hands", quest._sub_content.text);
		Assert.Equal("$15K", quest._amount.text);
		// The rank text fills in a little later, so it is waited for rather than read at once.
		Assert.True(EngineLoop.RunUntil(() => One<RankupObj>(n._rankupLobby)._rank.text == "12"));
		Assert.Equal("The server restarts at noon.", n._liveLabel.text);
		Assert.Equal("You got Gold Coin!", n._eventTitle.text);
		Assert.Equal("10", n._eventCount.text);
		Assert.Equal("Ring Table $100 / $200", n._room.text);
		// Alice's photo came from the stand-in and went into the cache.
		Assert.True(EngineLoop.RunUntil(() => File.Exists(Path.Combine(Application.temporaryCachePath, "alice.png"))));

		Tap(n, "Accept");
		// Accept leaves the lobby for scene Game, and from then on the same pushes go to the
		// in-game roots _notiGame and _rankupGame.
		Assert.True(EngineLoop.RunUntil(() => InScene("Game")));
		Assert.False(n._gameInvite.activeSelf);
		Push("NoticeQuestComplete");
		Push("NoticeRankChange");
		Assert.True(EngineLoop.RunUntil(() => One<CompleteObj>(n._notiGame) != null && One<RankupObj>(n._rankupGame) != null));
	}

	[Fact]
	public void Invite_OneAtATime_RejectOrSevenSecondsHideIt_WithoutJoining()
	{
		NoticeManager n = InLobbyAsGuest();
		Push("InviteFriendGame");
		Assert.True(EngineLoop.RunUntil(() => n._isGameInviteShowing));
		Push("InviteFriendGame", j => j.Replace("Alice", "Bob"));
		Push("LiveAnnounce");	// comes after Bob's invite
		Assert.True(EngineLoop.RunUntil(() => n._liveLabel.text == "The server restarts at noon."));
		// Bob's invite came while Alice's showed, and the text is still Alice's, so a second
		// invite does not replace the first.
		Assert.Equal("Alice invited you to a game.", n._invitation.text);

		Tap(n, "Reject");
		Assert.True(EngineLoop.RunUntil(() => !n._isGameInviteShowing));
		Assert.False(n._gameInvite.activeSelf);
		// Reject also drops the inviter's photo.
		Assert.Null(n._texture.mainTexture);

		Push("InviteFriendGame", j => j.Replace("Alice", "Bob"));
		Assert.True(EngineLoop.RunUntil(() => n._invitation.text == "Bob invited you to a game."));
		// The invite lasts past 6.5 seconds and is gone within 3 more, so it hides at about seven.
		// The accept label has counted down to zero, and staying in Lobby shows that a timeout
		// does not join.
		Assert.False(EngineLoop.RunUntil(() => !n._isGameInviteShowing, 6.5f));
		Assert.True(EngineLoop.RunUntil(() => !n._isGameInviteShowing, 3f));
		Assert.Equal("Accept (0)", n._btnAccept.text);
		EngineLoop.Run(20);
		Assert.True(InScene("Lobby"));
	}

	[Fact]
	public void FriendRequest_AcceptAndRejectAnswerTheServer_CloseAndTimeoutDoNot()
	{
		NoticeManager n = InLobbyAsGuest();
		Push("RcvFriendReq");
		Assert.True(EngineLoop.RunUntil(() => n._invitationFriend.text == "Heidi sent you a friend request."));
		Tap(n, "AcceptFriend");
		// The server's answer to AnswerFriendReq is the refreshed friend list.
		Assert.True(EngineLoop.RunUntil(() => PlayerManager.Instance._friendList != null));
		Assert.False(n._friendInvite.activeSelf);

		foreach (string how in new[] { "CloseFriend", "timeout", "RejectFriend" })
		{
			// The server's reply refills the friend list, so clearing it shows whether each way of
			// closing reached the server.
			PlayerManager.Instance._friendList = null;
			Push("RcvFriendReq");
			Assert.True(EngineLoop.RunUntil(() => n._isFriendInviteShowing));
			if (how != "timeout") Tap(n, how);
			Assert.True(EngineLoop.RunUntil(() => !n._isFriendInviteShowing, 9f));
			// Only RejectFriend brings a list back within five seconds; close and timeout send
			// nothing.
			Assert.Equal(how == "RejectFriend", EngineLoop.RunUntil(() => PlayerManager.Instance._friendList != null, 5f));
		}
	}

	[Fact]
	public void Rankup_OnlyABetterRankShows_ToastsGoAway()
	{
		EngineLoop.Reset();
		PlayerManager.Instance._player = new Api.Player { league = 2 };
		NoticeManager n = NoticeManager.Instance;
		n.ShowRankup(new Api.NoticeRankChangeResponse { prev_rank = 10, new_rank = 12 }, 0);
		// A move from 10 to 12 and a repeat of 12 are not better ranks, so no toast is made.
		n.ShowRankup(new Api.NoticeRankChangeResponse { prev_rank = 12, new_rank = 12 }, 0);
		Assert.Null(One<RankupObj>(n._rankupLobby));

		// No earlier rank: one 300 to 999 places worse is made up to count from.
		n.ShowRankup(new Api.NoticeRankChangeResponse { prev_rank = 0, new_rank = 50 }, 1);
		RankupObj r = One<RankupObj>(n._rankupGame);
		// The made-up rank lies 300 to 999 below rank 50, so it falls from 350 to 1049.
		Assert.InRange(r._prev_rank, 350, 1049);
		n.ShowChallengeNoti(new Api.Quest { title = "Win a hand", reward_type = "diamond", reward_amount = 1500 }, 0);
		CompleteObj c = One<CompleteObj>(n._notiLobby);
		Assert.Equal("1,500", c._amount.text);
		// A diamond reward shows its amount with a thousands comma and no coin icon.
		Assert.False(c._coin.gameObject.activeSelf);

		EngineLoop.Run(20);
		Assert.True(n._tailLobby.activeSelf && n._tailGameRankup.activeSelf);
		// Destroyed components compare equal to null in Unity, so c and r turning null means both
		// toasts were destroyed.
		Assert.True(EngineLoop.RunUntil(() => c == null && r == null, 10f));
		Assert.False(n._tailLobby.activeSelf || n._tailGameRankup.activeSelf);

		// Tails hidden at once; the next toast still shows, with its tail.
		n.HideTail();
		n.ShowChallengeNoti(new Api.Quest { title = "Win a hand", reward_type = "chip", reward_amount = 1500 }, 1);
		Assert.True(One<CompleteObj>(n._notiGame).gameObject.activeInHierarchy);
		Assert.True(n._tailGame.activeSelf);
	}

	[Fact]
	public void Live_PlayersLanguageElseEnglish_ScrollsTwiceThenHides()
	{
		EngineLoop.Reset();
		NoticeManager n = NoticeManager.Instance;
		Api.LiveAnnounceResponse r = new Api.LiveAnnounceResponse();
		r.msgs.Add(new Api.Announce { lang = "eng", msg = "Restart at noon" });
		r.msgs.Add(new Api.Announce { lang = "kor", msg = "KOR" });
		StringDataManager.ActiveLanguages = Languages.KR;
		// The finally block restores English even if ShowLive throws, so the next call picks the
		// "eng" message.
		try { n.ShowLive(r); }
		finally { StringDataManager.ActiveLanguages = Languages.EN; }
		Assert.Equal("KOR", n._liveLabel.text);
		n.ShowLive(r);
		Assert.Equal("Restart at noon", n._liveLabel.text);
		r.msgs.RemoveAt(0);
		n._liveLabel.text = "";
		n.ShowLive(r);
		// With only the "kor" message left and English active, nothing is chosen, and the label
		// keeps the text set just before.
		Assert.Equal("", n._liveLabel.text);

		// The banner stays at least 29 seconds and hides within 3 more, the time of its two
		// scrolls.
		Assert.False(EngineLoop.RunUntil(() => !n._liveNotice.activeSelf, 29f));
		Assert.True(EngineLoop.RunUntil(() => !n._liveNotice.activeSelf, 3f));
		n.ShowLive(new Api.LiveAnnounceResponse { msgs = { new Api.Announce { lang = "eng", msg = "Again" } } });
		Tap(n, "CloseLive");
		Assert.True(EngineLoop.RunUntil(() => !n._liveNotice.activeSelf, 2f));
	}

	[Fact]
	public void Event_SlidesInHoldsAndLeaves_ClearingTheKeptNotice()
	{
		EngineLoop.Reset();
		NoticeManager n = NoticeManager.Instance;
		n.Init();
		EngineLoop.Run(5);
		// A file named after asset_code is written so that the icon has something to load from
		// persistentDataPath.
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "event_coin.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47 });
		Api.GainEventCoinResponse r = new Api.GainEventCoinResponse { coin_name = "Gold", amount_total = 10, asset_code = "event_coin" };
		PlayerManager.Instance._eventNoticeInfo = r;
		n.ShowEvent(r);
		EngineLoop.Run(2);
		Assert.False(n._eventAmountBG.activeSelf);	// nothing given this time
		Assert.NotNull(n._eventTextureIcon.mainTexture);
		Assert.True(n._eventNotice.activeSelf);
		// The notice holds past 2.2 seconds and leaves within 0.6 more. On leaving, it clears
		// PlayerManager's kept notice and the asset texture.
		Assert.False(EngineLoop.RunUntil(() => !n._eventNotice.activeSelf, 2.2f));
		Assert.True(EngineLoop.RunUntil(() => !n._eventNotice.activeSelf, 0.6f));
		Assert.Null(PlayerManager.Instance._eventNoticeInfo);
		Assert.Null(n._eventTextureAsset.mainTexture);
	}

	[Fact]
	public void Bubble_LeavesAfterItsTime_CloseClearsAll()
	{
		EngineLoop.Reset();
		NoticeManager n = NoticeManager.Instance;
		n.ShowBubbleChat(2001, "Alice", "hi");
		// A bubble lasts more than 29 seconds and is gone within 2 more.
		Assert.False(EngineLoop.RunUntil(() => One<BubbleChat>(n._bubbleRoot) == null, 29f));
		Assert.True(EngineLoop.RunUntil(() => One<BubbleChat>(n._bubbleRoot) == null, 2f));

		n.ShowBubbleChat(2001, "Alice", "one");
		n.ShowBubbleChat(2002, "Bob", "two");
		EngineLoop.Run(2);
		// Closing one bubble while two are shown removes both, but the root itself stays.
		One<BubbleChat>(n._bubbleRoot).OnClose();
		EngineLoop.Run(1);
		Assert.Null(One<BubbleChat>(n._bubbleRoot));
		Assert.NotNull(n._bubbleRoot);
	}
}
