/*
 * Reply to "DepoBoxList" holding a list of Depo entries and the friend_gift_left count. The packet
 * constructor fills the list from an SFS array and then reads the count. loadUp writes both back
 * in the same order.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Api
{
    public class DepoBoxListResponse : ApiBase
    {
        public int friend_gift_left;
        public List<Depo> depo_list = new List<Depo>();

        public DepoBoxListResponse(ISFSObject packObj) : base(packObj) {
            depo_list = _get_depo_list("depo_list");
            friend_gift_left = _getIntMem("friend_gift_left");
        }

        public DepoBoxListResponse() : base() {
        }

        protected override void loadUp() {
            _put_depo_list("depo_list", depo_list);
            _putIntMem("friend_gift_left", friend_gift_left);
        }

        /// <summary>
        /// Adds to the empty list set by the field initializer and returns it, so a missing array
        /// leaves the list empty rather than null.
        /// </summary>
        private List<Depo> _get_depo_list(string key) {
            ISFSArray arr = _packObj.GetSFSArray(key);
            if (arr == null) {
                return depo_list;
            }

            for (int i = 0; i < arr.Count; i++) {
                depo_list.Add(new Depo(arr.GetSFSObject(i)));
            }

            return depo_list;
        }

        /// <summary>
        /// Always writes a new array, which is empty for an empty list; a null list throws at
        /// arr.Count.
        /// </summary>
        private void _put_depo_list(string key, List<Depo> arr) {
            ISFSArray sfsArr = new SFSArray();
            for (int i = 0; i < arr.Count; i++) {
                sfsArr.AddSFSObject(arr[i].toSFS());
            }
            _packObj.PutSFSArray(key, sfsArr);
        }

        public static string getCmd() {
            return "DepoBoxList";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
