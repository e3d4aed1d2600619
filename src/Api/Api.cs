/*
 * Maps each client-server message to a typed class whose public fields mirror the keys of a
 * SmartFoxServer ISFSObject packet. ApiBase holds that packet. A subclass constructor that takes a
 * received packet copies each key into its fields, while the parameterless constructor starts from
 * an empty SFSObject that toSFS or toJson later fill by running the subclass's loadUp. Keys read
 * in a constructor and written in loadUp must keep the same spelling and type, or a round trip
 * loses the value. Request and response classes for one exchange return the same command string
 * from getCmd.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;

/// <summary>
/// Base for every message class. It owns the packet that all the typed put and get helpers read and
/// write, and leaves it to each subclass, through loadUp, to decide which keys make up the message.
/// </summary>
public abstract class ApiBase{
	/// <summary>
	/// The one packet both directions share: decoding reads from it and encoding writes into it. A
	/// message built from a received packet therefore writes back into that same object when toSFS
	/// runs.
	/// </summary>
	protected ISFSObject _packObj;
	/// <summary>
	/// Decoding path: keeps the received object as is, so subclass constructors can read their keys
	/// from it right after this runs.
	/// </summary>
	public ApiBase(ISFSObject packObj){
		this._packObj = packObj;
	}

	/// <summary>
	/// Encoding path: starts from an empty packet that stays empty until toSFS calls loadUp.
	/// </summary>
	public ApiBase(){
		this._packObj = new SFSObject();
	}

	/// <summary>
	/// 패킷 -> json 변환.
	/// </summary>
	/// <returns>The json.</returns>
	public string toJson(){
		// 데이터 넣자.
		this.toSFS();

		/// 변환
		return this._packObj.ToJson();
	}

	/// <summary>
	/// Runs loadUp first so the packet reflects the current field values, then returns the held
	/// object itself rather than a new one. Calling it again writes the same keys again from
	/// whatever the fields hold at that moment, and toJson depends on this step before converting.
	/// </summary>
	public ISFSObject toSFS(){
		// 로드업.
		this.loadUp();

		return this._packObj;
	}

	/// <summary>
	/// Each subclass writes its fields here with the put helpers. An empty body leaves the packet
	/// with no keys, as the parameterless requests below do.
	/// </summary>
	protected abstract void loadUp();


	//============================================
	// int_____________________________
	protected void _putIntMem(string key, int val){
		// Value types such as int, long, bool and float cannot be null, so this and the other
		// value helpers always write their key; only the reference-typed helpers have a null
		// branch.
		this._packObj.PutInt(key, val);
	}

	// long_____________________________
	protected void _putLongMem(string key, long val){
		this._packObj.PutLong(key, val);
	}

	// SFSObject_____________________________
	protected void _putObjMem(string key, ISFSObject val){
		// A null object is stored as an explicit null entry under the key rather than left out, so
		// the key is still present in the packet. The string, SFSArray and typed-array helpers
		// follow the same rule.
		if(val == null)
			this._packObj.PutNull(key);
		else
			this._packObj.PutSFSObject(key, val);
	}

	// bool_____________________________
	protected void _putBoolMem(string key, bool val){
		this._packObj.PutBool(key, val);
	}

	// String_____________________________
	protected void _putStrMem(string key, string val){
		if(val == null)
			this._packObj.PutNull(key);
		else
			this._packObj.PutUtfString(key, val);
	}

	// float____________________________
	protected void _putFloatMem(string key, float val){
		this._packObj.PutFloat(key, val);
	}

	// SFSArray ____________________________
	protected void _putSFSArrMem(string key, ISFSArray val){
		if(val == null)
			this._packObj.PutNull(key);
		else
			this._packObj.PutSFSArray(key, val);
	}

	// int[]_____________________________
	protected void _putIntArrMem(string key, int[] val){
		if(val == null)
			this._packObj.PutNull(key);
		else
			this._packObj.PutIntArray(key, val);
	}

	// String[]_____________________________
	protected void _putStrArrMem(string key, string[] val){
		if(val == null)
			this._packObj.PutNull(key);
		else
			this._packObj.PutUtfStringArray(key, val);
	}

	// long[]_____________________________
	protected void _putLongArrMem(string key, long[] val){
		if(val == null)
			this._packObj.PutNull(key);
		else
			this._packObj.PutLongArray(key, val);
	}

	// float[]_____________________________
	protected void _putFloatArrMem(string key, float[] val){
		if(val == null)
			this._packObj.PutNull(key);
		else
			this._packObj.PutFloatArray(key, val);
	}

	/// <summary>
	/// The get helpers pass straight through to the packet. None checks that the key exists or
	/// supplies a default, so what a missing key yields is decided by the SFS library.
	/// </summary>
	protected int _getIntMem(string key){
		return this._packObj.GetInt(key);
	}

	protected string _getStrMem(string key){
		return this._packObj.GetUtfString(key);
	}

	protected ISFSObject _getObjMem(string key){
		return this._packObj.GetSFSObject(key);
	}

	protected bool _getBoolMem(string key){
		return this._packObj.GetBool(key);
	}

	protected long _getLongMem(string key){
		return this._packObj.GetLong(key);
	}

	protected float _getFloatMem(string key){
		return this._packObj.GetFloat(key);
	}

	protected ISFSArray _getSFSArrMem(string key){
		return this._packObj.GetSFSArray(key);
	}

	protected int[] _getIntArrMem(string key){
		return this._packObj.GetIntArray(key);
	}

	protected long[] _getLongArrMem(string key){
		return this._packObj.GetLongArray(key);
	}

	protected string[] _getStrArrMem(string key){
		return this._packObj.GetUtfStringArray(key);
	}

	protected float[] _getFloatArrMem(string key){
		return this._packObj.GetFloatArray(key);
	}
}

namespace Api{
	/// <summary>
	/// In the code shown it is the element type of AuthVersionResponse.assetCodes, and unlike the
	/// request and response classes it defines no command name.
	/// </summary>
	public class AssetCode : ApiBase {

		public AssetCode(ISFSObject packObj): base(packObj){
			this.code = _getStrMem("code");
			this.img_url = _getStrMem("img_url");
		}

		public AssetCode() : base(){
		}

		public string code;
		public string img_url;
		/// <summary>
		/// Writes the same two keys the packet constructor reads, so a decoded AssetCode re-encodes
		/// under identical names.
		/// </summary>
		protected override void loadUp(){
			_putStrMem("code", this.code);
			_putStrMem("img_url", this.img_url);
		}
	}
}

namespace Api{
	/// <summary>
	/// Ranking row of mixed types: rank, user_id and default_img are ints, score is a long, and
	/// nick and photo_url are strings. Like AssetCode, it has no getCmd.
	/// </summary>
	public class EventRank : ApiBase {

		public EventRank(ISFSObject packObj): base(packObj){
			this.rank = _getIntMem("rank");
			this.user_id = _getIntMem("user_id");
			this.nick = _getStrMem("nick");
			this.default_img = _getIntMem("default_img");
			this.photo_url = _getStrMem("photo_url");
			// score uses the long helpers in both directions, matching its field type and the
			// _putLongMem call in loadUp.
			this.score = _getLongMem("score");
		}

		public EventRank() : base(){
		}

		public int rank;
		public int user_id;
		public string nick;
		public int default_img;
		public string photo_url;
		public long score;
		protected override void loadUp(){
			_putIntMem("rank", this.rank);
			_putIntMem("user_id", this.user_id);
			_putStrMem("nick", this.nick);
			_putIntMem("default_img", this.default_img);
			_putStrMem("photo_url", this.photo_url);
			_putLongMem("score", this.score);
		}
	}
}

namespace Api{

/// <summary>
/// Request for the AuthConnectfacebook command. Like the other auth requests, it also declares an
/// mReq_url path, which the room requests do not.
/// </summary>
public class AuthConnectfacebookRequest : ApiBase {

	/// <summary>
	/// Static and readonly, so one value is shared by every instance. Its path segments repeat the
	/// command name in lower case, for example "/auth/connectfacebook" for AuthConnectfacebook.
	/// </summary>
	public static readonly string mReq_url = "/auth/connectfacebook";

	/// <summary>
	/// All six fields are strings, so each is read through _getStrMem under the same key loadUp
	/// writes.
	/// </summary>
	public AuthConnectfacebookRequest(ISFSObject packObj): base(packObj){
		this.access_key = _getStrMem("access_key");
		this.fid = _getStrMem("fid");
		this.fb_access_key = _getStrMem("fb_access_key");
		this.lang = _getStrMem("lang");
		this.client_ver = _getStrMem("client_ver");
		this.type_os = _getStrMem("type_os");
    }

	public AuthConnectfacebookRequest() : base(){}

	public string access_key;
	public string fid;
	public string fb_access_key;
	public string lang;
	public string client_ver;
	public string type_os;
	/// <summary>
	/// Keys are written in the same order the constructor reads them; the packet is keyed, so only
	/// the names have to match, not the order.
	/// </summary>
	protected override void loadUp(){
		_putStrMem("access_key", this.access_key);
		_putStrMem("fid", this.fid);
		_putStrMem("fb_access_key", this.fb_access_key);
		_putStrMem("lang", this.lang);
		_putStrMem("client_ver", this.client_ver);
		_putStrMem("type_os", this.type_os);
	}
	/// <summary>
	/// Static so the command name can be read without an instance; Cmd returns the same value from
	/// an instance.
	/// </summary>
	public static string getCmd(){
		return "AuthConnectfacebook";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Reply to AuthConnectfacebook. getCmd returns the same string as the request class, so the
/// command name alone does not tell request from response.
/// </summary>
public class AuthConnectfacebookResponse : ApiBase {

	public AuthConnectfacebookResponse(ISFSObject packObj): base(packObj){
		this.result_code = _getStrMem("result_code");
		this.result_msg = _getStrMem("result_msg");
		this.fid = _getStrMem("fid");
		this.access_key = _getStrMem("access_key");
    }

	public AuthConnectfacebookResponse() : base(){}

	public string result_code;
	public string result_msg;
	public string fid;
	public string access_key;
	protected override void loadUp(){
		_putStrMem("result_code", this.result_code);
		_putStrMem("result_msg", this.result_msg);
		_putStrMem("fid", this.fid);
		_putStrMem("access_key", this.access_key);
	}

	public static string getCmd(){
		return "AuthConnectfacebook";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// Email-based counterpart of AuthConnectfacebookRequest: email and password take the place of fid
/// and fb_access_key, and the remaining four string keys are the same.
/// </summary>
public class AuthEmailconnectRequest : ApiBase {

	public static readonly string mReq_url = "/auth/emailconnect";

	public AuthEmailconnectRequest(ISFSObject packObj): base(packObj){
		this.access_key = _getStrMem("access_key");
		this.email = _getStrMem("email");
		this.password = _getStrMem("password");
		this.lang = _getStrMem("lang");
		this.client_ver = _getStrMem("client_ver");
		this.type_os = _getStrMem("type_os");
    }

	public AuthEmailconnectRequest() : base(){}

	public string access_key;
	public string email;
	public string password;
	public string lang;
	public string client_ver;
	public string type_os;
	protected override void loadUp(){
		_putStrMem("access_key", this.access_key);
		_putStrMem("email", this.email);
		_putStrMem("password", this.password);
		_putStrMem("lang", this.lang);
		_putStrMem("client_ver", this.client_ver);
		_putStrMem("type_os", this.type_os);
	}
	public static string getCmd(){
		return "AuthEmailconnect";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Echoes email where the Facebook variant echoes fid; otherwise it carries the same result_code,
/// result_msg and access_key keys.
/// </summary>
public class AuthEmailconnectResponse : ApiBase {

	public AuthEmailconnectResponse(ISFSObject packObj): base(packObj){
		this.result_code = _getStrMem("result_code");
		this.result_msg = _getStrMem("result_msg");
		this.email = _getStrMem("email");
		this.access_key = _getStrMem("access_key");
    }

	public AuthEmailconnectResponse() : base(){}

	public string result_code;
	public string result_msg;
	public string email;
	public string access_key;
	protected override void loadUp(){
		_putStrMem("result_code", this.result_code);
		_putStrMem("result_msg", this.result_msg);
		_putStrMem("email", this.email);
		_putStrMem("access_key", this.access_key);
	}

	public static string getCmd(){
		return "AuthEmailconnect";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Carries only result_code and result_msg, both strings, under the AuthDoreset command.
/// </summary>
public class AuthDoresetResponse : ApiBase {

	public AuthDoresetResponse(ISFSObject packObj): base(packObj){
		this.result_code = _getStrMem("result_code");
		this.result_msg = _getStrMem("result_msg");
    }

	public AuthDoresetResponse() : base(){}

	public string result_code;
	public string result_msg;
	protected override void loadUp(){
		_putStrMem("result_code", this.result_code);
		_putStrMem("result_msg", this.result_msg);
	}

	public static string getCmd(){
		return "AuthDoreset";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// Sends client and device details with no access_key, unlike the connect requests, which include
/// one.
/// </summary>
public class AuthVersionRequest : ApiBase {

	public static readonly string mReq_url = "/auth/version";

	public AuthVersionRequest(ISFSObject packObj): base(packObj){
		this.client_ver = _getStrMem("client_ver");
		this.device_id = _getStrMem("device_id");
		this.type_os = _getStrMem("type_os");
		this.os_ver = _getStrMem("os_ver");
		this.lang = _getStrMem("lang");
    }

	public AuthVersionRequest() : base(){}

	public string client_ver;
	public string device_id;
	public string type_os;
	public string os_ver;
	public string lang;
	protected override void loadUp(){
		_putStrMem("client_ver", this.client_ver);
		_putStrMem("device_id", this.device_id);
		_putStrMem("type_os", this.type_os);
		_putStrMem("os_ver", this.os_ver);
		_putStrMem("lang", this.lang);
	}
	public static string getCmd(){
		return "AuthVersion";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Mixes types: sfs_port is an int, both signup bonuses are longs, and assetCodes is a list decoded
/// element by element through its own helpers.
/// </summary>
public class AuthVersionResponse : ApiBase {

	public AuthVersionResponse(ISFSObject packObj): base(packObj){
		this.version_status = _getStrMem("version_status");
		this.service_status = _getStrMem("service_status");
		this.maintenance_msg = _getStrMem("maintenance_msg");
		this.sfs_addr = _getStrMem("sfs_addr");
		this.sfs_port = _getIntMem("sfs_port");
		this.img_server_addr = _getStrMem("img_server_addr");
		this.config_addr = _getStrMem("config_addr");
		this.fb_signup_bonus = _getLongMem("fb_signup_bonus");
		this.email_signup_bonus = _getLongMem("email_signup_bonus");
		// Field initializers run before any constructor body, so assetCodes already holds an empty
		// list here. _get_assetCodes fills that same list and returns it, so this assignment
		// stores the list back into itself.
		this.assetCodes = _get_assetCodes("assetCodes");
    }

	public AuthVersionResponse() : base(){}

	public string version_status;
	public string service_status;
	public string maintenance_msg;
	public string sfs_addr;
	public int sfs_port;
	public string img_server_addr;
	public string config_addr;
	public long fb_signup_bonus;
	public long email_signup_bonus;
	/// <summary>
	/// Starts empty so loadUp can always iterate it. A message decoded from a packet with no
	/// assetCodes array keeps this empty list.
	/// </summary>
	public List<AssetCode> assetCodes = new List<AssetCode>();
	protected override void loadUp(){
		_putStrMem("version_status", this.version_status);
		_putStrMem("service_status", this.service_status);
		_putStrMem("maintenance_msg", this.maintenance_msg);
		_putStrMem("sfs_addr", this.sfs_addr);
		_putIntMem("sfs_port", this.sfs_port);
		_putStrMem("img_server_addr", this.img_server_addr);
		_putStrMem("config_addr", this.config_addr);
		_putLongMem("fb_signup_bonus", this.fb_signup_bonus);
		_putLongMem("email_signup_bonus", this.email_signup_bonus);
		// Uses a list helper instead of a put helper because each AssetCode must first be turned
		// into its own SFSObject.
		_put_assetCodes("assetCodes", this.assetCodes);
	}

	/// <summary>
	/// Appends one AssetCode per array entry, built from that entry's object. For an array of 3
	/// entries the loop runs for i = 0, 1, 2 and returns a list of 3. With no array under the key,
	/// it returns the list unchanged. It never clears the list, so a second call would append the
	/// entries again.
	/// </summary>
	List<AssetCode> _get_assetCodes(string key){
		ISFSArray arr = _packObj.GetSFSArray(key);
		if(arr == null){
			return this.assetCodes;
		}
		for(int i = 0; i < arr.Count; ++i){
			AssetCode element = new AssetCode(arr.GetSFSObject(i));
			this.assetCodes.Add(element);
		}
		return this.assetCodes;
	}

	/// <summary>
	/// Builds a fresh SFSArray on each call and runs toSFS on every element, so each nested loadUp
	/// runs too. An empty list still writes an empty array, and the list must not be null because
	/// arr.Count is read directly.
	/// </summary>
	void _put_assetCodes(string key, List<AssetCode> arr){
		ISFSArray sfsArr = new SFSArray();
		for(int i=0; i < arr.Count ; ++i){
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		_packObj.PutSFSArray(key, sfsArr);
	}
	public static string getCmd(){
		return "AuthVersion";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// Sends fb_id and fb_access_token together with device and client details, all as strings.
/// </summary>
public class AuthSigninfbRequest : ApiBase {

	public static readonly string mReq_url = "/auth/signinfb";

	public AuthSigninfbRequest(ISFSObject packObj): base(packObj){
		this.device_id = _getStrMem("device_id");
		this.fb_id = _getStrMem("fb_id");
		this.fb_access_token = _getStrMem("fb_access_token");
		this.type_os = _getStrMem("type_os");
		this.os_ver = _getStrMem("os_ver");
		this.lang = _getStrMem("lang");
		this.client_ver = _getStrMem("client_ver");
    }

	public AuthSigninfbRequest() : base(){}

	public string device_id;
	public string fb_id;
	public string fb_access_token;
	public string type_os;
	public string os_ver;
	public string lang;
	public string client_ver;
	protected override void loadUp(){
		_putStrMem("device_id", this.device_id);
		_putStrMem("fb_id", this.fb_id);
		_putStrMem("fb_access_token", this.fb_access_token);
		_putStrMem("type_os", this.type_os);
		_putStrMem("os_ver", this.os_ver);
		_putStrMem("lang", this.lang);
		_putStrMem("client_ver", this.client_ver);
	}
	public static string getCmd(){
		return "AuthSigninfb";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Uses the same four string keys as AuthSigninResponse and AuthSignupResponse: result_code,
/// result_msg, access_key and account.
/// </summary>
public class AuthSigninfbResponse : ApiBase {

	public AuthSigninfbResponse(ISFSObject packObj): base(packObj){
		this.result_code = _getStrMem("result_code");
		this.result_msg = _getStrMem("result_msg");
		this.access_key = _getStrMem("access_key");
		this.account = _getStrMem("account");
    }

	public AuthSigninfbResponse() : base(){}

	public string result_code;
	public string result_msg;
	public string access_key;
	public string account;
	protected override void loadUp(){
		_putStrMem("result_code", this.result_code);
		_putStrMem("result_msg", this.result_msg);
		_putStrMem("access_key", this.access_key);
		_putStrMem("account", this.account);
	}

	public static string getCmd(){
		return "AuthSigninfb";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// type_account travels with account and password, and all eight fields are strings.
/// </summary>
public class AuthSigninRequest : ApiBase {

	public static readonly string mReq_url = "/auth/signin";

	public AuthSigninRequest(ISFSObject packObj): base(packObj){
		this.device_id = _getStrMem("device_id");
		this.type_account = _getStrMem("type_account");
		this.account = _getStrMem("account");
		this.password = _getStrMem("password");
		this.type_os = _getStrMem("type_os");
		this.os_ver = _getStrMem("os_ver");
		this.lang = _getStrMem("lang");
		this.client_ver = _getStrMem("client_ver");
    }

	public AuthSigninRequest() : base(){}

	public string device_id;
	public string type_account;
	public string account;
	public string password;
	public string type_os;
	public string os_ver;
	public string lang;
	public string client_ver;
	protected override void loadUp(){
		_putStrMem("device_id", this.device_id);
		_putStrMem("type_account", this.type_account);
		_putStrMem("account", this.account);
		_putStrMem("password", this.password);
		_putStrMem("type_os", this.type_os);
		_putStrMem("os_ver", this.os_ver);
		_putStrMem("lang", this.lang);
		_putStrMem("client_ver", this.client_ver);
	}
	public static string getCmd(){
		return "AuthSignin";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Reply to AuthSignin with the result pair plus access_key and account.
/// </summary>
public class AuthSigninResponse : ApiBase {

	public AuthSigninResponse(ISFSObject packObj): base(packObj){
		this.result_code = _getStrMem("result_code");
		this.result_msg = _getStrMem("result_msg");
		this.access_key = _getStrMem("access_key");
		this.account = _getStrMem("account");
    }

	public AuthSigninResponse() : base(){}

	public string result_code;
	public string result_msg;
	public string access_key;
	public string account;
	protected override void loadUp(){
		_putStrMem("result_code", this.result_code);
		_putStrMem("result_msg", this.result_msg);
		_putStrMem("access_key", this.access_key);
		_putStrMem("account", this.account);
	}

	public static string getCmd(){
		return "AuthSignin";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// Uses the same eight string keys as AuthSigninRequest but reads and writes type_account last
/// instead of second; the keyed packet makes that order irrelevant.
/// </summary>
public class AuthSignupRequest : ApiBase {

	public static readonly string mReq_url = "/auth/signup";

	public AuthSignupRequest(ISFSObject packObj): base(packObj){
		this.device_id = _getStrMem("device_id");
		this.account = _getStrMem("account");
		this.password = _getStrMem("password");
		this.type_os = _getStrMem("type_os");
		this.os_ver = _getStrMem("os_ver");
		this.lang = _getStrMem("lang");
		this.client_ver = _getStrMem("client_ver");
		this.type_account = _getStrMem("type_account");
    }

	public AuthSignupRequest() : base(){}

	public string device_id;
	public string account;
	public string password;
	public string type_os;
	public string os_ver;
	public string lang;
	public string client_ver;
	public string type_account;
	protected override void loadUp(){
		_putStrMem("device_id", this.device_id);
		_putStrMem("account", this.account);
		_putStrMem("password", this.password);
		_putStrMem("type_os", this.type_os);
		_putStrMem("os_ver", this.os_ver);
		_putStrMem("lang", this.lang);
		_putStrMem("client_ver", this.client_ver);
		_putStrMem("type_account", this.type_account);
	}
	public static string getCmd(){
		return "AuthSignup";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Reply to AuthSignup with the same shape as AuthSigninResponse; only getCmd differs.
/// </summary>
public class AuthSignupResponse : ApiBase {

	public AuthSignupResponse(ISFSObject packObj): base(packObj){
		this.result_code = _getStrMem("result_code");
		this.result_msg = _getStrMem("result_msg");
		this.access_key = _getStrMem("access_key");
		this.account = _getStrMem("account");
    }

	public AuthSignupResponse() : base(){}

	public string result_code;
	public string result_msg;
	public string access_key;
	public string account;
	protected override void loadUp(){
		_putStrMem("result_code", this.result_code);
		_putStrMem("result_msg", this.result_msg);
		_putStrMem("access_key", this.access_key);
		_putStrMem("account", this.account);
	}

	public static string getCmd(){
		return "AuthSignup";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api {
	/// <summary>
	/// Carries one list, msgs, of Announce entries, decoded and encoded with the same pattern as
	/// AuthVersionResponse.assetCodes.
	/// </summary>
	public class LiveAnnounceResponse : ApiBase {

		/// <summary>
		/// Although it is declared before the constructors, this is an ordinary field initializer,
		/// so the list is already set when the constructor body calls _get_msgs.
		/// </summary>
		public List<Announce> msgs = new List<Announce>();

		public LiveAnnounceResponse(ISFSObject packObj): base(packObj){
			this.msgs = _get_msgs("msgs");
		}

		public LiveAnnounceResponse() : base(){
		}
		protected override void loadUp(){
			_put_msgs("msgs", this.msgs);
		}

		/// <summary>
		/// Returns the existing list untouched when the packet has no msgs array; otherwise it
		/// appends one Announce per entry, so for 2 entries the list grows from 0 to 2.
		/// </summary>
		List<Announce> _get_msgs(string key){
			ISFSArray arr = _packObj.GetSFSArray(key);
			if(arr == null){
				return this.msgs;
			}
			for(int i = 0; i < arr.Count; ++i){
				Announce element = new Announce(arr.GetSFSObject(i));
				this.msgs.Add(element);
			}
			return this.msgs;
		}

		/// <summary>
		/// Rebuilds the array from the list each time, so an entry removed from msgs before toSFS
		/// is also absent from the packet.
		/// </summary>
		void _put_msgs(string key, List<Announce> arr){
			ISFSArray sfsArr = new SFSArray();
			for(int i=0; i < arr.Count ; ++i){
				sfsArr.AddSFSObject(arr[i].toSFS());
			}
			_packObj.PutSFSArray(key, sfsArr);
		}
		public static string getCmd(){
			return "LiveAnnounce";
		}
		public string Cmd(){
			return getCmd();
		}
	}
}

namespace Api{

/// <summary>
/// Has no fields: loadUp writes nothing, so the packet sent for RoomList is an empty object and
/// only the command name carries meaning.
/// </summary>
public class RoomListRequest : ApiBase {

	public RoomListRequest(ISFSObject packObj): base(packObj){
    }

	public RoomListRequest() : base(){}

	protected override void loadUp(){
	}
	public static string getCmd(){
		return "RoomList";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Holds three independent RoomInfo lists under the keys ringtables, sitngoes and shootouts. Each
/// list has its own get and put pair with identical logic; the pairs differ only in the field they
/// touch.
/// </summary>
public class RoomListResponse : ApiBase {

	public List<RoomInfo> ringtables = new List<RoomInfo>();
	public List<RoomInfo> sitngoes = new List<RoomInfo>();
	public List<RoomInfo> shootouts = new List<RoomInfo>();

	/// <summary>
	/// Each list is filled on its own, so a packet carrying only ringtables leaves sitngoes and
	/// shootouts as empty lists.
	/// </summary>
	public RoomListResponse(ISFSObject packObj): base(packObj){
		this.ringtables = _get_ringtables("ringtables");
		this.sitngoes = _get_sitngoes("sitngoes");
		this.shootouts = _get_shootouts("shootouts");
    }

	public RoomListResponse() : base(){}

	/// <summary>
	/// Always writes all three keys. An empty list becomes an empty array rather than a missing
	/// key, whereas a null nested object elsewhere becomes a null entry.
	/// </summary>
	protected override void loadUp(){
		_put_ringtables("ringtables", this.ringtables);
		_put_sitngoes("sitngoes", this.sitngoes);
		_put_shootouts("shootouts", this.shootouts);
	}

	/// <summary>
	/// Leaves the list empty when the array is missing; otherwise it appends one RoomInfo per
	/// entry, in array order.
	/// </summary>
	List<RoomInfo> _get_ringtables(string key){
		ISFSArray arr = _packObj.GetSFSArray(key);
		if(arr == null){
			return this.ringtables;
		}
		for(int i = 0; i < arr.Count; ++i){
			RoomInfo element = new RoomInfo(arr.GetSFSObject(i));
			this.ringtables.Add(element);
		}
		return this.ringtables;
	}

	void _put_ringtables(string key, List<RoomInfo> arr){
		ISFSArray sfsArr = new SFSArray();
		for(int i=0; i < arr.Count ; ++i){
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		_packObj.PutSFSArray(key, sfsArr);
	}

	/// <summary>
	/// Same append-and-return logic as _get_ringtables, applied to sitngoes.
	/// </summary>
	List<RoomInfo> _get_sitngoes(string key){
		ISFSArray arr = _packObj.GetSFSArray(key);
		if(arr == null){
			return this.sitngoes;
		}
		for(int i = 0; i < arr.Count; ++i){
			RoomInfo element = new RoomInfo(arr.GetSFSObject(i));
			this.sitngoes.Add(element);
		}
		return this.sitngoes;
	}

	void _put_sitngoes(string key, List<RoomInfo> arr){
		ISFSArray sfsArr = new SFSArray();
		for(int i=0; i < arr.Count ; ++i){
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		_packObj.PutSFSArray(key, sfsArr);
	}

	/// <summary>
	/// Same append-and-return logic as _get_ringtables, applied to shootouts.
	/// </summary>
	List<RoomInfo> _get_shootouts(string key){
		ISFSArray arr = _packObj.GetSFSArray(key);
		if(arr == null){
			return this.shootouts;
		}
		for(int i = 0; i < arr.Count; ++i){
			RoomInfo element = new RoomInfo(arr.GetSFSObject(i));
			this.shootouts.Add(element);
		}
		return this.shootouts;
	}

	void _put_shootouts(string key, List<RoomInfo> arr){
		ISFSArray sfsArr = new SFSArray();
		for(int i=0; i < arr.Count ; ++i){
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		_packObj.PutSFSArray(key, sfsArr);
	}
	public static string getCmd(){
		return "RoomList";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// Sends a single int room_id. Because it is a value type, an unset field is sent as 0.
/// </summary>
public class ManualRoomJoinRequest : ApiBase {

	public ManualRoomJoinRequest(ISFSObject packObj): base(packObj){
		this.room_id = _getIntMem("room_id");
    }

	public ManualRoomJoinRequest() : base(){}

	public int room_id;
	protected override void loadUp(){
		_putIntMem("room_id", this.room_id);
	}
	public static string getCmd(){
		return "ManualRoomJoin";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Wraps one nested result object. result stays null when the packet holds no object under
/// "result".
/// </summary>
public class ManualRoomJoinResponse : ApiBase {

	public ManualRoomJoinResponse(ISFSObject packObj): base(packObj){
		// _getObjMem runs twice, once to test and once to build, and both calls read the same key
		// of the same packet.
		if(_getObjMem("result") != null){
			this.result = new ResultObj(_getObjMem("result"));
		}
    }

	public ManualRoomJoinResponse() : base(){}

	public ResultObj result;
	protected override void loadUp(){
		// A null result is written as an explicit null entry through _putObjMem, so the "result"
		// key is present either way.
		if(this.result != null){
		_putObjMem("result", this.result.toSFS());
		} else {
		_putObjMem("result", null);
		}
	}

	public static string getCmd(){
		return "ManualRoomJoin";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// All four search fields are strings, including stake_id and seat_max, so any number has to be set
/// as text.
/// </summary>
public class FindRoomRequest : ApiBase {

	public FindRoomRequest(ISFSObject packObj): base(packObj){
		this.game_type = _getStrMem("game_type");
		this.stake_id = _getStrMem("stake_id");
		this.speed = _getStrMem("speed");
		this.seat_max = _getStrMem("seat_max");
    }

	public FindRoomRequest() : base(){}

	public string game_type;
	public string stake_id;
	public string speed;
	public string seat_max;
	protected override void loadUp(){
		_putStrMem("game_type", this.game_type);
		_putStrMem("stake_id", this.stake_id);
		_putStrMem("speed", this.speed);
		_putStrMem("seat_max", this.seat_max);
	}
	public static string getCmd(){
		return "FindRoom";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Combines the nested-object pattern for result with the list pattern for rooms. The two are read
/// independently, so rooms can be filled even when result is null.
/// </summary>
public class FindRoomResponse : ApiBase {

	public FindRoomResponse(ISFSObject packObj): base(packObj){
		if(_getObjMem("result") != null){
			this.result = new ResultObj(_getObjMem("result"));
		}
		this.rooms = _get_rooms("rooms");
    }

	public FindRoomResponse() : base(){}

	public ResultObj result;
	public List<SimpleRoom> rooms = new List<SimpleRoom>();
	protected override void loadUp(){
		if(this.result != null){
		_putObjMem("result", this.result.toSFS());
		} else {
		_putObjMem("result", null);
		}
		_put_rooms("rooms", this.rooms);
	}

	/// <summary>
	/// Builds one SimpleRoom per array entry and appends them to rooms in array order; a missing
	/// array leaves the list empty.
	/// </summary>
	List<SimpleRoom> _get_rooms(string key){
		ISFSArray arr = _packObj.GetSFSArray(key);
		if(arr == null){
			return this.rooms;
		}
		for(int i = 0; i < arr.Count; ++i){
			SimpleRoom element = new SimpleRoom(arr.GetSFSObject(i));
			this.rooms.Add(element);
		}
		return this.rooms;
	}

	/// <summary>
	/// Writes rooms as an array of each SimpleRoom's own packet, building a new array on each toSFS
	/// call.
	/// </summary>
	void _put_rooms(string key, List<SimpleRoom> arr){
		ISFSArray sfsArr = new SFSArray();
		for(int i=0; i < arr.Count ; ++i){
			sfsArr.AddSFSObject(arr[i].toSFS());
		}
		_packObj.PutSFSArray(key, sfsArr);
	}
	public static string getCmd(){
		return "FindRoom";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// Empty like RoomListRequest; it carries only the StopRoomUpdate command name.
/// </summary>
public class StopRoomUpdateRequest : ApiBase {

	public StopRoomUpdateRequest(ISFSObject packObj): base(packObj){
    }

	public StopRoomUpdateRequest() : base(){}

	protected override void loadUp(){
	}
	public static string getCmd(){
		return "StopRoomUpdate";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Carries a single SimpleRoom under "room", the same element type that FindRoomResponse lists;
/// room stays null when the packet has no such object.
/// </summary>
public class RoomUpdateResponse : ApiBase {

	public RoomUpdateResponse(ISFSObject packObj): base(packObj){
		if(_getObjMem("room") != null){
			this.room = new SimpleRoom(_getObjMem("room"));
		}
    }

	public RoomUpdateResponse() : base(){}

	public SimpleRoom room;
	protected override void loadUp(){
		if(this.room != null){
		_putObjMem("room", this.room.toSFS());
		} else {
		_putObjMem("room", null);
		}
	}

	public static string getCmd(){
		return "RoomUpdate";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Pairs an int room_id with a bool auto_max_buyin. Both are value types and are always written, so
/// leaving auto_max_buyin unset sends false and leaving room_id unset sends 0.
/// </summary>
public class JoinFoundRoomRequest : ApiBase {

	public JoinFoundRoomRequest(ISFSObject packObj): base(packObj){
		this.room_id = _getIntMem("room_id");
		this.auto_max_buyin = _getBoolMem("auto_max_buyin");
    }

	public JoinFoundRoomRequest() : base(){}

	public int room_id;
	public bool auto_max_buyin;
	protected override void loadUp(){
		_putIntMem("room_id", this.room_id);
		_putBoolMem("auto_max_buyin", this.auto_max_buyin);
	}

	public static string getCmd(){
		return "JoinFoundRoom";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Has the same result-only shape as ManualRoomJoinResponse, under the JoinFoundRoom command.
/// </summary>
public class JoinFoundRoomResponse : ApiBase {

	public JoinFoundRoomResponse(ISFSObject packObj): base(packObj){
		if(_getObjMem("result") != null){
			this.result = new ResultObj(_getObjMem("result"));
		}
    }

	public JoinFoundRoomResponse() : base(){}

	public ResultObj result;
	protected override void loadUp(){
		if(this.result != null){
		_putObjMem("result", this.result.toSFS());
		} else {
		_putObjMem("result", null);
		}
	}

	public static string getCmd(){
		return "JoinFoundRoom";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{

/// <summary>
/// Empty request under the Test command; its packet has no keys.
/// </summary>
public class TestRequest : ApiBase {

	public TestRequest(ISFSObject packObj): base(packObj){
    }

	public TestRequest() : base(){}

	protected override void loadUp(){
	}
	public static string getCmd(){
		return "Test";
	}
	public string Cmd(){
		return getCmd();
	}
}

}

namespace Api{
/// <summary>
/// Three long fields (given_amount, amount_total and event_ends_in) sit beside four strings. Each
/// keeps the long helpers on both the read and write side so its type matches.
/// </summary>
public class GainEventCoinResponse : ApiBase {

	public GainEventCoinResponse(ISFSObject packObj): base(packObj){
		this.asset_code = _getStrMem("asset_code");
		this.coin_name = _getStrMem("coin_name");
		this.given_amount = _getLongMem("given_amount");
		this.amount_total = _getLongMem("amount_total");
		this.event_ends_in = _getLongMem("event_ends_in");
		this.event_name = _getStrMem("event_name");
		this.asset_bg_code = _getStrMem("asset_bg_code");
    }

	public GainEventCoinResponse() : base(){}

	public string asset_code;
	public string coin_name;
	public long given_amount;
	public long amount_total;
	public long event_ends_in;
	public string event_name;
	public string asset_bg_code;
	protected override void loadUp(){
		_putStrMem("asset_code", this.asset_code);
		_putStrMem("coin_name", this.coin_name);
		_putLongMem("given_amount", this.given_amount);
		_putLongMem("amount_total", this.amount_total);
		_putLongMem("event_ends_in", this.event_ends_in);
		_putStrMem("event_name", this.event_name);
		_putStrMem("asset_bg_code", this.asset_bg_code);
	}

	public static string getCmd(){
		return "GainEventCoin";
	}
	public string Cmd(){
		return getCmd();
	}
}

}
