/*
 * Reports a league change under "LeagueUpdate": prev_league and new_league as ints, the player, a
 * long reward_chip_amount and a long depo_id. The packet constructor reads them in that order and
 * wraps the player only when present. loadUp writes them back in the same order, with null for a
 * missing player.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace Api
{
    public class LeagueUpdateResponse : ApiBase
    {
        public int prev_league;
        public int new_league;
        public Player player;
        /// <summary>
        /// Held as long, like depo_id, so both go through the long helpers.
        /// </summary>
        public long reward_chip_amount;
        public long depo_id;

        public LeagueUpdateResponse(ISFSObject packObj) : base(packObj) {
            prev_league = _getIntMem("prev_league");
            new_league = _getIntMem("new_league");
            if (_getObjMem("player") != null) {
                player = new Player(_getObjMem("player"));
            }
            reward_chip_amount = _getLongMem("reward_chip_amount");
            depo_id = _getLongMem("depo_id");
        }

        public LeagueUpdateResponse() : base() {
        }

        protected override void loadUp() {
            _putIntMem("prev_league", prev_league);
            _putIntMem("new_league", new_league);
            if (player != null) {
                _putObjMem("player", player.toSFS());
            } else {
                _putObjMem("player", null);
            }
            _putLongMem("reward_chip_amount", reward_chip_amount);
            _putLongMem("depo_id", depo_id);
        }

        public static string getCmd() {
            return "LeagueUpdate";
        }

        public string Cmd() {
            return getCmd();
        } 
    }
}
