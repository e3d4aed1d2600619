/*
 * Decodes and encodes the reply to "AcceptAndSendGiftAll": a result object, a list of opened gifts
 * and a player. The packet constructor wraps each nested object only when its key yields one, and
 * fills the list from an SFS array. loadUp reverses this, writing each field back through the base
 * put helpers. It uses the same command string as the request.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Api
{
    public class AcceptAndSendGiftAllResponse : ApiBase
    {
        public ResultObj result;
        /// <summary>
        /// Starts as an empty list, so a reply without the array still yields an empty, non-null
        /// list.
        /// </summary>
        public List<GiftOpen> open_results = new List<GiftOpen>();
        public Player player;

        public AcceptAndSendGiftAllResponse(ISFSObject packObj) : base(packObj) {
            // A nested object stays null when its key is absent.
            if (_getObjMem("result") != null) {
                result = new ResultObj(_getObjMem("result"));
            }
            open_results = _get_open_results("open_results");
            if (_getObjMem("player") != null) {
                player = new Player(_getObjMem("player"));
            }
        }

        public AcceptAndSendGiftAllResponse() : base() {
        }

        protected override void loadUp() {
            if (result != null) {
                _putObjMem("result", result.toSFS());
            } else {
                _putObjMem("result", null);
            }
            _put_open_results("open_results", open_results);
            if (player != null) {
                _putObjMem("player", player.toSFS());
            } else {
                _putObjMem("player", null);
            }
        }

        /// <summary>
        /// Appends to the field's own list and returns that same instance. Field initializers run
        /// before the constructor body, so the list starts empty. Example: a two-element array
        /// yields two GiftOpen entries in array order.
        /// </summary>
        private List<GiftOpen> _get_open_results(string key) {
            ISFSArray arr = _packObj.GetSFSArray(key);
            if (arr == null) {
                return open_results;
            }

            for (int i = 0; i < arr.Count; i++) {
                open_results.Add(new GiftOpen(arr.GetSFSObject(i)));
            }

            return open_results;
        }

        private void _put_open_results(string key, List<GiftOpen> arr) {
            // Builds a fresh array on each call, so the key is written even for an empty list; a
            // null list throws at arr.Count.
            ISFSArray sfsArr = new SFSArray();
            for (int i = 0; i < arr.Count; i++) {
                sfsArr.AddSFSObject(arr[i].toSFS());
            }
            _packObj.PutSFSArray(key, sfsArr);
        }

        public static string getCmd() {
            return "AcceptAndSendGiftAll";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
