/*
 * Decodes the SpinInfo reply: an optional player, three bonus ints, three lists of nested objects
 * (pans, boosts and streaks), my_streak, and the free spin left, max and reset values. Each list
 * has a private get/put pair that converts between an array of packet objects and typed items, and
 * each get fills the list the field initializer created. loadUp mirrors the constructor key for
 * key, so adding a field means touching both and, for a list, adding a helper pair.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;



namespace Api
{
// SpinInfoResponse
public class SpinInfoResponse : ApiBase
{
	// player
	public Player player;

	// vip_bonus
	public int vip_bonus;

	// league_bonus
	public int league_bonus;

	// streak_bonus
	public int streak_bonus;

	// pans
	public List<SpinPannel> pans = new List<SpinPannel>();

	// boosts
	public List<Boost> boosts = new List<Boost>();

	// streaks
	public List<SpinStreak> streaks = new List<SpinStreak>();

	// my_streak
	public int my_streak;

	// free_spin_left
	public int free_spin_left;

	// free_spin_max
	public int free_spin_max;

	// free_spin_resets_in
	public long free_spin_resets_in;

	
	public SpinInfoResponse(ISFSObject packObj) : base(packObj)
	{
		// Player is the only optional object here; this reply has no result field.
		if (_getObjMem("player") != null)
		{
			this.player = new Player(this._getObjMem("player"));
		}
		this.vip_bonus = this._getIntMem("vip_bonus");
		this.league_bonus = this._getIntMem("league_bonus");
		this.streak_bonus = this._getIntMem("streak_bonus");
		// Each list is filled in place and the same instance is assigned back, so after
		// construction every list is non-null and is empty when its key is missing.
		this.pans = this._get_pans("pans");
		this.boosts = this._get_boosts("boosts");
		this.streaks = this._get_streaks("streaks");
		this.my_streak = this._getIntMem("my_streak");
		this.free_spin_left = this._getIntMem("free_spin_left");
		this.free_spin_max = this._getIntMem("free_spin_max");
		this.free_spin_resets_in = this._getLongMem("free_spin_resets_in");
	}

	public SpinInfoResponse() : base()
	{
	}

	protected override void loadUp()
	{
		if (this.player != null)
		{
			this._putObjMem("player", this.player.toSFS());
		}
		else
		{
			this._putObjMem("player", null);
		}
		this._putIntMem("vip_bonus", this.vip_bonus);
		this._putIntMem("league_bonus", this.league_bonus);
		this._putIntMem("streak_bonus", this.streak_bonus);
		this._put_pans("pans", this.pans);
		this._put_boosts("boosts", this.boosts);
		this._put_streaks("streaks", this.streaks);
		this._putIntMem("my_streak", this.my_streak);
		this._putIntMem("free_spin_left", this.free_spin_left);
		this._putIntMem("free_spin_max", this.free_spin_max);
		this._putLongMem("free_spin_resets_in", this.free_spin_resets_in);
	}

	//----------------------------------
	private List<SpinPannel> _get_pans(string key)
	{
		// _packObj is inherited from the base class; a null array is treated as no items and
		// leaves the list empty.
		ISFSArray arr = this._packObj.GetSFSArray(key);
		if (arr == null)
		{
			return this.pans;
		}
		for (int i = 0; i < arr.Count; i++)
		{
			// Example: a two-element array appends two SpinPannel items to the list, which starts
			// empty, so the list ends with exactly those two.
			SpinPannel item = new SpinPannel(arr.GetSFSObject(i));
			this.pans.Add(item);
		}
		return this.pans;
	}

	private void _put_pans(string key, List<SpinPannel> arr)
	{
		// An array is always written, and it is empty for an empty list; the boost and streak
		// helpers below follow the same pattern.
		ISFSArray sfsArr = new SFSArray();
		for (int i = 0; i < arr.Count; i++)
		{
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		this._packObj.PutSFSArray(key, sfsArr);
	}

	private List<Boost> _get_boosts(string key)
	{
		ISFSArray arr = this._packObj.GetSFSArray(key);
		if (arr == null)
		{
			return this.boosts;
		}
		for (int i = 0; i < arr.Count; i++)
		{
			Boost item = new Boost(arr.GetSFSObject(i));
			this.boosts.Add(item);
		}
		return this.boosts;
	}

	private void _put_boosts(string key, List<Boost> arr)
	{
		ISFSArray sfsArr = new SFSArray();
		for (int i = 0; i < arr.Count; i++)
		{
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		this._packObj.PutSFSArray(key, sfsArr);
	}

	private List<SpinStreak> _get_streaks(string key)
	{
		ISFSArray arr = this._packObj.GetSFSArray(key);
		if (arr == null)
		{
			return this.streaks;
		}
		for (int i = 0; i < arr.Count; i++)
		{
			SpinStreak item = new SpinStreak(arr.GetSFSObject(i));
			this.streaks.Add(item);
		}
		return this.streaks;
	}

	private void _put_streaks(string key, List<SpinStreak> arr)
	{
		ISFSArray sfsArr = new SFSArray();
		for (int i = 0; i < arr.Count; i++)
		{
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		this._packObj.PutSFSArray(key, sfsArr);
	}

	
	public static string getCmd()
	{
		return "SpinInfo";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
