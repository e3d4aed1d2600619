/*
 * Carries the boost_id integer for the PlaySpin command. The packet constructor reads it, and
 * loadUp writes it back under the same key; a new instance starts at 0.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// PlaySpinRequest
public class PlaySpinRequest : ApiBase
{
	// boost_id
	public int boost_id;

	
	public PlaySpinRequest(ISFSObject packObj) : base(packObj)
	{
		this.boost_id = this._getIntMem("boost_id");
	}

	public PlaySpinRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putIntMem("boost_id", this.boost_id);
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
