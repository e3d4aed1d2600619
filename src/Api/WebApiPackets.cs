/*
 * Holds paired request and response packet classes for several web API calls: the auth FCM key,
 * password reset, event ranking, push keys, event profile and event coin stock. Each class derives
 * from ApiBase. The constructor that takes an ISFSObject reads the fields out of it by key name,
 * and loadUp writes the same fields back under the same keys. Request classes also expose a static
 * mReq_url path. Both halves of a pair return the same command name from getCmd, and Cmd is an
 * instance wrapper over it.
 */
namespace Api
{
using System.Collections.Generic;

/// <summary>
/// Carries an account with its FCM key and OneSignal key to the /auth/fcmkey path.
/// </summary>
public class AuthFcmkeyRequest : ApiBase {
    public static readonly string mReq_url = "/auth/fcmkey";

    public string account;
    public string fcm_key;
    public string one_sig_key;

    /// <summary>
    /// Each key read here must match the key loadUp writes, or a field sent by one side arrives at
    /// its default on the other.
    /// </summary>
    public AuthFcmkeyRequest(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        account = _getStrMem("account");
        fcm_key = _getStrMem("fcm_key");
        one_sig_key = _getStrMem("one_sig_key");
    }

    /// <summary>
    /// Leaves every field at its default so the caller can assign values before the object is
    /// serialized.
    /// </summary>
    public AuthFcmkeyRequest() : base() {
    }

    /// <summary>
    /// Writes the fields under the same names the packet constructor reads, so a written packet can
    /// be read back field for field.
    /// </summary>
    override protected void loadUp() {
        _putStrMem("account", account);
        _putStrMem("fcm_key", fcm_key);
        _putStrMem("one_sig_key", one_sig_key);
    }

    /// <summary>
    /// Static, so callers can get the command name without an instance; AuthFcmkeyResponse returns
    /// the identical string, which ties the pair together.
    /// </summary>
    public static string getCmd() {
        return "AuthFcmkey";
    }

    public string Cmd() {
        return getCmd();
    }
}

/// <summary>
/// Returns a result_code together with the FCM and OneSignal keys, under the same key names the
/// request uses.
/// </summary>
public class AuthFcmkeyResponse : ApiBase {

    public string result_code;
    public string fcm_key;
    public string one_sig_key;

    public AuthFcmkeyResponse(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        result_code = _getStrMem("result_code");
        fcm_key = _getStrMem("fcm_key");
        one_sig_key = _getStrMem("one_sig_key");
    }

    public AuthFcmkeyResponse() : base() {
    }

    override protected void loadUp() {
        _putStrMem("result_code", result_code);
        _putStrMem("fcm_key", fcm_key);
        _putStrMem("one_sig_key", one_sig_key);
    }

    public static string getCmd() {
        return "AuthFcmkey";
    }

    public string Cmd() {
        return getCmd();
    }

}

/// <summary>
/// Asks the /auth/resetpwd path to reset the password for an account, passing a lang value with it.
/// </summary>
public class AuthResetpwdRequest : ApiBase {
    public static readonly string mReq_url = "/auth/resetpwd";

    public string account;
    public string lang;

    public AuthResetpwdRequest(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        account = _getStrMem("account");
        lang = _getStrMem("lang");
    }

    public AuthResetpwdRequest() : base() {
    }

    override protected void loadUp() {
        _putStrMem("account", account);
        _putStrMem("lang", lang);
    }

    public static string getCmd() {
        return "AuthResetpwd";
    }

    public string Cmd() {
        return getCmd();
    }
}

/// <summary>
/// Answers a reset with a code and a message, and echoes the account.
/// </summary>
public class AuthResetpwdResponse : ApiBase {

    public string result_code;
    public string result_msg;
    public string account;

    public AuthResetpwdResponse(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        result_code = _getStrMem("result_code");
        result_msg = _getStrMem("result_msg");
        account = _getStrMem("account");
    }

    public AuthResetpwdResponse() : base() {
    }

    override protected void loadUp() {
        _putStrMem("result_code", result_code);
        _putStrMem("result_msg", result_msg);
        _putStrMem("account", account);
    }

    public static string getCmd() {
        return "AuthResetpwd";
    }

    public string Cmd() {
        return getCmd();
    }

}

/// <summary>
/// Requests the rank range start_rank to end_rank for one event on behalf of user_id; this class
/// does not check the order of the two bounds.
/// </summary>
public class EventRankingRequest : ApiBase {
    public static readonly string mReq_url = "/event/ranking";

    public int user_id;
    public string event_id;
    public int start_rank;
    public int end_rank;

    public EventRankingRequest(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        user_id = _getIntMem("user_id");
        event_id = _getStrMem("event_id");
        start_rank = _getIntMem("start_rank");
        end_rank = _getIntMem("end_rank");
    }

    public EventRankingRequest() : base() {
    }

    override protected void loadUp() {
        _putIntMem("user_id", user_id);
        _putStrMem("event_id", event_id);
        _putIntMem("start_rank", start_rank);
        _putIntMem("end_rank", end_rank);
    }

    public static string getCmd() {
        return "EventRanking";
    }

    public string Cmd() {
        return getCmd();
    }
}

/// <summary>
/// Holds a list of EventRank entries plus the requesting user's own rank, score, nick, default
/// image index and photo URL.
/// </summary>
public class EventRankingResponse : ApiBase {

    public string event_id;
    /// <summary>
    /// Initialised to an empty list so _get_ranks can append to it during construction and
    /// _put_ranks can iterate it even when nothing was received.
    /// </summary>
    public List<EventRank> ranks = new List<EventRank>();
    public int my_rank;
    public long my_score;
    public string nick;
    public int default_img;
    public string photo_url;

    public EventRankingResponse(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        event_id = _getStrMem("event_id");
        ranks = _get_ranks("ranks");
        my_rank = _getIntMem("my_rank");
        // The score is read as a long, while the ranks and the image index are ints.
        my_score = _getLongMem("my_score");
        nick = _getStrMem("nick");
        default_img = _getIntMem("default_img");
        photo_url = _getStrMem("photo_url");
    }

    public EventRankingResponse() : base() {
    }

    override protected void loadUp() {
        _putStrMem("event_id", event_id);
        _put_ranks("ranks", ranks);
        _putIntMem("my_rank", my_rank);
        _putLongMem("my_score", my_score);
        _putStrMem("nick", nick);
        _putIntMem("default_img", default_img);
        _putStrMem("photo_url", photo_url);
    }

    /// <summary>
    /// Appends one EventRank per element to the existing ranks list and returns that same list.
    /// When the key is absent it returns the list unchanged, which is empty during construction.
    /// For example, a three-element array yields three entries in array order.
    /// </summary>
    private List<EventRank> _get_ranks(string key) {
        var sfsArr = _packObj.GetSFSArray(key);
        if (sfsArr == null) {
            return ranks;
        }

        for (int i = 0; i < sfsArr.Count; i++)
        {
            ranks.Add(new EventRank(sfsArr.GetSFSObject(i)));
        }
        return ranks;
    }

    /// <summary>
    /// Builds a new SFSArray from each entry's toSFS result, in list order, and stores it under the
    /// key; arr must not be null because its Count is read.
    /// </summary>
    private void _put_ranks(string key, List<EventRank> arr) {
        var sfsArr = new Sfs2X.Entities.Data.SFSArray();
        for (int i = 0; i < arr.Count; i++)
        {
            sfsArr.AddSFSObject(arr[i].toSFS());
        }
        _packObj.PutSFSArray(key, sfsArr);
    }

    public static string getCmd() {
        return "EventRanking";
    }

    public string Cmd() {
        return getCmd();
    }

}

/// <summary>
/// Sends a passwd and a filterkey to the /etc/pushkeys path.
/// </summary>
public class EtcPushkeysRequest : ApiBase {
    public static readonly string mReq_url = "/etc/pushkeys";

    public string passwd;
    public string filterkey;

    public EtcPushkeysRequest(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        passwd = _getStrMem("passwd");
        filterkey = _getStrMem("filterkey");
    }

    public EtcPushkeysRequest() : base() {
    }

    override protected void loadUp() {
        _putStrMem("passwd", passwd);
        _putStrMem("filterkey", filterkey);
    }

    public static string getCmd() {
        return "EtcPushkeys";
    }

    public string Cmd() {
        return getCmd();
    }
}

/// <summary>
/// Returns a result_code, echoes the filterkey, and carries the keys as a string array.
/// </summary>
public class EtcPushkeysResponse : ApiBase {

    public string result_code;
    public string filterkey;
    public string[] keys;

    public EtcPushkeysResponse(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        result_code = _getStrMem("result_code");
        filterkey = _getStrMem("filterkey");
        // Read with the string-array helper rather than the single-string one, and written back in
        // loadUp with its matching put helper.
        keys = _getStrArrMem("keys");
    }

    public EtcPushkeysResponse() : base() {
    }

    override protected void loadUp() {
        _putStrMem("result_code", result_code);
        _putStrMem("filterkey", filterkey);
        _putStrArrMem("keys", keys);
    }

    public static string getCmd() {
        return "EtcPushkeys";
    }

    public string Cmd() {
        return getCmd();
    }

}

/// <summary>
/// Requests the event profile of the given user_id from the /event/profile path.
/// </summary>
public class EventProfileRequest : ApiBase {
    public static readonly string mReq_url = "/event/profile";

    public int user_id;

    public EventProfileRequest(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        user_id = _getIntMem("user_id");
    }

    public EventProfileRequest() : base() {
    }

    override protected void loadUp() {
        _putIntMem("user_id", user_id);
    }

    public static string getCmd() {
        return "EventProfile";
    }

    public string Cmd() {
        return getCmd();
    }
}

/// <summary>
/// Reports hand and win counts as ints, with created_at kept as a string exactly as received rather
/// than parsed.
/// </summary>
public class EventProfileResponse : ApiBase {

    public string result_code;
    public string result_msg;
    public int hand_count;
    public int win_count;
    public string created_at;

    public EventProfileResponse(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        result_code = _getStrMem("result_code");
        result_msg = _getStrMem("result_msg");
        hand_count = _getIntMem("hand_count");
        win_count = _getIntMem("win_count");
        created_at = _getStrMem("created_at");
    }

    public EventProfileResponse() : base() {
    }

    override protected void loadUp() {
        _putStrMem("result_code", result_code);
        _putStrMem("result_msg", result_msg);
        _putIntMem("hand_count", hand_count);
        _putIntMem("win_count", win_count);
        _putStrMem("created_at", created_at);
    }

    public static string getCmd() {
        return "EventProfile";
    }

    public string Cmd() {
        return getCmd();
    }

}

/// <summary>
/// Sends an access_key and an event_id to the /event/coinstock path.
/// </summary>
public class EventCoinstockRequest : ApiBase {
    public static readonly string mReq_url = "/event/coinstock";

    public string access_key;
    public string event_id;

    public EventCoinstockRequest(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        access_key = _getStrMem("access_key");
        event_id = _getStrMem("event_id");
    }

    public EventCoinstockRequest() : base() {
    }

    override protected void loadUp() {
        _putStrMem("access_key", access_key);
        _putStrMem("event_id", event_id);
    }

    public static string getCmd() {
        return "EventCoinstock";
    }

    public string Cmd() {
        return getCmd();
    }
}

/// <summary>
/// Returns a result code and message, the event_id, and the coin amount for that event.
/// </summary>
public class EventCoinstockResponse : ApiBase {

    public string result_code;
    public string result_msg;
    public string event_id;
    public long coin_amount;

    public EventCoinstockResponse(Sfs2X.Entities.Data.ISFSObject packObj) : base(packObj) {
        result_code = _getStrMem("result_code");
        result_msg = _getStrMem("result_msg");
        event_id = _getStrMem("event_id");
        // Read as a long, and written back as a long by loadUp under the same key.
        coin_amount = _getLongMem("coin_amount");
    }

    public EventCoinstockResponse() : base() {
    }

    override protected void loadUp() {
        _putStrMem("result_code", result_code);
        _putStrMem("result_msg", result_msg);
        _putStrMem("event_id", event_id);
        _putLongMem("coin_amount", coin_amount);
    }

    public static string getCmd() {
        return "EventCoinstock";
    }

    public string Cmd() {
        return getCmd();
    }

}

}  // End namespace
