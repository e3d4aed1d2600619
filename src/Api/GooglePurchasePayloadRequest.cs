/*
 * Carries a single product identifier for the GooglePurchasePayload command under the camel-case
 * key productId. The packet constructor reads it, and loadUp writes it back.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// GooglePurchasePayloadRequest
public class GooglePurchasePayloadRequest : ApiBase
{
	// productId
	public string productId;

	
	public GooglePurchasePayloadRequest(ISFSObject packObj) : base(packObj)
	{
		this.productId = this._getStrMem("productId");
	}

	public GooglePurchasePayloadRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("productId", this.productId);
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
