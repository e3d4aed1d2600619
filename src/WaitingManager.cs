/*
 * Shows a loading indicator with a randomly chosen animation, either at once or after a delay, and
 * hides it on request or after a fixed timeout. Show starts a countdown that Update lowers every
 * frame and that calls Hide when it reaches zero. With a delay, the object becomes active
 * immediately, but the visible widget waits for the StartShow coroutine.
 */
using UnityEngine;
using System.Collections;

//-------------------------------------------------------------------------------
public class WaitingManager : MonoBehaviour 
{
	//-------------------------------------------------------------------------------
	private static WaitingManager 	instance = null;
	//-------------------------------------------------------------------------------
	public UISpriteAnimation		_sprAnim;
	public UIWidget					_widget;
	public UILabel					_label;
	public float					_delay;
	private Coroutine				_crShow;
	//-------------------------------------------------------------------------------
	public float					_curTime;
	/// <summary>
	/// Seconds Show allows before Update hides the indicator on its own.
	/// </summary>
	private float					TIMEOUT = 20f;
	//-------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------

	//-------------------------------------------------------------------------------
	public static WaitingManager 	Instance
	{
		get 
		{
			if( instance == null )
			{
				GameObject go = GameObject.Instantiate(Resources.Load(@"Prefabs/Manager/WaitingManager")) as GameObject;
				go.transform.localScale = new Vector3(1f/540,1f/540,1f/540);
				DontDestroyOnLoad(go);
				instance = go.GetComponent<WaitingManager>();
			}

			return instance;
		}
	}

	//-------------------------------------------------------------------------------
	void Update()
	{
		// Update runs only while the object is active, and Hide deactivates it, so the countdown
		// stops with it.
		if( _curTime > 0 )
		{
			_curTime -= Time.deltaTime;
			if( _curTime <= 0 )
			{
				Hide();
				_curTime = 0;
			}
		}
	}

	//-------------------------------------------------------------------------------
	public void Show(float delay = 0f)
	{
		_curTime = TIMEOUT;
		_label.text = StringDataManager.GetString("LOADING","LOADING") + "...";
		if(delay == 0)
		{
			// The integer form of Range excludes its upper bound, so r is 1 to 4 and the prefix
			// picks one of four animations, for example waiting3_0.
			int r = UnityEngine.Random.Range(1,5);
			_sprAnim.namePrefix = "waiting" + r +"_0";
			_widget.gameObject.SetActive(true);
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(true);
			_widget.gameObject.SetActive(false);
			_delay = delay;
			// A pending delayed show is stopped first, so a second call restarts the wait with the
			// new delay.
			if(_crShow != null)
				StopCoroutine(_crShow);
			_crShow = StartCoroutine(StartShow());
		}


	}

	IEnumerator StartShow()
	{
		yield return new WaitForSeconds(_delay);
		int r = UnityEngine.Random.Range(1,5);
		_sprAnim.namePrefix = "waiting" + r +"_0";
		_widget.gameObject.SetActive(true);
	}

	//-------------------------------------------------------------------------------
	public void Hide()
	{
		// Deactivating the object also stops a pending StartShow coroutine.
		gameObject.SetActive(false);
		_curTime = 0;
	}
}
