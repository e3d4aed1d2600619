/*
 * Shows a connection-lost popup that lets the player retry the server connection or quit. The
 * popup is built on first use from a prefab under the popup manager and cached. Show hides the
 * waiting indicator and activates the popup. StartShow waits for a landscape screen, slides the
 * panel in, fills its text and then enables the blur camera. OnReconnect swaps in reconnecting
 * text and runs one reconnect loop, which restores the original text if it gives up.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System.Collections.Generic;

public class ConnectionLost : MonoBehaviour {
	public static ConnectionLost instance;

    public GameObject _blurCamera;
	public GameObject _popupBG;
	public GameObject _BG;
	public UISprite _image;
	public UISpriteAnimation _animation;
	public UILabel _title;
	public UILabel _content;
	public UILabel _reason;
	public UILabel[] _btnText;
	private Coroutine _crReconnect;
	
	public static ConnectionLost Instance
	{
		get
		{
			if (instance == null)
			{
				// First access loads the prefab and parents it under the popup manager at unit
				// scale; later accesses reuse the cached component.
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/ConnectionLost")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f,1f,1f);
				instance = go.GetComponent<ConnectionLost>();
			}
			
			return instance;
		}
	}
	
	public void Show()
	{
		WaitingManager.Instance.Hide();
		this.gameObject.SetActive(true);
        _blurCamera.SetActive(false);
        StartCoroutine( StartShow());
	}
	
	IEnumerator StartShow ()
	{	
		TweenPosition tp = Instance._popupBG.GetComponent<TweenPosition>();
		tp.ResetToBeginning();
		tp.from.y = 1000;
		tp.to.y = 0;
		tp.method = UITweener.Method.BounceIn;
		
		int sw = Screen.width;
        int sh = Screen.height;
        int retry = 10;
        
        // Polls once a second while height exceeds width, at most 10 times, so a screen that stays
        // portrait gives up after about 10 seconds.
        while(sw < sh && retry > 0)
        {
            yield return new WaitForSeconds(1.0f);
            retry--;
            sw = Screen.width;
            sh = Screen.height;
        }
		yield return new WaitForSeconds(0.1f);
		tp.PlayForward();
		
		SetData();
		// Blur is enabled only if landscape was reached; otherwise it stays off as Show left it.
		if(sw >= sh)
		{
            StartCoroutine( StartBlur());
		}
	}
    IEnumerator StartBlur()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        _blurCamera.SetActive(true);
    }
	
	public void Init ()
	{
		this.gameObject.SetActive(false);
	}
	
	public void SetData()
	{
		_title.text = StringDataManager.GetString( "POPUP", "CONNECTION_LOST");
		_content.text = StringDataManager.GetString( "POPUP", "CONNECTION_LOST_MESSAGE");
		_reason.text = "";
		_btnText[0].text = StringDataManager.GetString( "POPUP", "RECONNECT");
		_btnText[1].text = StringDataManager.GetString( "POPUP", "QUIT_GAME");
		_animation.enabled = false;
		_image.spriteName = "icon_connection_lost";
	}
	
	public void OnReconnect()
	{
		if (!ButtonManager.Instance.CanClick(false))
		{
			return;
		}
		
		_title.text = StringDataManager.GetString( "POPUP", "RECONNECTING");
		_content.text = StringDataManager.GetString( "POPUP", "RECONNECTING_TXT");
		_reason.text = "";
		
		// Stopping any running attempt keeps a single reconnect loop active.
		if (_crReconnect != null)
			StopCoroutine( _crReconnect);
		_crReconnect = StartCoroutine( StartReconnect());
	}

	IEnumerator StartReconnect()
	{
		_animation.enabled = true;
		
		// If already connected, only Welcome is sent and the popup closes, skipping LeaveRoom.
		if (SFManager.Instance.IsConnected())
		{
			SFManager.Instance.Welcome();
			this.gameObject.SetActive(false);
			yield break;
		}

		int retry_count = 3;
		// One Connect call per 3-second wait; starting at 3, the counter reaches 0 after three
		// failures, so the fourth failed check gives up, about 12 seconds in.
		while (SFManager.Instance.IsConnected() == false)
		{
			SFManager.Instance.Connect();
			
			yield return new WaitForSeconds(3.0f);
			if (retry_count > 0)
			{
				retry_count--;
			}
			else
			{
				// Giving up restores the connection-lost text so the player can press reconnect
				// again.
				SFManager.Instance.ResetConnectTimer();
				SetData();
				retry_count = 0;			
				yield break;
			}
		}
		this.gameObject.SetActive(false);
		SFManager.Instance.LeaveRoom();
		yield return null;
	}
	
	public void OnQuitGame()
	{
		if (!ButtonManager.Instance.CanClick(false))
		{
			return;
		}
        Application.Quit();

        this.gameObject.SetActive(false);
	}

    private void OnDisable()
    {
        _blurCamera.GetComponent<BlurCamera>()._tex.mainTexture = null;
    }
}
