using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// One gift waiting in the gift box: who sent it, what it holds, and how long ago it came. depo_id is
	/// what AcceptAndSendGift sends back.
	/// </summary>
	public class Depo : ApiBase
	{
		public long depo_id;
		public int sender_id;
		public string nick;
		public string photo_url;
		public int default_img;
		public string item_type;
		public long item_count;
		public long sent_ago;

		public Depo(ISFSObject packObj) : base(packObj)
		{
			this.depo_id = _getLongMem("depo_id");
			this.sender_id = _getIntMem("sender_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
			this.item_type = _getStrMem("item_type");
			this.item_count = _getLongMem("item_count");
			this.sent_ago = _getLongMem("sent_ago");
		}

		public Depo()
		{
		}

		protected override void loadUp()
		{
			_putLongMem("depo_id", this.depo_id);
			_putIntMem("sender_id", this.sender_id);
			_putStrMem("nick", this.nick);
			_putStrMem("photo_url", this.photo_url);
			_putIntMem("default_img", this.default_img);
			_putStrMem("item_type", this.item_type);
			_putLongMem("item_count", this.item_count);
			_putLongMem("sent_ago", this.sent_ago);
		}
	}
}
