/*
 * Reply to "RegisterReferral" with a result, a chip reward held as long, a diamond reward held as
 * int, and the player. The constructor wraps result and player only when present and reads the two
 * rewards directly. loadUp writes all four in the same order, with null for an unset object.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class RegisterReferralResponse : ApiBase
    {
        public ResultObj result;
        /// <summary>
        /// The two rewards have different widths, so they go through the long and int helpers
        /// respectively.
        /// </summary>
        public long chip_reward;
        public int diamond_reward;
        public Player player;

        public RegisterReferralResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("result") != null) {
                result = new ResultObj(_getObjMem("result"));
            }
            chip_reward = _getLongMem("chip_reward");
            diamond_reward = _getIntMem("diamond_reward");
            if (_getObjMem("player") != null) {
                player = new Player(_getObjMem("player"));
            }
        }

        public RegisterReferralResponse() : base() {
        }

        protected override void loadUp() {
            if (result != null) {
                _putObjMem("result", result.toSFS());
            } else {
                _putObjMem("result", null);
            }
            _putLongMem("chip_reward", chip_reward);
            _putIntMem("diamond_reward", diamond_reward);
            if (player != null) {
                _putObjMem("player", player.toSFS());
            } else {
                _putObjMem("player", null);
            }
        }

        public static string getCmd() {
            return "RegisterReferral";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
