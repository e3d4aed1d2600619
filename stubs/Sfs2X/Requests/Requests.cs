// Stands in for Sfs2X.Requests (IRequest, LoginRequest, ExtensionRequest) of the SmartFoxServer 2X client: what SmartFox.Send writes, one JSON line each.
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public interface IRequest
	{
		/// <summary>The line's "cmd".</summary>
		string Cmd { get; }
		/// <summary>The line's "params".</summary>
		ISFSObject Params { get; }
	}

	/// <summary>Sent as cmd "login" with params {userName, password, zoneName, params}.</summary>
	public class LoginRequest : IRequest
	{
		readonly ISFSObject _params = new SFSObject();

		public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
		{
			_params.PutUtfString("userName", userName);
			_params.PutUtfString("password", password);
			_params.PutUtfString("zoneName", zoneName);
			_params.PutSFSObject("params", parameters ?? new SFSObject());
		}

		public string Cmd { get { return "login"; } }
		public ISFSObject Params { get { return _params; } }
	}

	/// <summary>Sent as the extension command itself with its params.</summary>
	public class ExtensionRequest : IRequest
	{
		readonly string _cmd;
		readonly ISFSObject _params;

		public ExtensionRequest(string extCmd, ISFSObject parameters)
		{
			_cmd = extCmd;
			_params = parameters ?? new SFSObject();
		}

		public string Cmd { get { return _cmd; } }
		public ISFSObject Params { get { return _params; } }
	}
}
