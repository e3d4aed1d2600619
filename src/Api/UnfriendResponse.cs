/*
 * Reply to "Unfriend" with a result and a full Profile, prof. The constructor wraps each only when
 * its key holds an object, so either can stay null. loadUp writes both back and passes null for an
 * unset one. The request's key, target_user_id, does not appear here.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class UnfriendResponse : ApiBase
    {
        public ResultObj result;
        public Profile prof;

        public UnfriendResponse(ISFSObject packObj) : base(packObj) {
            if (_getObjMem("result") != null) {
                result = new ResultObj(_getObjMem("result"));
            }
            if (_getObjMem("prof") != null) {
                prof = new Profile(_getObjMem("prof"));
            }
        }

        public UnfriendResponse() : base() {
        }

        protected override void loadUp() {
            if (result != null) {
                _putObjMem("result", result.toSFS());
            } else {
                _putObjMem("result", null);
            }
            if (prof != null) {
                _putObjMem("prof", prof.toSFS());
            } else {
                _putObjMem("prof", null);
            }
        }

        public static string getCmd() {
            return "Unfriend";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
