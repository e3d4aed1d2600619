using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Find a room: FindRoom with the server's rooms (six of each type, then an add, an update and a
/// delete), a seat tap to the table; then the pickers, no rooms, exit; and the card recycling rules.</summary>
public class FindRoomTests
{
	static FindRoom Open()
	{
		ServerFixture.InLobby();
		SceneManager.LoadScene("FindRoom");
		EngineLoop.Run(2);
		return FindRoom._instance;
	}

	// Find, then until the rooms held are those given: the answer and the updates after it, each applied when its line is in.
	static void Find(FindRoom f, params int[] rooms)
	{
		System.Collections.Generic.List<Api.SimpleRoom> before = PlayerManager.Instance._rooms;
		EngineLoop.Run(7);
		f.OnButton(new GameObject("Find"));
		Assert.True(EngineLoop.RunUntil(() => PlayerManager.Instance._rooms != before && (PlayerManager.Instance._roomsUpdate == null || PlayerManager.Instance._roomsUpdate.Count == 0)
			&& PlayerManager.Instance._rooms.Select(r => r.room_id).OrderBy(i => i).SequenceEqual(rooms)));
		EngineLoop.Run(2);
	}

	// The first search: six rooms, then 107 added, 101 updated, 106 deleted.
	static readonly int[] FirstRooms = { 101, 102, 103, 104, 105, 107 };

	static RoomPref[] Shown(FindRoom f) => Enumerable.Range(0, f._curRpTotal).Select(i => f._rp[(f._curRpFirst + i) % f._rp.Length]).ToArray();

	[Fact]
	public void Find_ShowsTheServersRooms_FollowsUpdates_ASeatJoinsTheTable()
	{
		FindRoom f = Open();
		Assert.True(f._lbNoTable.gameObject.activeSelf);
		Find(f, FirstRooms);

		// 101 has one player left; five cards show the first five.
		Assert.Single(PlayerManager.Instance._rooms.First(r => r.room_id == 101).players);
		Assert.False(f._lbNoTable.gameObject.activeSelf);
		Assert.Equal(5, f._curRpTotal);
		foreach (RoomPref rp in Shown(f))
		{
			Assert.Same(PlayerManager.Instance._rooms[rp._rooms_idx], rp._data);
			Assert.Equal(rp._data.game_type == "ring_table" ? "Ring Table" : "Sit & Go", rp._lbRoomType.text);
			Assert.Equal("" + rp._data.max_seat, rp._lbPlayer.text);
		}
		RoomPref card = Shown(f).First(rp => rp._data.players.Count > 0);
		Api.SimpleTablePlayer sp = card._data.players[0];
		Nick_Bottom[] nicks = card._data.max_seat == 5 ? card._nick5 : card._nick9;
		int slot = (sp.seat_id - 2 + card._data.max_seat) % card._data.max_seat;
		Assert.Equal(sp.nick, nicks[slot]._nick.text);

		// A pushed sit-n-go room is added.
		ServerFixture.Servers.Game.Push("RoomUpdate", "{\"room\": {\"room_id\": 120, \"max_seat\": 5, \"game_type\": \"sit_n_go\", \"stake_id\": \"1\", \"speed\": \"normal\", \"players\": []}}");
		Assert.True(EngineLoop.RunUntil(() => PlayerManager.Instance._rooms.Any(r => r.room_id == 120)));

		RoomPref first = f._rp[f._curRpFirst];
		PlayerObj seat = (first._data.max_seat == 5 ? first._playerObj5 : first._playerObj9).First(p => p._playBG.gameObject.activeSelf);
		EngineLoop.Run(7);
		seat.OnButton(new GameObject("PlayBG"));
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Game" && Game._instance != null));
	}

	[Fact]
	public void Pickers_FilterTheSearchAndUpdates_NoRoomsShowsNoTable_ExitReturnsToTheLobby()
	{
		FindRoom f = Open();
		Find(f, FirstRooms);
		f.OnCenterGameType(new GameObject("RingTable"));
		f.OnCenterRingTable(f._lbRingTableOption[0].gameObject);
		f.OnCenterPlayers(new GameObject("P5"));
		f.OnCenterSpeed(new GameObject("Normal"));
		Assert.Equal("$100/200", f._lbStakesSel.text);
		// The second search: rooms 101 and 108; the sit-n-go room pushed after it doesn't pass the filter.
		Find(f, 101, 108);
		Assert.Equal(2, f._curRpTotal);

		// The third: none.
		Find(f);
		Assert.Equal(0, f._curRpTotal);
		Assert.True(f._lbNoTable.gameObject.activeSelf);

		EngineLoop.Run(7);
		f.OnExit();
		Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby" && Lobby._instance != null));
		Assert.Empty(PlayerManager.Instance._rooms);
	}

	[Fact]
	public void Cards_RecycleAtTheEdges_AndADeletedRoomShiftsTheCardsFromItsSlot()
	{
		FindRoom f = Open();
		Find(f, FirstRooms);
		// The cards laid out afresh from the rooms held (the updates moved them at random places of the shuffled list).
		f.SetData();
		Assert.Equal(0, f._curRpFirst);
		Assert.Equal(4, f._curRpLast);

		// Scrolled right: the leftmost card goes past the last one and shows room 5; first/last wrap round the ring.
		float lastX = f._rp[4].transform.localPosition.x;
		f.CheckMoveRoom(1);
		Assert.Equal(1, f._curRpFirst);
		Assert.Equal(0, f._curRpLast);
		Assert.Equal(5, f._rp[0]._rooms_idx);
		Assert.Equal(lastX + f._gridRoom.cellWidth, f._rp[0].transform.localPosition.x);
		// At the end of the list nothing moves.
		f.CheckMoveRoom(1);
		Assert.Equal(1, f._curRpFirst);
		// Back left: the card comes back to the front with room 0.
		f.CheckMoveRoom(-1);
		Assert.Equal(0, f._curRpFirst);
		Assert.Equal(4, f._curRpLast);
		Assert.Equal(0, f._rp[0]._rooms_idx);

		// Deleting the room in slot 3 (right of the centre): slots 3 and 4 take the rooms after it.
		Assert.Equal(3, f.GetRemovePos(3));
		Assert.Equal(-1, f.GetRemovePos(5));
		Api.SimpleRoom gone = PlayerManager.Instance._rooms[3], next = PlayerManager.Instance._rooms[4], last = PlayerManager.Instance._rooms[5];
		f.DeleteRoom(gone);
		Assert.Equal(5, PlayerManager.Instance._rooms.Count);
		Assert.Same(next, f._rp[3]._data);
		Assert.Same(last, f._rp[4]._data);
		Assert.Equal(5, f._curRpTotal);
		Assert.DoesNotContain(Shown(f), rp => rp._room_id == gone.room_id);
	}
}
