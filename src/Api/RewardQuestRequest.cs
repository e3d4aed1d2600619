/*
 * Names one quest by its string quest_id for "RewardQuest". The packet constructor reads it and
 * loadUp writes it back under the same key.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class RewardQuestRequest : ApiBase
    {
        public string quest_id;

        public RewardQuestRequest(ISFSObject packObj) : base(packObj) {
            quest_id = _getStrMem("quest_id");
        }

        public RewardQuestRequest() : base() {
        }

        protected override void loadUp() {
            _putStrMem("quest_id", quest_id);
        }

        public static string getCmd() {
            return "RewardQuest";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
