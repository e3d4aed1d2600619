/*
 * Carries the currency string for the ShopList command. The packet constructor reads it by key,
 * and loadUp writes it back; it is null on a new instance until set.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// ShopListRequest
public class ShopListRequest : ApiBase
{
	// currency
	public string currency;

	
	public ShopListRequest(ISFSObject packObj) : base(packObj)
	{
		this.currency = this._getStrMem("currency");
	}

	public ShopListRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("currency", this.currency);
	}

	
	public static string getCmd()
	{
		return "ShopList";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
