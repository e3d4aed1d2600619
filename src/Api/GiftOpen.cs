using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// What an opened gift gave: item_type ("chip" or another item) and how many.
	/// </summary>
	public class GiftOpen : ApiBase
	{
		public string item_type;
		public long item_count;

		public GiftOpen(ISFSObject packObj) : base(packObj)
		{
			this.item_type = _getStrMem("item_type");
			this.item_count = _getLongMem("item_count");
		}

		public GiftOpen()
		{
		}

		protected override void loadUp()
		{
			_putStrMem("item_type", this.item_type);
			_putLongMem("item_count", this.item_count);
		}
	}
}
