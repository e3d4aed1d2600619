/*
 * Carries an email address and password for the EmailConnect command. The packet constructor reads
 * them by key, and loadUp writes them back under the same keys.
 */
using Sfs2X.Entities.Data;



namespace Api
{
// EmailConnectRequest
public class EmailConnectRequest : ApiBase
{
	// email_addr
	public string email_addr;

	// password
	public string password;

	
	public EmailConnectRequest(ISFSObject packObj) : base(packObj)
	{
		this.email_addr = this._getStrMem("email_addr");
		this.password = this._getStrMem("password");
	}

	public EmailConnectRequest() : base()
	{
	}

	protected override void loadUp()
	{
		this._putStrMem("email_addr", this.email_addr);
		this._putStrMem("password", this.password);
	}

	
	public static string getCmd()
	{
		return "EmailConnect";
	}
	
	public string Cmd()
	{
		return getCmd();
	}	    
}

}
