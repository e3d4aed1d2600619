/*
 * Names one friend by the int friend_user_id for "ResetUnreadMsg". The packet constructor reads it
 * and loadUp writes it back. The parameterless constructor leaves it at 0 until it is set.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class ResetUnreadMsgRequest : ApiBase
    {
        public int friend_user_id;

        public ResetUnreadMsgRequest(ISFSObject packObj) : base(packObj) {
            friend_user_id = _getIntMem("friend_user_id");
        }

        public ResetUnreadMsgRequest() : base() {
        }

        protected override void loadUp() {
            _putIntMem("friend_user_id", friend_user_id);
        }

        public static string getCmd() {
            return "ResetUnreadMsg";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
