/*
 * Opens an in-app web page and turns the messages the page sends back into game actions. Open
 * builds the view, loads the URL with the player's query parameters, shows the waiting indicator
 * and starts a 15-second timer. A load_finish message hides the indicator and stops the timer. The
 * timeout, or PokerUtil.CheckBack being true, closes the view. Hide destroys the view and uses
 * _needCheckLobby and _lastAction to decide whether the indicator stays up and whether the lobby
 * rechecks its news or clears _isPlaying.
 */
using UnityEngine;
using System.Collections;

//-------------------------------------------------------------------------------
public class WebviewManager : MonoBehaviour 
{
	//-------------------------------------------------------------------------------
	public static WebviewManager 	instance = null;

	//-------------------------------------------------------------------------------
	[System.Serializable]
	private class WebviewData
	{
		public string		action 		= string.Empty;
        public string		stake_id 	= string.Empty;
		public Data			data 		= new Data();
        public string       product_code = string.Empty;
		public string		people = string.Empty;
		public string		speed = string.Empty;
		public string		msg = string.Empty;
	}

	[System.Serializable]
	private class Data
	{
		public string		url 	= string.Empty;
	}

	//-------------------------------------------------------------------------------
	public string				_url;
	public WebViewObject 		webViewObject;
    /// <summary>
    /// Copied from Open. The timeout and every action that opens something else set it to false, so
    /// the news recheck happens only for closes that are neither an action nor the timeout.
    /// </summary>
    public bool                 _needCheckLobby;
	//-------------------------------------------------------------------------------
	private float 				_curTime;
	/// <summary>
	/// Holds the action being handled only until the Hide call it triggers; Hide reads it and then
	/// clears it.
	/// </summary>
	public string				_lastAction;
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------

	//-------------------------------------------------------------------------------
	public static WebviewManager 	Instance
	{
		get 
		{
			if( instance == null )
			{
				GameObject go = GameObject.Instantiate(Resources.Load(@"Prefabs/Manager/WebviewManager")) as GameObject;
				go.transform.localScale = new Vector3(1f/540,1f/540,1f/540);
				DontDestroyOnLoad(go);
				instance = go.GetComponent<WebviewManager>();
			}

			return instance;
		}
	}

	//------------------------------------------------------------------------------- 
	void Update()
	{
		// Hide destroys the view's GameObject without clearing this field, and a destroyed Unity
		// object compares equal to null, so Update does nothing until the next Open.
		if(webViewObject == null)
		{
			return;
		}

		if(PokerUtil.CheckBack())
		{
			if(!ButtonManager.Instance.CanClick(false))
				return;
            
			Hide();
		}

		if( _curTime > 0 )
		{
			_curTime -= Time.deltaTime;
			if( _curTime <= 0 )
			{
                _needCheckLobby = false;
				Hide();
				_curTime = 0;
			}
		}
	}

	//-------------------------------------------------------------------------------
    public void Open(string url, bool showTodayToggle, string code, long left, bool needCheckLobby, string product_id)
	{
        _needCheckLobby = needCheckLobby;
		gameObject.SetActive(true);

		_url = url;
        // GetParameter's string begins with an ampersand, so the query reads ?&code=...; spaces
        // anywhere in the URL are encoded just before loading.
        string open_url = url + "?" + GetParameter(code, left, product_id);
		webViewObject = new GameObject ("WebViewObject").AddComponent<WebViewObject> ();
		webViewObject.Init (
			(msg) => {
                OnJavaScript(msg);
				
			}, 
			true
			,StringDataManager.GetString("POPUP","WEBVIEW_TODAY_VIEW_BTN")
			,(msg) => {
                OnError(msg);
			},
			(msg) => {
                OnLoaded(msg);
			},
			true
		);
		webViewObject.SetMargins(0, 0, 0, 0);
		webViewObject.SetVisibility(true);
		webViewObject.ShowTodayToggle(showTodayToggle);
		
        webViewObject.LoadURL(open_url.Replace(" ", "%20"));

        WaitingManager.Instance.Show();
		_lastAction = string.Empty;
		_curTime = 15f;
	}
	public void OnClose(string msg)
	{
		Hide();
	}
	//-------------------------------------------------------------------------------
	public void Hide()
    {
		_curTime = 0f;

		// Only a ring_table or sit_n_go action leaves the waiting indicator on screen; every other
		// close hides it.
		if(!_lastAction.Equals("ring_table") && !_lastAction.Equals("sit_n_go"))
		{
			WaitingManager.Instance.Hide();
		}

		if(webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
        }
        
        // When a lobby exists, a close that is not an action rechecks its news, and an action
        // close clears its _isPlaying flag.
        if (Lobby._instance != null)
        {
            if (_needCheckLobby)
            {
                Lobby._instance.CheckNewsInfo();
            }
            else
            {
                Lobby._instance._isPlaying = false;
            }
        }
		_lastAction = string.Empty;
	}

	//-------------------------------------------------------------------------------
	public void OnJavaScript(string msg)
	{
		if(msg.Equals("dontshowtoday"))
		{
			// Each entry is the page URL, three slashes, today's date as yyyyMMdd and three
			// question marks, all appended to one PlayerPrefs string. The Contains check skips
			// duplicates, and the view stays open.
			string popupData = _url + "///" + System.DateTime.Today.ToString("yyyyMMdd") + "???";
			string userPopup = PlayerPrefs.GetString("SuggestPopup", string.Empty);
			if(!userPopup.Contains(popupData))
			{
				userPopup = userPopup + popupData;
				PlayerPrefs.SetString("SuggestPopup", userPopup);
				PlayerPrefs.Save();
			}
			_lastAction = string.Empty;
			return;
		}
		if(msg.Equals("CLOSE"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			Hide();
			_lastAction = string.Empty;
			return;
		}
		WebviewData webviewData = JsonUtility.FromJson<WebviewData>(msg);
		string action = webviewData.action;

		if(action.Equals("out_link"))
		{
			// The nonzero delay sends the click sound through SoundManager's coroutine, so it
			// plays at least a frame later.
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			string url = webviewData.data.url;
			Application.OpenURL(url);
			_lastAction = string.Empty;
		}
		else if(action.Equals("share"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			string sendMsg = webviewData.msg;
			GeneralShare share = new GeneralShare();
			share.shareText("POKER Masters", sendMsg);
			_lastAction = string.Empty;
		}
		else if(action.Equals("ring_table"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			string stake_id = webviewData.stake_id;
			string users = "any";
			if(webviewData.people != null)
				users = webviewData.people;
			string speed = "any";
			if(webviewData.speed != null)
				speed = webviewData.speed;

			// A stake_id of any keeps the lobby's current ring-table index; otherwise the id is
			// parsed as an integer, so "3" gives index 3.
			int idx = Lobby._instance.GetRingTableIdx();
			if (!stake_id.Equals("any"))
				idx = int.Parse(webviewData.stake_id);
			
			Lobby._instance.ClickRingTableByStakeId(idx,users,speed);
            _needCheckLobby = false;
			_lastAction = "ring_table";
		}
		else if(action.Equals("sit_n_go"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			string stake_id = webviewData.stake_id;
			string users = webviewData.people;
			int people = 5;
			// A people value of any reuses the seat count stored from the previous sit-and-go;
			// otherwise the text is parsed, so "6" gives 6.
			if(users.Equals("any"))
			{
				people = DBManager.Instance.GetPrevSeatSitNGo();
			}
			else
			{
				people = int.Parse(users);
			}
			int idx = 1;
			if (stake_id.Equals("any"))
				idx = Lobby._instance.GetSitNGoIdx();
			else
				idx = int.Parse(webviewData.stake_id);
			
			Lobby._instance.ClickSitNGo(idx,people);
            _needCheckLobby = false;
			_lastAction = "sit_n_go";
		}
		else if(action.Equals("load_finish"))
		{
			// load_finish keeps the view open, hides the indicator and stops the 15-second timer,
			// so the page can no longer time out.
			webViewObject.SetVisibility(true);
			WaitingManager.Instance.Hide();
			_curTime = 0f;
			_lastAction = string.Empty;
			return;
		}
		else if(action.Equals("spin"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			SFManager.Instance.SpinInfo();
            _needCheckLobby = false;
			_lastAction = "spin";
		} 
		else if(action.Equals("purchase"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
            string product_id = webviewData.product_code;
			// The purchase runs in a coroutine on this object, which Hide does not deactivate, so
			// it keeps running after the view closes.
			StartCoroutine(StartPurchase(product_id));
            _needCheckLobby = false;
			_lastAction = "purchase";
		}
		else if(action.Equals("store"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			SFManager.Instance.ShopList();
            _needCheckLobby = false;
			_lastAction = "store";
		}
		else if(action.Equals("league"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			SFManager.Instance.LeagueInfo(true);
            _needCheckLobby = false;
			_lastAction = "league";
		}
		else if(action.Equals("friends"))
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			PlayerManager.Instance.CallFriendList();
            _needCheckLobby = false;
			_lastAction = "friends";
		}
		else if(action.Equals("close_webview"))
		{
			// Closes through the common Hide below, with _needCheckLobby kept as Open set it.
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON, 0.001f);
			_lastAction = string.Empty;
		}
        else
        {
            // Unknown actions are ignored and leave the view open.
            _lastAction = string.Empty;
            return;
        }

        // out_link and share leave the view open; every other handled action closes it here, with
        // _lastAction still set for Hide to read.
        if(action.Equals("out_link") || action.Equals("share"))
            return;

        Hide();
	}

    IEnumerator StartPurchase(string product_id)
    {
        // Checks once a second for about three seconds; if IAPManager never reports ready, the
        // purchase is dropped without notice.
        int retry_cnt = 3;
        while (retry_cnt > 0)
        {
            yield return new WaitForSeconds(1);
            if (IAPManager.Instance.IsInitialized())
            {
        		SFManager.Instance.Payload(product_id);
                yield break;
            }
            retry_cnt--;
        }
        yield return null;
    }
	//-------------------------------------------------------------------------------
	public void OnError(string msg)
	{
		Hide();
	}

	//-------------------------------------------------------------------------------
	public void OnLoaded(string msg)
	{
	}

	//-------------------------------------------------------------------------------
    public string GetParameter(string code, long left, string product_id)
    {
		// The result starts with an ampersand, and only the nickname is percent-escaped; the other
		// values are appended as they are.
		string param = "&code=" + code;
        param += "&product_id=" + product_id;
		param += "&lang=" + StringDataManager.GetLang();
		param += "&nick=" + System.Uri.EscapeDataString(PlayerManager.Instance._player.nick);
        param += "&user_id=" + PlayerManager.Instance._player.user_id;

		param += "&token=" + DBManager.Instance.GetAccessKey();
		param += "&version=" + WebManager.VERSION;
		param += "&device=aos";
		if(left > 0)
			param += "&left_time=" + left;
		// 캐쉬때문에 추가 앞에 0은 없어도됨
		param += "&r=" + string.Format("{0:00000}", UnityEngine.Random.Range(0, 99999));
		return param;
    }
}
