/*
 * Carries two flags under "SetPause": enter_pause and need_gameinfo. The packet constructor reads
 * both, and loadUp writes both through the base bool helpers under the same keys. The
 * parameterless constructor leaves both false until they are set.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class SetPauseRequest : ApiBase
    {
        public bool enter_pause;
        public bool need_gameinfo;

        public SetPauseRequest(ISFSObject packObj) : base(packObj) {
            enter_pause = _getBoolMem("enter_pause");
            need_gameinfo = _getBoolMem("need_gameinfo");
        }

        public SetPauseRequest() : base() {
        }

        protected override void loadUp() {
            _putBoolMem("enter_pause", enter_pause);
            _putBoolMem("need_gameinfo", need_gameinfo);
        }

        public static string getCmd() {
            return "SetPause";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
