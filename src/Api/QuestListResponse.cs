/*
 * Reply to "QuestList" with a list of Quest entries plus reset_count_left and reset_count_max. The
 * constructor builds the list from an SFS array and then reads the two ints. loadUp writes the
 * list first and the counts after. Nothing here checks that the left count stays within the max.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;

namespace Api
{
    public class QuestListResponse : ApiBase
    {
        public int reset_count_left;
        public int reset_count_max;
        /// <summary>
        /// Empty by default, so a missing array yields an empty list.
        /// </summary>
        public List<Quest> quest_list = new List<Quest>();

        public QuestListResponse(ISFSObject packObj) : base(packObj) {
            quest_list = _get_quest_list("quest_list");
            reset_count_left = _getIntMem("reset_count_left");
            reset_count_max = _getIntMem("reset_count_max");
        }

        public QuestListResponse() : base() {
        }

        protected override void loadUp() {
            _put_quest_list("quest_list", quest_list);
            _putIntMem("reset_count_left", reset_count_left);
            _putIntMem("reset_count_max", reset_count_max);
        }

        /// <summary>
        /// Appends each array element as a Quest to the field's list and returns it, so the
        /// constructor's assignment stores the same instance.
        /// </summary>
        private List<Quest> _get_quest_list(string key) {
            ISFSArray arr = _packObj.GetSFSArray(key);
            if (arr == null) {
                return quest_list;
            }

            for (int i = 0; i < arr.Count; i++) {
                quest_list.Add(new Quest(arr.GetSFSObject(i)));
            }

            return quest_list;
        }

        /// <summary>
        /// Always writes a fresh array, even for an empty list.
        /// </summary>
        private void _put_quest_list(string key, List<Quest> arr) {
            ISFSArray sfsArr = new SFSArray();
            for (int i = 0; i < arr.Count; i++) {
                sfsArr.AddSFSObject(arr[i].toSFS());
            }
            _packObj.PutSFSArray(key, sfsArr);
        }

        public static string getCmd() {
            return "QuestList";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
