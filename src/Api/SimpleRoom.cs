/*
 * Maps a room summary between its keyed object and typed fields: six scalars plus a list of seated
 * players, read in the constructor and written back by loadUp under the same keys.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// Lobby summary of one room, as found by FindRoom and pushed by RoomUpdate.
	/// </summary>
	public class SimpleRoom : ApiBase
	{
		public int room_id;
		public bool is_started_tournament;
		public int max_seat;
		public string game_type;
		public string stake_id;
		public string speed;
		public List<SimpleTablePlayer> players = new List<SimpleTablePlayer>();

		public SimpleRoom(ISFSObject packObj) : base(packObj)
		{
			this.room_id = _getIntMem("room_id");
			this.is_started_tournament = _getBoolMem("is_started_tournament");
			this.max_seat = _getIntMem("max_seat");
			this.game_type = _getStrMem("game_type");
			this.stake_id = _getStrMem("stake_id");
			this.speed = _getStrMem("speed");
			this.players = _get_players("players");
		}

		public SimpleRoom()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("room_id", this.room_id);
			_putBoolMem("is_started_tournament", this.is_started_tournament);
			_putIntMem("max_seat", this.max_seat);
			_putStrMem("game_type", this.game_type);
			_putStrMem("stake_id", this.stake_id);
			_putStrMem("speed", this.speed);
			_put_players("players", this.players);
		}

		/// <summary>
		/// Appends one SimpleTablePlayer per array element to the field's own list and returns that
		/// list, so a room with no players array ends with an empty list rather than null.
		/// </summary>
		private List<SimpleTablePlayer> _get_players(string key)
		{
			ISFSArray arr = this._packObj.GetSFSArray(key);
			if(arr == null)
			{
				return players;
			}
			for(int i = 0; i < arr.Count; i++)
			{
				players.Add(new SimpleTablePlayer(arr.GetSFSObject(i)));
			}
			return players;
		}

		/// <summary>
		/// Builds a new array from the list on every call; an empty list writes an empty array.
		/// </summary>
		private void _put_players(string key, List<SimpleTablePlayer> arr)
		{
			ISFSArray sfsArr = new SFSArray();
			for(int i = 0; i < arr.Count; i++)
			{
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			this._packObj.PutSFSArray(key, sfsArr);
		}
	}
}
