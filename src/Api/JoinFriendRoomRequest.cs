/*
 * Names a friend by friend_user_id for "JoinFriendRoom". One constructor reads the int from the
 * packet and loadUp writes it back. The parameterless constructor leaves it at 0 until it is set.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class JoinFriendRoomRequest : ApiBase
    {
        public int friend_user_id;

        public JoinFriendRoomRequest(ISFSObject packObj) : base(packObj) {
            friend_user_id = _getIntMem("friend_user_id");
        }

        public JoinFriendRoomRequest() : base() {
        }

        protected override void loadUp() {
            _putIntMem("friend_user_id", friend_user_id);
        }

        public static string getCmd() {
            return "JoinFriendRoom";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
