/*
 * Carries one Quest under "NoticeQuestComplete". The constructor wraps the quest object only when
 * the packet has one and leaves the field null otherwise. loadUp writes it back, or writes null.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class NoticeQuestCompleteResponse : ApiBase
    {
        public Quest quest;

        public NoticeQuestCompleteResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("quest") != null) {
                quest = new Quest(_getObjMem("quest"));
            }
        }

        public NoticeQuestCompleteResponse() : base() {
        }

        /// <summary>
        /// Null goes through _putObjMem rather than skipping the key.
        /// </summary>
        protected override void loadUp() {
            if (quest != null) {
                _putObjMem("quest", quest.toSFS());
            } else {
                _putObjMem("quest", null);
            }
        }

        public static string getCmd() {
            return "NoticeQuestComplete";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
