/*
 * Carries one ranking row: the constructor reads rank, identity, league points and chips from the
 * keyed object, and loadUp writes them back under the same keys.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// One row of the league ranking.
	/// </summary>
	public class Ranker : ApiBase
	{
		public int rank;
		public int user_id;
		public string nick;
		public string photo_url;
		public int default_img;
		/// <summary>
		/// league_point and chip are longs, read and written with the long accessors in both
		/// directions.
		/// </summary>
		public long league_point;
		public long chip;

		public Ranker(ISFSObject packObj) : base(packObj)
		{
			this.rank = _getIntMem("rank");
			this.user_id = _getIntMem("user_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
			this.league_point = _getLongMem("league_point");
			this.chip = _getLongMem("chip");
		}

		public Ranker()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("rank", this.rank);
			_putIntMem("user_id", this.user_id);
			_putStrMem("nick", this.nick);
			_putStrMem("photo_url", this.photo_url);
			_putIntMem("default_img", this.default_img);
			_putLongMem("league_point", this.league_point);
			_putLongMem("chip", this.chip);
		}
	}
}
