/*
 * Decodes the SetLang reply as an optional result object plus the lang string. Result is wrapped
 * only when present, and loadUp writes a null entry in its place when it is absent.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// SetLangResponse
public class SetLangResponse : ApiBase
{
	// result
	public ResultObj result;

	// lang
	public string lang;

	
	public SetLangResponse(ISFSObject packObj) : base(packObj)
	{
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		this.lang = this._getStrMem("lang");
	}

	public SetLangResponse() : base()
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
