/*
 * Carries the fb_id and fb_access_key strings for the FacebookConnect command. The packet
 * constructor reads each by key, and loadUp writes both back under those same keys.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// FacebookConnectRequest
public class FacebookConnectRequest : ApiBase
{
	// fb_id
	public string fb_id;

	// fb_access_key
	public string fb_access_key;

	
	public FacebookConnectRequest(ISFSObject packObj) : base(packObj)
	{
		this.fb_id = this._getStrMem("fb_id");
		this.fb_access_key = this._getStrMem("fb_access_key");
	}

	public FacebookConnectRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("fb_id", this.fb_id);
		this._putStrMem("fb_access_key", this.fb_access_key);
	}

	
	public static string getCmd()
	{
		return "FacebookConnect";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
