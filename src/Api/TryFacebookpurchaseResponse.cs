/*
 * Decodes a reply holding an optional result object and the product_id string. The constructor
 * wraps result only when the packet has it, and loadUp encodes it back or writes a null entry.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// TryFacebookpurchaseResponse
public class TryFacebookpurchaseResponse : ApiBase
{
	// result
	public ResultObj result;

	// product_id
	public string product_id;

	
	public TryFacebookpurchaseResponse(ISFSObject packObj) : base(packObj)
	{
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		this.product_id = this._getStrMem("product_id");
	}

	public TryFacebookpurchaseResponse() : base()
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
		this._putStrMem("product_id", this.product_id);
	}

	
	public static string getCmd()
	{
		return "TryFacebookpurchase";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
