/*
 * An empty request for "DepoBoxList": neither constructor reads fields, and loadUp adds nothing to
 * the packet.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class DepoBoxListRequest : ApiBase
    {
        public DepoBoxListRequest(ISFSObject packObj) : base(packObj) {
        }

        public DepoBoxListRequest() : base() {
        }

        protected override void loadUp() {
        }

        public static string getCmd() {
            return "DepoBoxList";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
