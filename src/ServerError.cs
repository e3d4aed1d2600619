using UnityEngine;
using System;

/// <summary>
/// Error dialog. Show's value picks the message: 0 a web request that failed (its OK repeats the
/// request kept by SetRetry), 1 a spin whose result never came, 2 a tournament join fee the
/// player's chips do not cover.
/// </summary>
public class ServerError : MonoBehaviour
{
	public static ServerError instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel[] _btnText;

	private int _value;
	private string _api;
	private string _json;
	private Action<string, string> _callback;

	public static ServerError Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/ServerError")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<ServerError>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Keeps the failed request, sent again by OnOK.
	/// </summary>
	public void SetRetry(string api, string json, Action<string, string> callback)
	{
		_api = api;
		_json = json;
		_callback = callback;
	}

	public void Show(int value)
	{
		_value = value;
		_title.text = StringDataManager.GetString("POPUP", "SERVER_ERROR");
		if (value == 1)
		{
			_content.text = StringDataManager.GetString("POPUP", "SPIN_ERROR_TXT");
			_btnText[0].text = StringDataManager.GetString("POPUP", "OK");
		}
		else if (value == 2)
		{
			_content.text = StringDataManager.GetString("POPUP", "NOT_ENOUGH_CHIPS");
			_btnText[0].text = StringDataManager.GetString("POPUP", "OK");
		}
		else
		{
			_content.text = StringDataManager.GetString("POPUP", "SERVER_ERROR_TXT");
			_btnText[0].text = StringDataManager.GetString("POPUP", "RETRY");
		}
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only a failed web request (value 0) has a request to repeat; WebManager hides this dialog
	/// again once an answer comes, or shows it again if the retry fails too.
	/// </summary>
	public void OnOK()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
		if (_value == 0)
			WebManager.Instance.Retry(_api, _json, _callback);
	}
}
