/*
 * Names the user to remove by the int target_user_id for "Unfriend". The packet constructor reads
 * it and loadUp writes it under the same key.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class UnfriendRequest : ApiBase
    {
        public int target_user_id;

        public UnfriendRequest(ISFSObject packObj) : base(packObj) {
            target_user_id = _getIntMem("target_user_id");
        }

        /// <summary>
        /// Leaves target_user_id at 0 until it is set.
        /// </summary>
        public UnfriendRequest() : base() {
        }

        protected override void loadUp() {
            _putIntMem("target_user_id", target_user_id);
        }

        public static string getCmd() {
            return "Unfriend";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
