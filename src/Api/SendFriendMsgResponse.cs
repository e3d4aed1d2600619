/*
 * A message under "SendFriendMsg" with friend_user_id, sender_nick, default_img, photo_url and a
 * nested FriendMsg. The constructor reads the four plain fields and wraps friend_msg only when
 * present. loadUp writes all five back. Unlike the request, it names the user as friend_user_id
 * rather than to_user_id.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class SendFriendMsgResponse : ApiBase
    {
        public int friend_user_id;
        public string sender_nick;
        /// <summary>
        /// An int, so it goes through the int helpers like friend_user_id.
        /// </summary>
        public int default_img;
        public string photo_url;
        public FriendMsg friend_msg;

        public SendFriendMsgResponse(ISFSObject packObj) : base(packObj) {
            friend_user_id = _getIntMem("friend_user_id");
            sender_nick = _getStrMem("sender_nick");
            default_img = _getIntMem("default_img");
            photo_url = _getStrMem("photo_url");
            if (_getObjMem("friend_msg") != null) {
                friend_msg = new FriendMsg(_getObjMem("friend_msg"));
            }
        }

        public SendFriendMsgResponse() : base() {
        }

        protected override void loadUp() {
            _putIntMem("friend_user_id", friend_user_id);
            _putStrMem("sender_nick", sender_nick);
            _putIntMem("default_img", default_img);
            _putStrMem("photo_url", photo_url);
            if (friend_msg != null) {
                _putObjMem("friend_msg", friend_msg.toSFS());
            } else {
                _putObjMem("friend_msg", null);
            }
        }

        public static string getCmd() {
            return "SendFriendMsg";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
