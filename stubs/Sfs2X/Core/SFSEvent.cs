// Stands in for Sfs2X.Core (BaseEvent, SFSEvent, EventListenerDelegate) of the SmartFoxServer 2X client: the events SmartFox dispatches.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public string Type;
		public Dictionary<string, object> Params;

		public BaseEvent(string type, Dictionary<string, object> args)
		{
			Type = type;
			Params = args ?? new Dictionary<string, object>();
		}
	}

	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection";
		public const string CONNECTION_LOST = "connectionLost";
		public const string LOGIN = "login";
		public const string LOGIN_ERROR = "loginError";
		public const string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, Dictionary<string, object> args) : base(type, args)
		{
		}
	}
}
