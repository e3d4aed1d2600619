/*
 * Carries the product_id string for the TryFacebookPurchase command. The packet constructor reads
 * it by key, and loadUp writes it back under the same key.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// TryFacebookPurchaseRequest
public class TryFacebookPurchaseRequest : ApiBase
{
	// product_id
	public string product_id;

	
	public TryFacebookPurchaseRequest(ISFSObject packObj) : base(packObj)
	{
		this.product_id = this._getStrMem("product_id");
	}

	public TryFacebookPurchaseRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("product_id", this.product_id);
	}

	
	public static string getCmd()
	{
		return "TryFacebookPurchase";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
