/*
 * Names one deposit by its long depo_id for "AcceptAndSendGift"; the packet constructor reads it
 * and loadUp writes it back under the same key.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class AcceptAndSendGiftRequest : ApiBase
    {
        public long depo_id;

        public AcceptAndSendGiftRequest(ISFSObject packObj) : base(packObj) {
            depo_id = _getLongMem("depo_id");
        }

        /// <summary>
        /// Leaves depo_id at 0 until the caller sets it.
        /// </summary>
        public AcceptAndSendGiftRequest() : base() {
        }

        protected override void loadUp() {
            _putLongMem("depo_id", depo_id);
        }

        public static string getCmd() {
            return "AcceptAndSendGift";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
