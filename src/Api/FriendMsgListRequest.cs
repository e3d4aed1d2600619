/*
 * Asks for friend messages under "FriendMsgList". friend_user_id, msg_count and last_msg_idx
 * travel as int, int and long under keys of the same names. The packet constructor reads them and
 * loadUp writes them back.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class FriendMsgListRequest : ApiBase
    {
        public int friend_user_id;
        public int msg_count;
        public long last_msg_idx;

        public FriendMsgListRequest(ISFSObject packObj) : base(packObj) {
            friend_user_id = _getIntMem("friend_user_id");
            msg_count = _getIntMem("msg_count");
            last_msg_idx = _getLongMem("last_msg_idx");
        }

        /// <summary>
        /// All three fields stay 0 until the caller sets them.
        /// </summary>
        public FriendMsgListRequest() : base() {
        }

        protected override void loadUp() {
            _putIntMem("friend_user_id", friend_user_id);
            _putIntMem("msg_count", msg_count);
            _putLongMem("last_msg_idx", last_msg_idx);
        }

        public static string getCmd() {
            return "FriendMsgList";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
