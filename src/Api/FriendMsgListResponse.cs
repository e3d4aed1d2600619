/*
 * Reply to "FriendMsgList" that pairs a small profile, prof, with a list of FriendMsg entries. The
 * constructor wraps prof only when present and builds the list from an SFS array. loadUp writes
 * prof, or null, and then a fresh array of the messages.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Api
{
    public class FriendMsgListResponse : ApiBase
    {
        public ProfileTiny prof;
        /// <summary>
        /// Starts empty, so a reply without the array still gives a usable list.
        /// </summary>
        public List<FriendMsg> msg_list = new List<FriendMsg>();

        public FriendMsgListResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("prof") != null) {
                prof = new ProfileTiny(_getObjMem("prof"));
            }
            msg_list = _get_msg_list("msg_list");
        }

        public FriendMsgListResponse() : base() {
        }

        protected override void loadUp() {
            if (prof != null) {
                _putObjMem("prof", prof.toSFS());
            } else {
                _putObjMem("prof", null);
            }
            _put_msg_list("msg_list", msg_list);
        }

        /// <summary>
        /// Appends into the field's list and returns that same instance. Example: an array of three
        /// objects gives three FriendMsg entries in array order.
        /// </summary>
        private List<FriendMsg> _get_msg_list(string key) {
            ISFSArray arr = _packObj.GetSFSArray(key);
            if (arr == null) {
                return msg_list;
            }

            for (int i = 0; i < arr.Count; i++) {
                msg_list.Add(new FriendMsg(arr.GetSFSObject(i)));
            }

            return msg_list;
        }

        /// <summary>
        /// A null list throws here; an empty list writes an empty array.
        /// </summary>
        private void _put_msg_list(string key, List<FriendMsg> arr) {
            ISFSArray sfsArr = new SFSArray();
            for (int i = 0; i < arr.Count; i++) {
                sfsArr.AddSFSObject(arr[i].toSFS());
            }
            _packObj.PutSFSArray(key, sfsArr);
        }

        public static string getCmd() {
            return "FriendMsgList";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
