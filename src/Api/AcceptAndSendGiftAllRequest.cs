/*
 * Carries no fields: the packet constructor reads nothing and loadUp writes nothing, so the
 * command string "AcceptAndSendGiftAll" alone names the request.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class AcceptAndSendGiftAllRequest : ApiBase
    {
        public AcceptAndSendGiftAllRequest(ISFSObject packObj) : base(packObj) {
        }

        public AcceptAndSendGiftAllRequest() : base() {
        }

        protected override void loadUp() {
        }

        /// <summary>
        /// Static so a caller can match the command without an instance; Cmd returns the same
        /// string.
        /// </summary>
        public static string getCmd() {
            return "AcceptAndSendGiftAll";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
