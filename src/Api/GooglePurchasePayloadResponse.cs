/*
 * Decodes the GooglePurchasePayload reply: an optional result, the productId string and a payload
 * string. The constructor wraps result only when present, and loadUp writes a null entry in its
 * place when it is absent, then writes the two strings.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// GooglePurchasePayloadResponse
public class GooglePurchasePayloadResponse : ApiBase
{
	// result
	public ResultObj result;

	// productId
	public string productId;

	// payload
	public string payload;

	
	public GooglePurchasePayloadResponse(ISFSObject packObj) : base(packObj)
	{
		if (_getObjMem("result") != null)
		{
			this.result = new ResultObj(this._getObjMem("result"));
		}
		// Uses the camel-case productId key, matching the request type rather than the product_id
		// key used by the purchase commands.
		this.productId = this._getStrMem("productId");
		this.payload = this._getStrMem("payload");
	}

	public GooglePurchasePayloadResponse() : base()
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
		this._putStrMem("productId", this.productId);
		this._putStrMem("payload", this.payload);
	}

	
	public static string getCmd()
	{
		return "GooglePurchasePayload";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
