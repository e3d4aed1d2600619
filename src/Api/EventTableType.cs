/*
 * Carries the description of one event table between an SFS object and public fields. The packet
 * constructor reads each field by key through the ApiBase getters, and loadUp writes the same
 * fields back under the same keys. Every field except event_ends_in is handled as a string. The
 * parameterless constructor leaves all fields at their defaults so a caller can fill them before
 * writing.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class EventTableType : ApiBase
    {
        public string event_id;
        public string code;
        public string table_type;
        public string label;
        public string title;
        public string desc;
        public string desc_short;
        public string stake_condition;
        public int event_ends_in;
        public string asset_code;
		public string help_url;
		public string week_days;
		public string img_url;
		/// <summary>
		/// seat_count and speed are strings here, not numbers, so a caller must parse them before
		/// doing arithmetic.
		/// </summary>
		public string seat_count;
		public string speed;

        public EventTableType(ISFSObject packObj) : base(packObj)
        {
            this.event_id = _getStrMem("event_id");
            this.code = _getStrMem("code");
            this.table_type = _getStrMem("table_type");
            this.label = _getStrMem("label");
            this.title = _getStrMem("title");
            this.desc = _getStrMem("desc");
            this.desc_short = _getStrMem("desc_short");
            this.stake_condition = _getStrMem("stake_condition");
            // The only integer member, so its getter and the _putIntMem call in loadUp must keep
            // the same type for the key to round-trip.
            this.event_ends_in = _getIntMem("event_ends_in");
            this.asset_code = _getStrMem("asset_code");
            this.help_url = _getStrMem("help_url");
            this.week_days = _getStrMem("week_days");
            this.img_url = _getStrMem("img_url");
            this.seat_count = _getStrMem("seat_count");
            this.speed = _getStrMem("speed");
        }

        /// <summary>
        /// Leaves every string null and event_ends_in zero until the caller assigns them.
        /// </summary>
        public EventTableType() { }

        protected override void loadUp()
        {
            _putStrMem("event_id", event_id);
            _putStrMem("code", code);
            _putStrMem("table_type", table_type);
            _putStrMem("label", label);
            _putStrMem("title", title);
            _putStrMem("desc", desc);
            _putStrMem("desc_short", desc_short);
            _putStrMem("stake_condition", stake_condition);
            _putIntMem("event_ends_in", event_ends_in);
            _putStrMem("asset_code", asset_code);
            _putStrMem("help_url", help_url);
            _putStrMem("week_days", week_days);
            _putStrMem("img_url", img_url);
            _putStrMem("seat_count", seat_count);
            _putStrMem("speed", speed);
        }
    }
}
