/*
 * Reply to "ChangeNick" with a result object and the player. Each is wrapped only when present in
 * the packet. loadUp writes both back and sends null for a field left unset, so a round trip keeps
 * the same keys.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class ChangeNickResponse : ApiBase
    {
        public ResultObj result;
        public Player player;

        /// <summary>
        /// Each key is fetched twice, once for the null test and once for the wrap.
        /// </summary>
        public ChangeNickResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("result") != null) {
                result = new ResultObj(_getObjMem("result"));
            }
            if (_getObjMem("player") != null) {
                player = new Player(_getObjMem("player"));
            }
        }

        public ChangeNickResponse() : base() {
        }

        protected override void loadUp() {
            if (result != null) {
                _putObjMem("result", result.toSFS());
            } else {
                _putObjMem("result", null);
            }
            if (player != null) {
                _putObjMem("player", player.toSFS());
            } else {
                _putObjMem("player", null);
            }
        }

        public static string getCmd() {
            return "ChangeNick";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
