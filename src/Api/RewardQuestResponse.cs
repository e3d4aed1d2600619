/*
 * Reply to "RewardQuest" with four nested objects: result, quest, reward and player. The packet
 * constructor wraps each only when its key yields an object, so any of them can stay null. loadUp
 * writes all four back in the same order and passes null for an unset one rather than skipping its
 * key.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class RewardQuestResponse : ApiBase
    {
        public ResultObj result;
        public Quest quest;
        public Reward reward;
        public Player player;

        /// <summary>
        /// Each present object is fetched twice, once for the test and once for the wrap.
        /// </summary>
        public RewardQuestResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("result") != null) {
                result = new ResultObj(_getObjMem("result"));
            }
            if (_getObjMem("quest") != null) {
                quest = new Quest(_getObjMem("quest"));
            }
            if (_getObjMem("reward") != null) {
                reward = new Reward(_getObjMem("reward"));
            }
            if (_getObjMem("player") != null) {
                player = new Player(_getObjMem("player"));
            }
        }

        public RewardQuestResponse() : base() {
        }

        /// <summary>
        /// The order of writes matches the read order in the constructor.
        /// </summary>
        protected override void loadUp() {
            if (result != null) {
                _putObjMem("result", result.toSFS());
            } else {
                _putObjMem("result", null);
            }
            if (quest != null) {
                _putObjMem("quest", quest.toSFS());
            } else {
                _putObjMem("quest", null);
            }
            if (reward != null) {
                _putObjMem("reward", reward.toSFS());
            } else {
                _putObjMem("reward", null);
            }
            if (player != null) {
                _putObjMem("player", player.toSFS());
            } else {
                _putObjMem("player", null);
            }
        }

        public static string getCmd() {
            return "RewardQuest";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
