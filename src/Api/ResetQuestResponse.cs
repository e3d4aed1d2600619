/*
 * Reply to "ResetQuest": a result, the quest_id string, the Quest object and reset_count_left. The
 * constructor wraps result and quest only when present, so both can be null, while quest_id and
 * the count are read directly. loadUp writes the four fields back in the same order and passes
 * null for an unset object.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class ResetQuestResponse : ApiBase
    {
        public ResultObj result;
        /// <summary>
        /// Read as its own key, so it is available even when the quest object is absent.
        /// </summary>
        public string quest_id;
        public Quest quest;
        public int reset_count_left;

        public ResetQuestResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("result") != null) {
                result = new ResultObj(_getObjMem("result"));
            }
            quest_id = _getStrMem("quest_id");
            if (_getObjMem("quest") != null) {
                quest = new Quest(_getObjMem("quest"));
            }
            reset_count_left = _getIntMem("reset_count_left");
        }

        public ResetQuestResponse() : base() {
        }

        protected override void loadUp() {
            if (result != null) {
                _putObjMem("result", result.toSFS());
            } else {
                _putObjMem("result", null);
            }
            _putStrMem("quest_id", quest_id);
            if (quest != null) {
                _putObjMem("quest", quest.toSFS());
            } else {
                _putObjMem("quest", null);
            }
            _putIntMem("reset_count_left", reset_count_left);
        }

        public static string getCmd() {
            return "ResetQuest";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
