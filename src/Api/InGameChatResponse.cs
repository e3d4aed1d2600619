/*
 * A chat line under "InGameChat", tagged with a seat_id and a nick. The packet constructor reads
 * all three fields and loadUp writes them under matching keys, the seat as an int and the other
 * two as strings. It uses the same command string as the request.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class InGameChatResponse : ApiBase
    {
        public int seat_id;
        public string nick;
        public string msg;

        public InGameChatResponse(ISFSObject packObj) : base(packObj) {
            seat_id = _getIntMem("seat_id");
            nick = _getStrMem("nick");
            msg = _getStrMem("msg");
        }

        public InGameChatResponse() : base() {
        }

        protected override void loadUp() {
            _putIntMem("seat_id", seat_id);
            _putStrMem("nick", nick);
            _putStrMem("msg", msg);
        }

        public static string getCmd() {
            return "InGameChat";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
