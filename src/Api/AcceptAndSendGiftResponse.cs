/*
 * Reply to "AcceptAndSendGift" holding a result, a single opened gift and a player. Each nested
 * object is built only when its key yields a non-null SFS object, so any of the three can be null.
 * loadUp writes all three keys back in the same order and passes null for a field left unset.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class AcceptAndSendGiftResponse : ApiBase
    {
        public ResultObj result;
        public GiftOpen open;
        public Player player;

        public AcceptAndSendGiftResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("result") != null) {
                result = new ResultObj(_getObjMem("result"));
            }
            if (_getObjMem("open") != null) {
                open = new GiftOpen(_getObjMem("open"));
            }
            if (_getObjMem("player") != null) {
                player = new Player(_getObjMem("player"));
            }
        }

        public AcceptAndSendGiftResponse() : base() {
        }

        /// <summary>
        /// Writes null rather than omitting the key; what that does to the packet is up to
        /// _putObjMem.
        /// </summary>
        protected override void loadUp() {
            if (result != null) {
                _putObjMem("result", result.toSFS());
            } else {
                _putObjMem("result", null);
            }
            if (open != null) {
                _putObjMem("open", open.toSFS());
            } else {
                _putObjMem("open", null);
            }
            if (player != null) {
                _putObjMem("player", player.toSFS());
            } else {
                _putObjMem("player", null);
            }
        }

        public static string getCmd() {
            return "AcceptAndSendGift";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
