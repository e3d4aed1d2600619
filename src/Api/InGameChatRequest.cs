/*
 * Sends one chat line, msg, under "InGameChat". The packet constructor reads it and loadUp writes
 * it back under the same key.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class InGameChatRequest : ApiBase
    {
        public string msg;

        public InGameChatRequest(ISFSObject packObj) : base(packObj) {
            msg = _getStrMem("msg");
        }

        public InGameChatRequest() : base() {
        }

        protected override void loadUp() {
            _putStrMem("msg", msg);
        }

        public static string getCmd() {
            return "InGameChat";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
