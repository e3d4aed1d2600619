/*
 * Names the quest to reset by its string quest_id for "ResetQuest". The packet constructor reads
 * it and loadUp writes it under the same key.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class ResetQuestRequest : ApiBase
    {
        public string quest_id;

        public ResetQuestRequest(ISFSObject packObj) : base(packObj) {
            quest_id = _getStrMem("quest_id");
        }

        public ResetQuestRequest() : base() {
        }

        protected override void loadUp() {
            _putStrMem("quest_id", quest_id);
        }

        public static string getCmd() {
            return "ResetQuest";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
