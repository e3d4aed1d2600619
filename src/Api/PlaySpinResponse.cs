/*
 * Decodes the PlaySpin reply: optional result and player objects, then the spin number, won
 * amount, streak index, three bonus values with their matching gain amounts, free_spin_left and
 * free_spin_resets_in. Bonus values are 32-bit ints while each gain is a 64-bit long, so the
 * constructor and loadUp must keep using the matching typed helper for every key.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// PlaySpinResponse
public class PlaySpinResponse : ApiBase
{
	// result
	public ResultObj result;

	// player
	public Player player;

	// boost_id
	public int boost_id;

	// spin_num
	public int spin_num;

	// won_amount
	public long won_amount;

	// streak_idx
	public int streak_idx;

	// vip_bonus
	public int vip_bonus;

	// league_bonus
	public int league_bonus;

	// streak_bonus
	public int streak_bonus;

	// vip_bonus_gain
	public long vip_bonus_gain;

	// league_bonus_gain
	public long league_bonus_gain;

	// streak_bonus_gain
	public long streak_bonus_gain;

	// free_spin_left
	public int free_spin_left;

	// free_spin_resets_in
	public long free_spin_resets_in;

	
	public PlaySpinResponse(ISFSObject packObj) : base(packObj)
	{
		// Both nested objects are optional and stay null when missing; loadUp then writes a null
		// entry for them.
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		if (_getObjMem("player") != null)
		{
			this.player = new Player(this._getObjMem("player"));
		}
		this.boost_id = this._getIntMem("boost_id");
		this.spin_num = this._getIntMem("spin_num");
		this.won_amount = this._getLongMem("won_amount");
		this.streak_idx = this._getIntMem("streak_idx");
		// The bonuses are read in the order vip, league, streak, and their gains follow in the
		// same order; the order does not affect decoding, since every value is fetched by key.
		this.vip_bonus = this._getIntMem("vip_bonus");
		this.league_bonus = this._getIntMem("league_bonus");
		this.streak_bonus = this._getIntMem("streak_bonus");
		this.vip_bonus_gain = this._getLongMem("vip_bonus_gain");
		this.league_bonus_gain = this._getLongMem("league_bonus_gain");
		this.streak_bonus_gain = this._getLongMem("streak_bonus_gain");
		// free_spin_left is an int and free_spin_resets_in is a long; SpinInfoResponse carries the
		// same pair under the same keys and types.
		this.free_spin_left = this._getIntMem("free_spin_left");
		this.free_spin_resets_in = this._getLongMem("free_spin_resets_in");
	}

	public PlaySpinResponse() : base()
	{
	}

	protected override void loadUp()
	{
		if (this.result != null)
		{
			this._putObjMem("result", this.result.toSFS());
		}
		else
		{
			this._putObjMem("result", null);
		}
		if (this.player != null)
		{
			this._putObjMem("player", this.player.toSFS());
		}
		else
		{
			this._putObjMem("player", null);
		}
		this._putIntMem("boost_id", this.boost_id);
		this._putIntMem("spin_num", this.spin_num);
		this._putLongMem("won_amount", this.won_amount);
		this._putIntMem("streak_idx", this.streak_idx);
		this._putIntMem("vip_bonus", this.vip_bonus);
		this._putIntMem("league_bonus", this.league_bonus);
		this._putIntMem("streak_bonus", this.streak_bonus);
		this._putLongMem("vip_bonus_gain", this.vip_bonus_gain);
		this._putLongMem("league_bonus_gain", this.league_bonus_gain);
		this._putLongMem("streak_bonus_gain", this.streak_bonus_gain);
		this._putIntMem("free_spin_left", this.free_spin_left);
		this._putLongMem("free_spin_resets_in", this.free_spin_resets_in);
	}

	
	public static string getCmd()
	{
		return "PlaySpin";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
