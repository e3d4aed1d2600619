using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Scene "Friend" from a guest sign-in, against the stand-in servers on loopback.</summary>
public class FriendTests
{
	static string Scene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// A popup counts as shown only while active in the hierarchy, so one that is hidden but still
	/// alive does not pass.
	/// </summary>
	static bool Showing(MonoBehaviour m) => m != null && m.gameObject.activeInHierarchy;

	/// <summary>A tap after the 0.3 s the button gate wants between taps.</summary>
	static void Tap(Action tap)
	{
		// Seven frames pass first so the button gate accepts the tap; without them a tap right
		// after the previous one could be dropped.
		EngineLoop.Run(7);
		tap();
	}

	/// <summary>
	/// The object is not placed in the scene's UI; it only carries the name the handler is given as
	/// the tapped button.
	/// </summary>
	static GameObject Button(string name) => new GameObject(name);

	/// <summary>Guest sign-in from scene "Loading", then the friend list from the lobby.</summary>
	static Friend OpenFriend()
	{
		ServerFixture.GuestInLobby();
		PlayerManager.Instance.CallFriendList();
		// The scene name changes before Friend has built its rows, so the wait also needs a
		// non-empty friend list; otherwise Friend._instance could still be filling.
		Assert.True(EngineLoop.RunUntil(() => Scene == "Friend" && Friend._instance._friendList != null && Friend._instance._friendList.Count > 0));
		return Friend._instance;
	}

	/// <summary>
	/// Rows hidden by a search stay in the list, so only active rows count as shown.
	/// </summary>
	static string[] Nicks(IEnumerable<FriendObj> rows) => rows.Where(r => r.gameObject.activeSelf).Select(r => r._nick.text).ToArray();

	/// <summary>The friend list answer again, with 30 requests (R0-R29) and 30 friends (F0-F29).</summary>
	static void PushLongLists(Friend f)
	{
		// One entry of the pushed answer: Tiny("R", 3) gives nick "R3" and user_id 5003.
		string Tiny(string nick, int i) => "{\"user_id\":" + (5000 + i) + ",\"nick\":\"" + nick + i + "\",\"photo_url\":\"\",\"default_img\":1,"
			+ "\"location\":{\"status\":\"lobby\",\"room_id\":0},\"new_msg_count\":0,\"last_log_in_ago\":0,\"friend_status_ago\":0}";
		string list = "{\"requests\":[" + string.Join(",", Enumerable.Range(0, 30).Select(i => Tiny("R", i))) + "],"
			+ "\"friends\":[" + string.Join(",", Enumerable.Range(0, 30).Select(i => Tiny("F", i))) + "],"
			+ "\"referral\":{\"referral_code\":\"X\",\"referral_reward_amount\":1,\"referral_condition_days\":1,\"referral_condition_hand_count\":1,\"max_referral_count\":1}}";
		ServerFixture.Servers.Game.Push("FriendList", list);
		// The first answer held two requests, so more than two means the pushed list has been
		// applied.
		Assert.True(EngineLoop.RunUntil(() => f._requestList.Count > 2));
	}

	[Fact]
	public void Guest_OpensFriend_SeesBothLists_AcceptsARequest_AndExitsToTheLobby()
	{
		Friend f = OpenFriend();
		Assert.Equal(new[] { "Alice", "Bob", "Carol", "Dave" }, Nicks(f._friendList));
		Assert.Equal("$100/200", f._friendList[0]._joinLabel.text);
		Assert.Equal("2", f._friendList[0]._msgCount.text);
		Assert.True(f._friendList[2]._tournament.activeSelf);
		Assert.Equal("Total 4", f._countFriend.text);
		Assert.Equal(new[] { "Grace", "Heidi" }, f._requestList.Select(r => r._nick.text));
		Assert.Equal("2", f._countRequestTop.text);
		Assert.Equal("FRIEND42", f._inviteCode.text);

		// Accepting Grace moves her from the requests to the top of the friends: one request left,
		// and the total goes from 4 to 5.
		Tap(() => f._requestList[0].OnButton(Button("Accept")));
		Assert.True(EngineLoop.RunUntil(() => f._requestList.Count == 1));
		Assert.Equal("Grace", f._friendList[0]._nick.text);
		Assert.Equal("Total 5", f._countFriend.text);

		Tap(f.OnExit);
		Assert.True(EngineLoop.RunUntil(() => Scene == "Lobby"));
	}

	/// <summary>Only the rows that fill the view (plus slack) are built; scrolling moves the row that left one
	/// edge to the other, filled with the next (or previous) entry, in both lists.</summary>
	[Fact]
	public void LongLists_RecycleTheirRowsOnScroll_DownAndBackUp()
	{
		Friend f = OpenFriend();
		PushLongLists(f);

		// Each tuple holds a list's scroll view, the nicks of its built rows in order, and the y
		// position and photo of the row showing a given entry index.
		var lists = new (UIScrollView sv, Func<List<string>> shown, Func<int, float> y, Func<int, UITexture> photo)[]
		{
			(f._svFriend, () => f._friendList.Select(r => r._nick.text).ToList(), s => f._friendList.First(r => r._seq == s).transform.localPosition.y,
				s => f._friendList.First(r => r._seq == s)._texture),
			(f._svRequest, () => f._requestList.Select(r => r._nick.text).ToList(), s => f._requestList.First(r => r._seq == s).transform.localPosition.y,
				s => f._requestList.First(r => r._seq == s)._texture),
		};
		foreach (var l in lists)
		{
			string p = l.sv == f._svFriend ? "F" : "R";
			// 4 rows of 4 for a 200-high view with 750 of slack: 16 built for 30 entries.
			Assert.Equal(Enumerable.Range(0, 16).Select(i => p + i), l.shown());
			Assert.True(EngineLoop.RunUntil(() => l.photo(0).mainTexture != null));
			Texture photo = l.photo(0).mainTexture;

			l.sv.panel.clipOffset = new Vector2(0f, -1000f);
			EngineLoop.Run(2);
			// The row that went on to the next entry dropped its photo for good.
			Assert.True(photo == null);
			Assert.Equal(Enumerable.Range(4, 16).Select(i => p + i), l.shown().OrderBy(n => int.Parse(n.Substring(1))));
			Assert.Equal(-800f, l.y(16));

			// Back at the top, the same rows return to entries 0-3, and entry 0 sits at y 0 again.
			l.sv.panel.clipOffset = new Vector2(0f, 0f);
			EngineLoop.Run(2);
			Assert.Equal(Enumerable.Range(0, 16).Select(i => p + i), l.shown().OrderBy(n => int.Parse(n.Substring(1))));
			Assert.Equal(0f, l.y(0));
		}
	}

	[Fact]
	public void RejectAll_EmptiesTheRequests_AndHidesTheAllButtons()
	{
		Friend f = OpenFriend();
		Tap(() => f._requestList[0].OnButton(Button("Accept")));
		Assert.True(EngineLoop.RunUntil(() => f._requestList.Count == 1));
		// One request is left, so the Reject All button is still shown before the tap.
		Assert.True(f._rejectAll.activeSelf);

		Tap(() => f.OnButton(Button("RejectAll")));
		Assert.True(EngineLoop.RunUntil(() => f._requestList.Count == 0));
		Assert.True(f._noRequest.gameObject.activeSelf);
		Assert.Equal("Total requests: 0", f._countRequest.text);
		Assert.False(f._rejectAll.activeSelf || f._acceptAll.activeSelf);
		Assert.False(f._countRequestTop.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void TopMenu_SwitchesTabs_AndTheOpenTabIsIgnored()
	{
		Friend f = OpenFriend();
		Assert.Equal(Friend.FriendTab.FRIENDS, f._curTab);
		// The third step taps Referrals while it is already open, so the current tab and the
		// previous tab both stay as they were (REFERRALS and REQUEST).
		foreach (var (tap, now, before) in new[] { ("RequestBG", Friend.FriendTab.REQUEST, Friend.FriendTab.FRIENDS),
			("ReferralsBG", Friend.FriendTab.REFERRALS, Friend.FriendTab.REQUEST), ("ReferralsBG", Friend.FriendTab.REFERRALS, Friend.FriendTab.REQUEST),
			("FriendsBG", Friend.FriendTab.FRIENDS, Friend.FriendTab.REFERRALS) })
		{
			Tap(() => f.OnTopMenu(Button(tap)));
			Assert.Equal(now, f._curTab);
			Assert.Equal(before, f._prevTab);
		}
	}

	[Fact]
	public void Search_ShowsMatchingNicksOnly_AndEmptyShowsAll()
	{
		Friend f = OpenFriend();
		// The match ignores case: "aL" finds Alice and none of Bob, Carol or Dave.
		f._searchInput.value = "aL";
		f.OnChangeSearch();
		Assert.Equal(new[] { "Alice" }, Nicks(f._friendList));
		Assert.Equal("Total 1", f._countFriend.text);

		f._searchInput.value = "";
		f.OnChangeSearch();
		Assert.Equal(4, Nicks(f._friendList).Length);
		Assert.Equal("Total 4", f._countFriend.text);
		// Four friends fill a single line of rows, so the background is one row high (200).
		Assert.Equal(200, f._scrollBG.height);

		// Past the 16 rows built: F1 and F10-F19 fill the rows from the top, four to a line, and stay under the scroll view.
		PushLongLists(f);
		f._searchInput.value = "f1";
		f.OnChangeSearch();
		Assert.Equal(new[] { "F1" }.Concat(Enumerable.Range(10, 10).Select(i => "F" + i)), Nicks(f._friendList));
		Assert.Equal("Total 11", f._countFriend.text);
		Assert.Equal(new Vector3(0f, 0f, 0f), f._friendList[0].transform.localPosition);
		Assert.Equal(new Vector3(800f, -400f, 0f), f._friendList[10].transform.localPosition);
		Assert.True(f._friendList.All(r => r.transform.parent == f._svFriend.transform));
		f._searchInput.value = "";
		f.OnChangeSearch();
		// Clearing the search goes back to the 16 built rows for entries F0-F15, not to all 30.
		Assert.Equal(Enumerable.Range(0, 16).Select(i => "F" + i), Nicks(f._friendList));
	}

	[Fact]
	public void Referrals_CopyShareAndRedeem_EmptyCodeSendsNothing()
	{
		Friend f = OpenFriend();
		Tap(() => f.OnButton(Button("Copy")));
		Assert.Equal("FRIEND42", UniClipboard.GetText());
		Assert.True(f._copyMsg.activeSelf);
		Tap(() => f.OnButton(Button("InviteNow")));
		// The shared text is read from GeneralShare.SharedTexts, and the newest entry holds the
		// invite code.
		Assert.Contains("FRIEND42", GeneralShare.SharedTexts.Last().body);

		Tap(() => f.OnButton(Button("Redeem")));
		Assert.True(EngineLoop.RunUntil(() => Showing(EnterRedeem.instance)));
		EnterRedeem.instance._input.value = "";
		Tap(EnterRedeem.instance.OnEnter);
		// Twenty frames give time for any answer to come in; an empty code must send nothing, so
		// no ThankYou appears.
		EngineLoop.Run(20);
		Assert.False(Showing(ThankYou.instance));

		EnterRedeem.instance._input.value = "PAL777";
		Tap(EnterRedeem.instance.OnEnter);
		Assert.True(EngineLoop.RunUntil(() => Showing(ThankYou.instance)));
		Assert.Equal("You got $50,000!", ThankYou.instance._content.text);
		Assert.Equal("5 Diamonds", ThankYou.instance._diamond.text);
		// The guest starts with 250,000 chips (the gift test reaches 251,000 after a 1,000 gift),
		// so the $50,000 reward gives 300,000.
		Assert.Equal(300000, PlayerManager.Instance._player.chip);
	}

	[Fact]
	public void Rows_OpenProfileAndMessages_AndJoinTheFriendsRoom()
	{
		Friend f = OpenFriend();
		FriendObj alice = f._friendList[0];
		// "Touch" opens the profile, "Msg" opens the chat with Alice and "Join" takes her seat at
		// the game. The last chat bubble is built from the player's own message prefab.
		Tap(() => alice.OnButton(Button("Touch")));
		Assert.True(EngineLoop.RunUntil(() => Showing(Profile.instance)));
		Assert.Equal("Alice", Profile.instance._nick.text);

		Tap(() => alice.OnButton(Button("Msg")));
		Assert.True(EngineLoop.RunUntil(() => Showing(MsgChat.instance)));
		MsgChatBubble[] bubbles = MsgChat.instance.GetComponentsInChildren<MsgChatBubble>(false);
		Assert.Equal(new[] { "Hi! Up for a game?", "Sure, after dinner." }, bubbles.Select(b => b._label.text));
		Assert.Equal("MsgChatMine(Clone)", bubbles[1].gameObject.name);

		Tap(() => alice.OnButton(Button("Join")));
		Assert.True(EngineLoop.RunUntil(() => Scene == "Game"));
	}

	[Fact]
	public void Gifts_FreeChips_AndInvites()
	{
		Friend f = OpenFriend();
		PopupManager.Instance.SetPopup(PopupManager.PopupType.Gift, 0);
		Assert.True(EngineLoop.RunUntil(() => Gift.instance != null && Gift.instance.GetComponentsInChildren<GiftObj>(false).Length == 2));
		GiftObj gift = Gift.instance.GetComponentsInChildren<GiftObj>(false)[0];
		Tap(gift.OnAccept);
		Assert.True(EngineLoop.RunUntil(() => gift._acceptObj.activeSelf));
		Assert.Equal("$1,000", gift._amt.text);
		// 250,000 starting chips plus the 1,000 gift make 251,000.
		Assert.Equal(251000, PlayerManager.Instance._player.chip);

		PopupManager.Instance.SetPopup(PopupManager.PopupType.SendFreeChip, 0);
		Assert.True(EngineLoop.RunUntil(() => Showing(SendFreeChip.instance)));
		FreechipObj[] rows = SendFreeChip.instance.GetComponentsInChildren<FreechipObj>(false);
		rows[1]._toggle.value = true;
		rows[1].OnToggle();
		// One flag per row; only the toggled second row is on.
		Assert.Equal(new[] { false, true, false, false }, SendFreeChip.instance._toggles);

		PopupManager.Instance.SetPopup(PopupManager.PopupType.InviteFriends, 0);
		Assert.True(EngineLoop.RunUntil(() => Showing(InviteFriends.instance)));
		InviteObj bob = InviteFriends.instance.GetComponentsInChildren<InviteObj>(false)[1];
		Tap(() => bob.OnButton(Button("Invite")));
		// The invited list keeps Bob's id, 2002. After the popup is hidden and opened again, his
		// row still shows as invited.
		Assert.Equal(new[] { 2002 }, InviteFriends.instance._invitedList);
		InviteFriends.instance.HideQuick();
		PopupManager.Instance.SetPopup(PopupManager.PopupType.InviteFriends, 0);
		Assert.True(EngineLoop.RunUntil(() => Showing(InviteFriends.instance)));
		Assert.True(InviteFriends.instance.GetComponentsInChildren<InviteObj>(false)[1]._invitedLabel.gameObject.activeSelf);
	}
}
