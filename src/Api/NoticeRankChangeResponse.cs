/*
 * Carries a rank change as two ints, prev_rank and new_rank, under "NoticeRankChange". The packet
 * constructor reads them and loadUp writes them back under the same keys. Nothing here checks how
 * the two relate.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class NoticeRankChangeResponse : ApiBase
    {
        public int prev_rank;
        public int new_rank;

        public NoticeRankChangeResponse(ISFSObject packObj) : base(packObj) {
            prev_rank = _getIntMem("prev_rank");
            new_rank = _getIntMem("new_rank");
        }

        public NoticeRankChangeResponse() : base() {
        }

        protected override void loadUp() {
            _putIntMem("prev_rank", prev_rank);
            _putIntMem("new_rank", new_rank);
        }

        public static string getCmd() {
            return "NoticeRankChange";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
