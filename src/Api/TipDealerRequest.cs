/*
 * The TipDealer command carries no fields, so both constructors and loadUp add nothing beyond the
 * base class.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// TipDealerRequest
public class TipDealerRequest : ApiBase
{
	
	public TipDealerRequest(ISFSObject packObj) : base(packObj)
	{
	}

	public TipDealerRequest() : base()
	{
	}

	protected override void loadUp()
	{
	}

	
	public static string getCmd()
	{
		return "TipDealer";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
