/*
 * Reply to "SendGift" holding only a result object. The constructor wraps it when present and
 * leaves it null otherwise. loadUp writes it back or passes null, so a round trip keeps the
 * "result" key.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class SendGiftResponse : ApiBase
    {
        public ResultObj result;

        public SendGiftResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("result") != null) {
                result = new ResultObj(_getObjMem("result"));
            }
        }

        public SendGiftResponse() : base() {
        }

        protected override void loadUp() {
            if (result != null) {
                _putObjMem("result", result.toSFS());
            } else {
                _putObjMem("result", null);
            }
        }

        public static string getCmd() {
            return "SendGift";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
