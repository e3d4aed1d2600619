/*
 * An empty reply for "LeaveRoom": nothing is read from the packet and loadUp writes nothing, so
 * only the command string carries meaning.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class LeaveRoomResponse : ApiBase
    {
        public LeaveRoomResponse(ISFSObject packObj) : base(packObj) {
        }

        public LeaveRoomResponse() : base() {
        }

        protected override void loadUp() {
        }

        public static string getCmd() {
            return "LeaveRoom";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
