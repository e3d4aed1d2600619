/*
 * Holds the CheckIOSPurchase reply: an optional nested result object and the product identifier.
 * The packet constructor decodes them, and loadUp encodes them again under the same keys.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// CheckIOSPurchaseResponse
public class CheckIOSPurchaseResponse : ApiBase
{
	// result
	public ResultObj result;

	// product_id
	public string product_id;

	
	public CheckIOSPurchaseResponse(ISFSObject packObj) : base(packObj)
	{
		// Result is wrapped only when the packet contains one; otherwise the field stays null and
		// loadUp writes a null entry for it.
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		this.product_id = this._getStrMem("product_id");
	}

	public CheckIOSPurchaseResponse() : base()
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
		return "CheckIOSPurchase";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
