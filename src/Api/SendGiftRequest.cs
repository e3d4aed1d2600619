/*
 * Names the recipients for "SendGift" as an int array, friend_user_ids. The packet constructor
 * reads it and loadUp writes it back through the base array helpers.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class SendGiftRequest : ApiBase
    {
        public int[] friend_user_ids;

        public SendGiftRequest(ISFSObject packObj) : base(packObj) {
            friend_user_ids = _getIntArrMem("friend_user_ids");
        }

        /// <summary>
        /// The array stays null until a caller assigns it.
        /// </summary>
        public SendGiftRequest() : base() {
        }

        protected override void loadUp() {
            _putIntArrMem("friend_user_ids", friend_user_ids);
        }

        public static string getCmd() {
            return "SendGift";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
