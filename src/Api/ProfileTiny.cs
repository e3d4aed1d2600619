/*
 * Maps a player's short profile between an SFS object and fields, with an optional nested
 * ProfileLocation that in turn holds an optional Stake. Each nested object is built from its own
 * SFS sub-object on read, and written back through its toSFS on loadUp. When a nested object is
 * absent, its reference stays null and null is put under its key.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    /// <summary>
    /// Where a profile currently is: a status string, the ring table stake if there is one, and a
    /// room id.
    /// </summary>
    public class ProfileLocation : ApiBase
    {
        public string status;
        public Stake ring_table_stake;
        public int room_id;

		public ProfileLocation(ISFSObject packObj) : base(packObj)
		{
			this.status = _getStrMem("status");
			// The stake is read only when the sub-object is present; otherwise ring_table_stake
			// stays null.
			if(this._getObjMem("ring_table_stake") != null)
			{
                ring_table_stake = new Stake(this._getObjMem("ring_table_stake"));
			}
			this.room_id = _getIntMem("room_id");
        }

		public ProfileLocation()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("status", this.status);
			if(this.ring_table_stake != null)
			{
				this._putObjMem("ring_table_stake", ring_table_stake.toSFS());
			}
			else
			{
				// A null stake is put as null under the key, so the write side mirrors the
				// optional read.
				this._putObjMem("ring_table_stake", null);
			}
			
			_putIntMem("room_id", this.room_id);
        }
    }
    /// <summary>
    /// A profile summary with an optional location; the location is decoded through
    /// ProfileLocation, which handles its own optional stake.
    /// </summary>
    public class ProfileTiny : ApiBase
    {
        public int user_id;
        public string nick;
        public string photo_url;
        public int default_img;
        public ProfileLocation location;
        public int new_msg_count;
        public long last_log_in_ago;
        public long friend_status_ago;
        public string friend_type;

		public ProfileTiny(ISFSObject packObj) : base(packObj)
		{
			this.user_id = _getIntMem("user_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
			// The same sub-object is fetched twice: once for the null test and once to build the
			// location.
			if(this._getObjMem("location") != null)
			{
                location = new ProfileLocation(this._getObjMem("location"));
			}
			this.new_msg_count = _getIntMem("new_msg_count");
            this.last_log_in_ago = _getLongMem("last_log_in_ago");
            this.friend_status_ago = _getLongMem("friend_status_ago");
            this.friend_type = _getStrMem("friend_type");
        }

		public ProfileTiny()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("user_id", this.user_id);
			_putStrMem("nick", this.nick);
			_putStrMem("photo_url", this.photo_url);
			_putIntMem("default_img", this.default_img);
			if(this.location != null)
			{
				this._putObjMem("location", this.location.toSFS());
			}
			else
			{
				// Without a location, null is written under the key rather than omitting it.
				this._putObjMem("location", null);
			}
			
			_putIntMem("new_msg_count", this.new_msg_count);
            _putLongMem("last_log_in_ago", this.last_log_in_ago);
            _putLongMem("friend_status_ago", this.friend_status_ago);
            _putStrMem("friend_type", this.friend_type);
        }
	}
}
