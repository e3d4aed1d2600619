/*
 * Sends msg to the user given by to_user_id under "SendFriendMsg". The packet constructor reads
 * the int and then the string, and loadUp writes them back under the same keys.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class SendFriendMsgRequest : ApiBase
    {
        public int to_user_id;
        public string msg;

        public SendFriendMsgRequest(ISFSObject packObj) : base(packObj) {
            to_user_id = _getIntMem("to_user_id");
            msg = _getStrMem("msg");
        }

        public SendFriendMsgRequest() : base() {
        }

        protected override void loadUp() {
            _putIntMem("to_user_id", to_user_id);
            _putStrMem("msg", msg);
        }

        public static string getCmd() {
            return "SendFriendMsg";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
