/*
 * Carries the lang string for the SetLang command. The packet constructor reads it by key, and
 * loadUp writes it back under that key.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// SetLangRequest
public class SetLangRequest : ApiBase
{
	// lang
	public string lang;

	
	public SetLangRequest(ISFSObject packObj) : base(packObj)
	{
		this.lang = this._getStrMem("lang");
	}

	public SetLangRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("lang", this.lang);
	}

	
	public static string getCmd()
	{
		return "SetLang";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
