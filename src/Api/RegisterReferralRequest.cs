/*
 * Carries a referral_code string for "RegisterReferral". The packet constructor reads it and
 * loadUp writes it under the same key. The parameterless constructor leaves it null until it is
 * set.
 */
using Sfs2X.Entities.Data;

namespace Api
{
    public class RegisterReferralRequest : ApiBase
    {
        public string referral_code;

        public RegisterReferralRequest(ISFSObject packObj) : base(packObj) {
            referral_code = _getStrMem("referral_code");
        }

        public RegisterReferralRequest() : base() {
        }

        protected override void loadUp() {
            _putStrMem("referral_code", referral_code);
        }

        public static string getCmd() {
            return "RegisterReferral";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
