/*
 * Carries the four identity values of a player, reading them from the keyed object in the
 * constructor and writing them back under the same keys in loadUp; the parameterless constructor
 * leaves every field at its default.
 */
using Sfs2X.Entities.Data;

namespace Api
{
	/// <summary>
	/// The smallest profile: who invited the player to a game.
	/// </summary>
	public class ProfileMicro : ApiBase
	{
		public int user_id;
		public string nick;
		public string photo_url;
		public int default_img;

		public ProfileMicro(ISFSObject packObj) : base(packObj)
		{
			this.user_id = _getIntMem("user_id");
			this.nick = _getStrMem("nick");
			this.photo_url = _getStrMem("photo_url");
			this.default_img = _getIntMem("default_img");
		}

		public ProfileMicro()
		{
		}

		protected override void loadUp()
		{
			_putIntMem("user_id", this.user_id);
			_putStrMem("nick", this.nick);
			_putStrMem("photo_url", this.photo_url);
			_putIntMem("default_img", this.default_img);
		}
	}
}
