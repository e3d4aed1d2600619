/*
 * Carries the requested nickname, new_nick, for "ChangeNick". One constructor reads it from the
 * packet and loadUp writes it back under the same key.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class ChangeNickRequest : ApiBase
    {
        public string new_nick;

        public ChangeNickRequest(ISFSObject packObj) : base(packObj) {
            new_nick = _getStrMem("new_nick");
        }

        public ChangeNickRequest() : base() {
        }

        protected override void loadUp() {
            _putStrMem("new_nick", new_nick);
        }

        public static string getCmd() {
            return "ChangeNick";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
