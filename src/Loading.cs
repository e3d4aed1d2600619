/*
 * Drives the loading scene from the version check to a signed-in session. Awake fixes frame rate
 * and language, and Start fills localized labels and calls AuthVersion, whose callback checks
 * version and service status and then runs StartCheckAssetCode to download missing asset images.
 * TryLogin then reuses a stored access key or asks SetState to show the login panels. The OnButton
 * handlers validate input and send sign-in, sign-up, reset or account-connect requests, and each
 * success callback stores the returned key before connecting to the socket server. SetState is the
 * one place that switches panels, and _curState and _fillAmount drive the progress bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using Api;
using Facebook.Unity;
using Sfs2X.Entities.Data;

public class Loading : MonoBehaviour
{

	/// <summary>
	/// Set in Awake so other objects can reach the active loading screen.
	/// </summary>
	public static Loading _instance;

    public UIRoot _uiroot;            // 루트
    public UITexture _BG;             // BG

    /// <summary>
    /// Static, so it outlives this scene; while true, the email and Facebook buttons connect the
    /// account of _accessKeyUpgrade instead of signing in or creating a new account.
    /// </summary>
    public static bool _isUpgrade;
    /// <summary>
    /// Sent as access_key by AuthEmailconnect and AuthConnectfacebook; it is never assigned here.
    /// </summary>
    public static string _accessKeyUpgrade;

    [Header("Status Msg")]
    public UILabel _status;
    public UILabel _percent;

    [Header("Login Select UI")]
    public GameObject _loginSelect;
    public GameObject _emailLogin;
    public UILabel _emailLoginMsg;
    public GameObject _emailCreate;
    public UILabel _emailCreateMsg;
    public GameObject _resetPassword;
    public UILabel _emailResetMsg;

    public UIInput _email;
    public UIInput _password;
    public UIInput _emailInput;
    public UIInput _passwordInput;
    public UIInput _confirmInput;
    public UIInput _resetInput;

    /// <summary>
    /// Written only by SetState and read by ProgressUpdate, which creeps the bar only while it is
    /// "version" or "asset".
    /// </summary>
    public string _curState;

    [Header("Progress Bar")]
    public UISprite _progressBar;
    /// <summary>
    /// Fraction of the bar at which the version phase ends and the asset phase begins, e.g. 0.3
    /// means 30% of the width.
    /// </summary>
    public float _p1_version;
    /// <summary>
    /// Current upper limit for the asset phase, moved up 0.1 per asset code by StartCheckAssetCode.
    /// </summary>
    float _p2_asset;

    public UILabel _fbBonus;
    /// <summary>
    /// Bar fill from 0 to 1; the sprite width is this times _progress_max.
    /// </summary>
    float _fillAmount = 0f;
    /// <summary>
    /// Full bar width in pixels, read from the sprite's width as set in the scene before Awake sets
    /// that width to 0.
    /// </summary>
    int _progress_max;
    public GameObject _progressAnim;


    [Header("Language")]
    public UILabel _loginFB;
    public UILabel _loginEmail;
    public UILabel _loginGuest;
    public UILabel _loginCreate;

    public GameObject _create;
    public UILabel _alreadyUpgrade;

    public UILabel _emailLoginTitle;
    public UILabel _emailLoginBtn;
    public UILabel _forgetPassword;
    public UILabel _createNew;

    public UILabel _emailCreateTitle;
    public UILabel _emailCreateText;
    public UILabel _emailCreateBtn;
    public UILabel _alreadyHave;

    public GameObject _already;

    public UILabel _resetPasswordTitle;
    public UILabel _resetPasswordText;
    public UILabel _resetPasswordBtn;

    public UILabel _version;

    string STR_LOADING;

    void Awake()
    {
        // vSyncCount must be 0, or Unity ignores targetFrameRate and follows the display refresh
        // instead.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        _instance = this;

        // Read the designed width before zeroing it; swapping these two lines would make the full
        // width 0 and the bar would never grow.
        _progress_max = _progressBar.GetComponent<UISprite>().width;
        _progressBar.GetComponent<UISprite>().width = 0;

        _progressBar.transform.parent.gameObject.SetActive(true);


        // 최초 게임실행시 시스템 언어로 랭귀지 강제.
        if( DBManager.Instance.GetLanguageAlready() == 0 ){
            // Setting the flag first makes this system-language detection run only on the very
            // first launch; after that the stored choice wins, even if the device language
            // changes.
            DBManager.Instance.SetLanguageAlready(1);
        
            // Any system language not listed below falls back to "EN"; both Chinese and
            // ChineseSimplified map to "CS".
            string lang = "EN";

            if( Application.systemLanguage == SystemLanguage.Spanish ){
                lang = "ES";
            }
            else if( Application.systemLanguage == SystemLanguage.Indonesian ){
                lang = "ID";
            }
            else if( Application.systemLanguage == SystemLanguage.Korean ){
                lang = "KR";
            }
            else if( Application.systemLanguage == SystemLanguage.Portuguese ){
                lang = "PR";
            }
            else if( Application.systemLanguage == SystemLanguage.Italian ){
                lang = "IT";
            }
            else if( Application.systemLanguage == SystemLanguage.French ){
                lang = "FR";
            }
            else if( Application.systemLanguage == SystemLanguage.Turkish ){
                lang = "TU";
            }
            else if( Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified ){
                lang = "CS";
            }   
            else if( Application.systemLanguage == SystemLanguage.ChineseTraditional ){
                lang = "CT";
            }   

             
            StringDataManager.ActiveLanguages = StringDataManager.GetLangByString(lang);
            DBManager.Instance.SetGameLanguage((int)StringDataManager.ActiveLanguages);
        }
        else{
            // Restores the language stored on first launch, or later by other code through
            // SetGameLanguage.
            StringDataManager.ActiveLanguages = (Languages)DBManager.Instance.GetGameLanguage();
        }

        // Copied once here so every request built below sends the same client_ver.
        WebManager.VERSION = Application.version;
    }

    void Start()
    {   
        // Screen size in UI units: with a pixel adjustment of 0.5 on a 1440-pixel-wide screen the
        // stored width is 720.
        float scrWidth = UIRoot.GetPixelSizeAdjustment(_uiroot.gameObject) * Screen.width;
        float scrHeight = UIRoot.GetPixelSizeAdjustment(_uiroot.gameObject) * Screen.height;

        PlayerManager.Instance._scrWidth = scrWidth;
        PlayerManager.Instance._scrHeight = scrHeight;

        // Loads the atlas that OnDestroy unloads by the same name.
        ResourceLoad();

        // Language
        STR_LOADING = StringDataManager.GetString("LOADING", "LOADING");
        _loginGuest.text = StringDataManager.GetString("LOADING", "PLAY_AS_GUEST");
        _loginCreate.text = StringDataManager.GetString("LOADING", "CREATE_ACCOUNT");

        _alreadyUpgrade.text = StringDataManager.GetString("LOADING", "ALREADY_HAVE_ACCOUNT");

        _emailLoginTitle.text = StringDataManager.GetString("LOADING", "WELCOME_BACK_TITLE");
        _emailLoginBtn.text = StringDataManager.GetString("LOADING", "LOGIN");
        _forgetPassword.text = StringDataManager.GetString("LOADING", "FORGET_YOUR_PASSWORD");
        _createNew.text = StringDataManager.GetString("LOADING", "CREATE_NEW_ACCOUNT");

        _email.defaultText = StringDataManager.GetString("LOADING", "EMAIL");
        _password.defaultText = StringDataManager.GetString("LOADING", "PASSWORD");

        _emailCreateTitle.text = StringDataManager.GetString("LOADING", "NEW_ACCOUNT");
        _emailCreateText.text = string.Empty;
        _emailCreateBtn.text = StringDataManager.GetString("LOADING", "CREATE_ACCOUNT");
        _alreadyHave.text = StringDataManager.GetString("LOADING", "ALREADY_HAVE_ACCOUNT");

        _emailInput.defaultText = StringDataManager.GetString("LOADING", "EMAIL");
        _passwordInput.defaultText = StringDataManager.GetString("LOADING", "PASSWORD");
        _confirmInput.defaultText = StringDataManager.GetString("LOADING", "CONFIRM_PASSWORD");

        _resetPasswordTitle.text = StringDataManager.GetString("LOADING", "RESET_PASSWORD_TITLE");
        _resetPasswordText.text = StringDataManager.GetString("LOADING", "RESET_PASSWORD_TEXT");
        _resetPasswordBtn.text = StringDataManager.GetString("LOADING", "RESET");

        _resetInput.defaultText = StringDataManager.GetString("LOADING", "EMAIL");

        // Must come after Awake, which fills WebManager.VERSION.
        _version.text = "Ver" + WebManager.VERSION;

        ConnectionLost.Instance.Init();

        // cache폴더에서 임시파일들 삭제
        PokerUtil.DeleteCache();

        // Last step of Start, so every label and default text is localized before the first
        // request changes state.
        AuthVersion();
    }

    /// <summary>
    /// Runs once per frame while "version" is set, adding 0.01 a frame until _p1_version (e.g. 0.3
    /// is reached in about 30 frames), and in "asset" adds 0.001 a frame toward _p2_asset. Other
    /// code may set _fillAmount directly; this loop only redraws it.
    /// </summary>
    IEnumerator ProgressUpdate()
    {
        while (_fillAmount <= 1)
        {
            if (_curState.Equals("version") && _fillAmount < _p1_version)
            {
                _fillAmount += 0.01f;
            }
            if (_curState.Equals("asset") && _fillAmount < _p2_asset)
            {
                _fillAmount += 0.001f;
            }
            // With _progress_max 600 and _fillAmount 0.45 the sprite width becomes 270, and the
            // animation is moved to that same x so it rides the bar's end.
            int w = (int)(_progress_max * _fillAmount);
            _progressBar.GetComponent<UISprite>().width = w;

			_progressAnim.gameObject.transform.localPosition = new Vector3(w, 0f, 0f);       

            ShowStatus();


            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// SetState("version") resets the fill to 0 and starts ProgressUpdate before the request goes
    /// out.
    /// </summary>
    void AuthVersion()
    {
        SetState("version");
        WebManager.Instance.Request(AuthVersionRequest.mReq_url, AuthVersionRequestObj(), OnAuthVersion);
    }

    string AuthVersionRequestObj()
    {
        AuthVersionRequest req = new AuthVersionRequest();
        // The same device, OS, language and version fields are sent by AuthSignin, AuthSignup and
        // AuthSigninfb.
        req.device_id = SystemInfo.deviceUniqueIdentifier;
        req.type_os = PokerUtil.GetTypeOS();
        req.os_ver = SystemInfo.operatingSystem;
        req.lang = StringDataManager.GetLang();
        req.client_ver = WebManager.VERSION;

        return req.toJson();
    }

    /// <summary>
    /// Any parse or field error ends in the catch, which hands the same URL and retry payload back
    /// to ServerError so the request can be sent again with this method as its callback.
    /// </summary>
    void OnAuthVersion(string response, string retry_request)
    {
        try
        {
            ISFSObject sfsObj = SFSObject.NewFromJsonData(response);
            PlayerManager.Instance._authVersion = new AuthVersionResponse(sfsObj);

            // 서버접속 주소가 내려온 경우 셋팅
            if (PlayerManager.Instance._authVersion.sfs_addr != null)
            {
                // The host is overridden only when the server sends an address; the port is
                // assigned every time, even when no address came with it.
                SFManager.Instance.Host = PlayerManager.Instance._authVersion.sfs_addr;
            }
            SFManager.Instance.TcpPort = PlayerManager.Instance._authVersion.sfs_port;

            // A missing status becomes empty, which is not "latest", so it shows the update popup
            // with an empty type.
            string version_status = string.Empty;
            if (PlayerManager.Instance._authVersion.version_status != null)
            {
                version_status = PlayerManager.Instance._authVersion.version_status;
            }

            if (version_status.Equals("latest"))
            {
                CheckService();
            }
            else
            {
                VersionUpdate.Instance._type = version_status;
                PopupManager.Instance.SetPopup(PopupManager.PopupType.VersionUpdate);
            }
        }
        catch(Exception e)
        {
            ServerError.Instance.SetRetry(AuthVersionRequest.mReq_url, retry_request, OnAuthVersion);
            PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
        }
    }


    /// <summary>
    /// Public and reading only the stored _authVersion, so it can be called again once the version
    /// popup is closed. A missing or non-"live" status shows the maintenance popup and stops the
    /// flow here.
    /// </summary>
    public void CheckService()
    {
        string service_status = string.Empty;
        if (PlayerManager.Instance._authVersion.service_status != null)
        {
            service_status = PlayerManager.Instance._authVersion.service_status;
        }

        if (service_status.Equals("live"))
        {
            StartCoroutine( StartCheckAssetCode() );
        }
        else
        {
            PopupManager.Instance.SetPopup(PopupManager.PopupType.Maintenance);
        }
    }

	private void TryLogin()
	{	
     	string access_key = DBManager.Instance.GetAccessKey();
		
		// The bonus shown under the Facebook button is comma-formatted into the "{0}" slot; the
		// upgrade wording is used while _isUpgrade is set.
		long fb_bonus = PlayerManager.Instance._authVersion.fb_signup_bonus;
        if(!_isUpgrade)
            _fbBonus.text = StringDataManager.GetString("LOADING", "LOGINFB_GETCHIPS").Replace("{0}", PokerUtil.ConvertDisplayNumberForComma(fb_bonus ));
        else
            _fbBonus.text = StringDataManager.GetString("LOADING", "UPGRADE_ACCOUNT_TOFB_TXT").Replace("{0}", PokerUtil.ConvertDisplayNumberForComma(fb_bonus ));               

	   
        // No stored key means a first run or a cleared account, so the login choices are shown; a
        // key from a Facebook account first needs its token checked.
        if (string.IsNullOrEmpty(access_key))
        {
            SetState("select_login");
        }
        else if (DBManager.Instance.GetAccountIsFB() == 1)
        {
            StartCoroutine(StartIsExpired());
        }
        else
        {
            FCMManager.Instance.Init();
            SFManager.Instance.Connect();
        }
	}

    /// <summary>
    /// Waits at most 20 × 0.1 s = 2 s for the Facebook SDK. If it is ready and the token has
    /// expired, the login panel is shown and a Facebook login is started; otherwise, including when
    /// the SDK never became ready, the stored key is used to connect.
    /// </summary>
    System.Collections.IEnumerator StartIsExpired(){
        int cnt = 20;
        while( !FB.IsInitialized && cnt > 0){
            cnt--;
            yield return new WaitForSeconds(0.1f);
        }

        if( FB.IsInitialized && PlayerManager.Instance.IsFBTokenExpired() ){
            SetState("select_login");
            PlayerManager.Instance.FBLogin();
        }
        else{
            FCMManager.Instance.Init();
            SFManager.Instance.Connect();
        }
        yield return null;
    }

    /// <summary>
    /// Null version data or a null asset list skips every download and goes straight to a full bar
    /// and TryLogin.
    /// </summary>
    public IEnumerator StartCheckAssetCode()
    {
        if ((PlayerManager.Instance._authVersion != null) && (PlayerManager.Instance._authVersion.assetCodes != null))
        {
            SetState("asset");
            // The fill jumps to the end of the version phase in case ProgressUpdate had not
            // reached it yet.
            _fillAmount = _p1_version;
            ShowStatus();

            for (int i = 0; i < PlayerManager.Instance._authVersion.assetCodes.Count; i++)
            {
                // With _p1_version 0.3, asset 0 may creep up to 0.4, asset 1 to 0.5, and so on;
                // with eight or more assets the limit goes past 1.
                _p2_asset = _p1_version + (0.1f * (i + 1));

                AssetCode ac = PlayerManager.Instance._authVersion.assetCodes[i];
                string filenm = ac.code + ".png";

                // Each asset is cached as its code plus ".png" in persistent data, so a file
                // already saved is not downloaded again.
                string path = Application.persistentDataPath + "/" + filenm;

                // 해당 애셋이 없으면 webfile을 다운로드해서 로컬에 저장
                if (!File.Exists(path))
                {
                    // The timeout adds up Time.deltaTime over frames, so it counts about 15 s of
                    // frame time, not wall-clock time.
                    float timer = 0.0f;
                    float timeOut = 15.0f;
                    bool failed = false;

                    WWW www = new WWW(ac.img_url);
                    while (!www.isDone)
                    {
                        if (timer > timeOut) { failed = true; break; }
                        timer += Time.deltaTime;
                        yield return null;
                    }

                    // A timeout or download error writes nothing, so a later run of this method
                    // finds no file and tries the download again; either way the loop goes on to
                    // the next asset.
                    if (!failed && string.IsNullOrEmpty(www.error))
                        File.WriteAllBytes(path, www.bytes);
                    www.Dispose();

                    // Clamped because the 0.1 steps can go past 1 when there are many assets; this
                    // set is done only for assets that were downloaded.
                    _fillAmount = _p1_version + (0.1f * (i + 1));
                    if (_fillAmount > 1)
                        _fillAmount = 1;
                    ShowStatus();
                }
            }
        }

		// Fills the bar and sets the label to "100%" even when nothing was downloaded.
		SetProgressbarMax ();

		// Keeps the full bar on screen for a quarter second before TryLogin may swap it for the
		// login panels.
		yield return new WaitForSeconds (0.25f);

        TryLogin();

        yield return null;
    }

    /// <summary>
    /// SetState("signin") keeps the current panel up and shows the bar while the request is
    /// pending; a guest sign-in sends empty account and password.
    /// </summary>
    void AuthSignin(string type, string id, string pass)
    {
        SetState("signin");

        AuthSigninRequest req = new AuthSigninRequest();
        req.type_account = type;
        req.account = id;
        req.password = pass;
        req.device_id = SystemInfo.deviceUniqueIdentifier;
        req.type_os = PokerUtil.GetTypeOS();
        req.os_ver = SystemInfo.operatingSystem;
        req.lang = StringDataManager.GetLang();
        req.client_ver = WebManager.VERSION;
        WebManager.Instance.Request(AuthSigninRequest.mReq_url, req.toJson(), OnAuthSignin);
    }

    /// <summary>
    /// On success the key, account and a non-Facebook flag are stored before connecting, so
    /// TryLogin on a later launch can sign in without a panel. A failure code goes back to the
    /// email login panel with code and message joined by a space.
    /// </summary>
    void OnAuthSignin(string response, string retry_request)
    {
        try
        {
            AuthSigninResponse res = JsonUtility.FromJson<AuthSigninResponse>(response);

            if (res.result_code.Equals("SUCCESS"))
            {
                DBManager.Instance.SetAccessKey(res.access_key);
                DBManager.Instance.SetAccount(res.account);
                DBManager.Instance.SetAccountIsFB(0);
                FCMManager.Instance.Init();
                SFManager.Instance.Connect();
            }
            else
            {
                SetState("email_error", "" + res.result_code + " " + res.result_msg);
            }
        }
        catch(Exception e)
        {
            ServerError.Instance.SetRetry(AuthSigninRequest.mReq_url, retry_request, OnAuthSignin);
            PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
        }
    }

    /// <summary>
    /// Links an email and password to the account of _accessKeyUpgrade, without calling SetState
    /// first.
    /// </summary>
    void AuthEmailconnect(string id, string pass)
    {
        AuthEmailconnectRequest req = new AuthEmailconnectRequest();
        req.access_key = _accessKeyUpgrade;
        req.email = id;
        req.password = pass;
        req.lang = StringDataManager.GetLang();
        req.type_os = SystemInfo.operatingSystem;
        req.client_ver = WebManager.VERSION;
      
        WebManager.Instance.Request(AuthEmailconnectRequest.mReq_url, req.toJson(), OnAuthEmailconnect);
    }

    /// <summary>
    /// Success stores the returned key and email and connects. A failure shows code and message on
    /// the create-account panel.
    /// </summary>
    void OnAuthEmailconnect(string response, string retry_request)
    {
        try
        {
            AuthEmailconnectResponse res = JsonUtility.FromJson<AuthEmailconnectResponse>(response);

            if (res.result_code.Equals("SUCCESS"))
            {
                DBManager.Instance.SetAccessKey(res.access_key);
                DBManager.Instance.SetAccount(res.email);
                DBManager.Instance.SetAccountIsFB(0);
                FCMManager.Instance.Init();
                SFManager.Instance.Connect();
            }
            else
            {
                SetState("email_create_error", "" + res.result_code + " " + res.result_msg);
            }
        }
        catch(Exception e)
        {
            ServerError.Instance.SetRetry(AuthEmailconnectRequest.mReq_url, retry_request, OnAuthEmailconnect);
            PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
        }
    }

    void AuthSignup(string type, string id, string pass)
    {
        SetState("signup");

        AuthSignupRequest req = new AuthSignupRequest();
        req.type_account = type;
        req.account = id;
        req.password = pass;
        req.device_id = SystemInfo.deviceUniqueIdentifier;
        req.type_os = PokerUtil.GetTypeOS();
        req.os_ver = SystemInfo.operatingSystem;
        req.lang = StringDataManager.GetLang();
        req.client_ver = WebManager.VERSION;
        WebManager.Instance.Request(AuthSignupRequest.mReq_url, req.toJson(), OnAuthSignUp);
    }

    /// <summary>
    /// Same storage and connect steps as OnAuthSignin; a failure stays on the create-account panel
    /// instead of the login panel.
    /// </summary>
    void OnAuthSignUp(string response, string retry_request)
    {
        try
        {
            AuthSignupResponse res = JsonUtility.FromJson<AuthSignupResponse>(response);

            if (res.result_code.Equals("SUCCESS"))
            {
                DBManager.Instance.SetAccessKey(res.access_key);
                DBManager.Instance.SetAccount(res.account);
                DBManager.Instance.SetAccountIsFB(0);
                FCMManager.Instance.Init();
                SFManager.Instance.Connect();
            }
            else
            {
                SetState("email_create_error", "" + res.result_code + " " + res.result_msg);
            }
        }
        catch(Exception e)
        {
            ServerError.Instance.SetRetry(AuthSignupRequest.mReq_url, retry_request, OnAuthSignUp);
            PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
        }
    }

    /// <summary>
    /// SetState("email_forget") with no message clears the reset label while the request runs.
    /// </summary>
    void AuthReset(string account)
    {
        SetState("email_forget");

        AuthResetpwdRequest req = new AuthResetpwdRequest();
        req.account = account;
        req.lang = StringDataManager.GetLang();
        WebManager.Instance.Request(AuthResetpwdRequest.mReq_url, req.toJson(), OnAuthReset);
    }

    /// <summary>
    /// Both results keep the reset panel; only a failure puts the result code before the message.
    /// </summary>
    void OnAuthReset(string response, string retry_request)
    {
        try
        {
            AuthResetpwdResponse res = JsonUtility.FromJson<AuthResetpwdResponse>(response);
            if (res.result_code.Equals("SUCCESS"))
            {
                SetState("email_forget", "" + res.result_msg);
            }
            else
            {
                SetState("email_forget", "" + res.result_code + " " + res.result_msg);
            }
        }
        catch (Exception e)
        {
            ServerError.Instance.SetRetry(AuthResetpwdRequest.mReq_url, retry_request, OnAuthReset);
            PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
        }
    }

    /// <summary>
    /// Public so it can be called from outside this class once a Facebook login supplies the id and
    /// token.
    /// </summary>
    public void AuthSigninfb(string fb_id, string fb_access_token)
    {
        SetState("signin");

        AuthSigninfbRequest req = new AuthSigninfbRequest();
        req.fb_id = fb_id;
        req.fb_access_token = fb_access_token;
        req.device_id = SystemInfo.deviceUniqueIdentifier;
        req.type_os = PokerUtil.GetTypeOS();
        req.os_ver = SystemInfo.operatingSystem;
        req.lang = StringDataManager.GetLang();
        req.client_ver = WebManager.VERSION;
        WebManager.Instance.Request(AuthSigninfbRequest.mReq_url, req.toJson(), OnAuthSigninfb);
    }

    /// <summary>
    /// Links a Facebook login to the account of _accessKeyUpgrade; like AuthEmailconnect it does
    /// not change state before sending.
    /// </summary>
    public void AuthConnectfacebook(string fb_id, string fb_access_token)
    {
        
        AuthConnectfacebookRequest req = new AuthConnectfacebookRequest();
        req.access_key = _accessKeyUpgrade;
        req.fid = fb_id;
        req.fb_access_key = fb_access_token;
        req.lang = StringDataManager.GetLang();
        req.type_os = SystemInfo.operatingSystem;
        req.client_ver = WebManager.VERSION;

        WebManager.Instance.Request(AuthConnectfacebookRequest.mReq_url, req.toJson(), OnAuthConnectfacebook);
    }

    /// <summary>
    /// Success stores the Facebook id as the account and sets the Facebook flag to 1, so the next
    /// TryLogin goes through StartIsExpired.
    /// </summary>
    void OnAuthConnectfacebook(string response, string retry_request)
    {
        try
        {
            AuthConnectfacebookResponse res = JsonUtility.FromJson<AuthConnectfacebookResponse>(response);

            if (res.result_code.Equals("SUCCESS"))
            {
                DBManager.Instance.SetAccessKey(res.access_key);
                DBManager.Instance.SetAccount(res.fid);
                DBManager.Instance.SetAccountIsFB(1);
                FCMManager.Instance.Init();
                SFManager.Instance.Connect();
            }
            else
            {
                SetState("fb_error", "" + res.result_code + " " + res.result_msg);
            }
        }
        catch(Exception e)
        {
            ServerError.Instance.SetRetry(AuthConnectfacebookRequest.mReq_url, retry_request, OnAuthConnectfacebook);
            PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
        }
    }



    /// <summary>
    /// A failure message replaces the Facebook bonus text on the login panel instead of using a
    /// separate error label.
    /// </summary>
    void OnAuthSigninfb(string response, string retry_request)
    {
        try
        {
            AuthSigninfbResponse res = JsonUtility.FromJson<AuthSigninfbResponse>(response);

            if (res.result_code.Equals("SUCCESS"))
            {
                DBManager.Instance.SetAccessKey(res.access_key);
                DBManager.Instance.SetAccount(res.account);
                DBManager.Instance.SetAccountIsFB(1);
                FCMManager.Instance.Init();
                SFManager.Instance.Connect();
            }
            else
            {
                SetState("fb_error", "" + res.result_code + " " + res.result_msg);
            }
        }
        catch(Exception e)
        {
            ServerError.Instance.SetRetry(AuthSigninfbRequest.mReq_url, retry_request, OnAuthSigninfb);
            PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
        }
    }

    void OnPopupHideSignin()
    {
        SetState("select_login");
    }

    void OnPopupHideSignup()
    {
        SetState("email_create");
    }

    /// <summary>
    /// Buttons are told apart only by GameObject name, so renaming a button in the scene quietly
    /// turns off its case here. CanClick(false) gates every button before any case runs.
    /// </summary>
    public void OnButton(GameObject obj)
    {
        if (!ButtonManager.Instance.CanClick(false)) return;

        if (obj.name.Equals("Email"))
        {
            if (_isUpgrade)
            {
                SetState("email_create");
            }
            else
            {
                SetState("email_login");
            }
        }
        else if (obj.name.Equals("Cancel"))
        {
            SetState("select_login");
        }
        else if (obj.name.Equals("Guest"))
        {
            AuthSignin("guest", string.Empty, string.Empty);
        }
        else if (obj.name.Equals("OK"))
        {
            string id = _email.value;
            string pass = _password.value;

            // Email comes first, then password; one message covers both a short password and one
            // that fails IsValidPassword.
            if (!PokerUtil.IsValidEmail(id))
            {
                SetState("email_error", StringDataManager.GetString("LOADING", "INVALID_EMAIL"));
                return;
            }
            else if (pass.Length < 8 || !PokerUtil.IsValidPassword(pass))
            {
                SetState("email_error", StringDataManager.GetString("LOADING", "TOO_SHORT_PASSWORD"));
                return;
            }


            // The same form either upgrades the account in _accessKeyUpgrade or signs in with
            // email.
            if (_isUpgrade)
            {
                AuthEmailconnect(id, pass);
            }
            else
            {
                AuthSignin("email", id, pass);
            }
        }
        else if (obj.name.Equals("Create"))
        {
            SetState("email_create");
        }
        else if (obj.name.Equals("CreateOK"))
        {
            string id = _emailInput.value;
            string pass = _passwordInput.value;
            string confirm = _confirmInput.value;

            // Checks run in order: password confirmation, then email format, then password rules;
            // only the first failure is shown.
            if (!pass.Equals(confirm))
            {
                SetState("email_create_error", StringDataManager.GetString("LOADING", "PLEASE_CONFIRM_PASSWORD"));
                return;
            }
            else if (!PokerUtil.IsValidEmail(id))
            {
                SetState("email_create_error", StringDataManager.GetString("LOADING", "INVALID_EMAIL"));
                return;
            }
            else if (pass.Length < 8 || !PokerUtil.IsValidPassword(pass))
            {
                SetState("email_create_error", StringDataManager.GetString("LOADING", "TOO_SHORT_PASSWORD"));
                return;
            }

            if (_isUpgrade)
            {
                AuthEmailconnect(id, pass);
            }
            else
            {
                AuthSignup("email", id, pass);
            }
        }
        else if (obj.name.Equals("Already"))
        {
            SetState("select_login");
        }
        else if (obj.name.Equals("AlreadyUpgrade"))
        {			
            // Clearing the static flag before SetState makes the login panel redraw with normal
            // sign-in labels.
            _isUpgrade = false;
            SetState("select_login");
        }
        else if (obj.name.Equals("Forget"))
        {
            SetState("email_forget");
        }
        else if (obj.name.Equals("Reset"))
        {
            // The address is checked on the client so the reset request is sent only for a
            // valid-looking email.
            if (!PokerUtil.IsValidEmail(_resetInput.value))
            {
                SetState("email_forget", StringDataManager.GetString("LOADING", "INVALID_EMAIL"));
                return;
            }

            AuthReset(_resetInput.value);
        }
        else if (obj.name.Equals("ResetCancel"))
        {
            SetState("email_login");
        }
        else if (obj.name.Equals("CreateCancel"))
        {
            // During an upgrade the email login panel is skipped, so cancel goes back to the login
            // choices.
            if (_isUpgrade)
            {
                SetState("select_login");
            }
            else
            {
                SetState("email_login");
            }
        }
        else if (obj.name.Equals("FB"))
        {
            PlayerManager.Instance.FBLogin();
        }
    }

    /// <summary>
    /// "success" loads the Lobby scene and returns before any panel changes. Every other state
    /// except "signin" and "signup" first hides all four panels, then turns on the one for that
    /// state, so the panel on screen is always the last one set.
    /// </summary>
    public void SetState(string state, string msg = "")
    {
        // 메인으로 이동
        if (state.Equals("success"))
        {
            _curState = state;
            SceneManager.LoadScene("Lobby");
            return;
        }

        if (!state.Equals("signin") &&
            !state.Equals("signup"))
        {
            _loginSelect.SetActive(false);
            _emailLogin.SetActive(false);
            _emailCreate.SetActive(false);
            _resetPassword.SetActive(false);
        }

        _curState = state;

        // 플레이어 버전 체크
        if (state.Equals("version"))
        {
            // Restarting at 0 and starting a new ProgressUpdate each time the state is "version".
            _fillAmount = 0f;
            ShowStatus();

			_progressAnim.SetActive(true);
			StartCoroutine(ProgressUpdate());
        }
        // 로그인 버튼 선택창
        else if (state.Equals("select_login"))
        {
            if (!_isUpgrade)
            {
                _loginFB.text = StringDataManager.GetString("LOADING", "LOGIN_WITH_FACEBOOK");
                _loginEmail.text = StringDataManager.GetString("LOADING", "LOGIN_WITH_EMAIL");
            }
            else
            {
                _loginFB.text = StringDataManager.GetString("LOADING", "UPGRADE_FB_ACCOUNT");
                _loginEmail.text = StringDataManager.GetString("LOADING", "UPGRADE_EMAIL_ACCOUNT");				
            }
            // The create-account button is hidden during an upgrade, and the "already have an
            // account" row is shown only then.
            _create.SetActive(!_isUpgrade);
            _alreadyUpgrade.transform.parent.gameObject.SetActive(_isUpgrade);
            _loginSelect.SetActive(true);

            ShowStatus();
            // The progress bar and the login panels are never shown together; states that wait on
            // the network turn the bar back on.
            _progressBar.transform.parent.gameObject.SetActive(false);
        }
        // 페이스북 로그인 실패
        else if (state.Equals("fb_error"))
        {
            _loginSelect.SetActive(true);
            _fbBonus.text = msg;
            _progressBar.transform.parent.gameObject.SetActive(false);
        }
        // 이메일 로그인 창
        else if (state.Equals("email_login"))
        {
            _emailLoginMsg.text = string.Empty;
            _emailLogin.SetActive(true);
            _progressBar.transform.parent.gameObject.SetActive(false);
        }
        // 이메일 로그인 실패
        else if (state.Equals("email_error"))
        {
            _emailLoginMsg.text = msg;
            _emailLogin.SetActive(true);
            _progressBar.transform.parent.gameObject.SetActive(false);
        }
        // 이메일 생성창
        else if (state.Equals("email_create"))
        {
            if (_isUpgrade)
            {
                // Upgrade text shows the email sign-up bonus with "$" and ConvertDisplayNumber,
                // unlike the comma format used for the Facebook bonus.
                _emailCreateTitle.text = StringDataManager.GetString("LOADING", "UPGRADE_EMAIL_ACCOUNT");
				long chips = PlayerManager.Instance._authVersion.email_signup_bonus;
				_emailCreateText.text = StringDataManager.GetString("SETTING", "UPGRADE_ACCOUNT_TXT").Replace("{0}", "$" + PokerUtil.ConvertDisplayNumber(chips));
                _emailCreateBtn.text = StringDataManager.GetString("LOADING", "UPGRADE_EMAIL_ACCOUNT");
                // No way back to email login during an upgrade; CreateCancel returns to the login
                // choices instead.
                _already.SetActive(false);
            }
            else
            {
                _emailCreateTitle.text = StringDataManager.GetString("LOADING", "NEW_ACCOUNT");
                _emailCreateText.text = string.Empty;
                _emailCreateBtn.text = StringDataManager.GetString("LOADING", "CREATE_ACCOUNT");
                _already.SetActive(true);
            }
            _emailCreate.SetActive(true);
            _progressBar.transform.parent.gameObject.SetActive(false);
        }
        // 이메일 생성 실패
        else if (state.Equals("email_create_error"))
        {
            _emailCreateMsg.text = msg;
            _emailCreate.SetActive(true);
            _progressBar.transform.parent.gameObject.SetActive(false);
        }
        // 이메일 잊어버림
        else if (state.Equals("email_forget"))
        {
            _resetPassword.SetActive(true);
            // An empty msg clears any earlier reset result or error.
            _emailResetMsg.text = msg;
            _progressBar.transform.parent.gameObject.SetActive(false);
        }
        // 로그인 중
        else if (state.Equals("signin"))
        {
            // Panels were not hidden for this state, so the form stays visible behind the bar
            // while the request is pending.
            ShowStatus();
            _progressBar.transform.parent.gameObject.SetActive(true);
        }
        // 계정 생성 중
        else if (state.Equals("signup"))
        {
            ShowStatus();
            _progressBar.transform.parent.gameObject.SetActive(true);
        }
        // 소켓서버 접속 중
        else if (state.Equals("sf_connect"))
        {
            ShowStatus();
            _progressBar.transform.parent.gameObject.SetActive(true);
        }
        // 소켓서버 접속 실패
        else if (state.Equals("sf_error"))
        {

        }
        // 소켓서버 로그인
        else if (state.Equals("sf_login"))
        {

        }
    }

	/// <summary>
	/// Sets fill, width, animation and label together so the bar ends at exactly 100% whatever
	/// ProgressUpdate last drew.
	/// </summary>
	private void SetProgressbarMax()
	{
        _fillAmount = 1f;
        ShowStatus();

        int w = (int)(_progress_max * _fillAmount);
        _progressBar.GetComponent<UISprite>().width = w;

        _progressAnim.gameObject.transform.localPosition = new Vector3(w, 0f, 0f);

		_percent.text = "100%";
	}

    /// <summary>
    /// The cast cuts off the fraction: a fill of 0.456 shows 45% and 0.999 shows 99%.
    /// </summary>
    void ShowStatus()
    {
        _status.text = STR_LOADING + " ... (" + ((int)(_fillAmount * 100)) + "%)";
    }

    void ResourceLoad()
    {
        // 사전로딩 어틀라스
        PokerUtil.LoadAtlas(new string[] { "loadingui" });
    }

    /// <summary>
    /// The texture reference is dropped before the atlas loaded by ResourceLoad is unloaded by the
    /// same name.
    /// </summary>
    void OnDestroy()
    {
        _BG.mainTexture = null;
        PokerUtil.Unload(new string[] { "loadingui" });
    }
}
