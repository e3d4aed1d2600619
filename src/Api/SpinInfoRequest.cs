/*
 * An empty request for "SpinInfo": no fields are read from the packet, and loadUp writes nothing.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class SpinInfoRequest : ApiBase
    {
        public SpinInfoRequest(ISFSObject packObj) : base(packObj) {
        }

        public SpinInfoRequest() : base() {
        }

        protected override void loadUp() {
        }

        public static string getCmd() {
            return "SpinInfo";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
