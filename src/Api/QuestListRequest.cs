/*
 * An empty request for "QuestList": there are no fields, nothing is read from the packet, and
 * loadUp adds nothing.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class QuestListRequest : ApiBase
    {
        public QuestListRequest(ISFSObject packObj) : base(packObj) {
        }

        public QuestListRequest() : base() {
        }

        protected override void loadUp() {
        }

        public static string getCmd() {
            return "QuestList";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
