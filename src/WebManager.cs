/*
 * Sends JSON POST requests to an auth server and hands the response text, together with the JSON
 * that was sent, to the caller's callback. Request starts a coroutine that builds the URL and
 * sends the request. On failure it retries after one second until its count runs out, then passes
 * the request to the ServerError popup for a manual retry. Update runs a 15-second timeout over
 * the latest request. That request's api, json and callback are kept in fields so the timeout path
 * can offer the same retry.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class WebManager : MonoBehaviour 
{
    private static string SERVER_URL = System.Environment.GetEnvironmentVariable("AUTH_SERVER_URL") ?? "https://pmauth.example";//리얼
    private static string SERVER_PORT = System.Environment.GetEnvironmentVariable("AUTH_SERVER_PORT") ?? "10080";

    private static WebManager 					instance = null;

	public static string						VERSION;

	private readonly int 						MAX_RETRY_COUNT = 3;
	/// <summary>
	/// Request resets this to MAX_RETRY_COUNT and each automatic retry subtracts one, so a request
	/// is tried four times: failures at 3, 2 and 1 retry, and a failure at 0 raises the error
	/// popup.
	/// </summary>
	private int									_retry_count = 3;
	private static Dictionary<string,string>	POSTHEADER;

	public static WebManager Instance
	{
		get 
		{
			if( instance == null )
			{
				GameObject go = GameObject.Instantiate(Resources.Load(@"Prefabs/Manager/WebManager")) as GameObject;
				instance = go.GetComponent<WebManager>();
			}

			return instance;
		}
	}

	public bool IsTestServer
	{
		get { return SERVER_URL.Equals("http://devauth.example");}
	}

    public void Request(string api, string json, Action<string, string> callback)
    {
		_retry_count = MAX_RETRY_COUNT;
        StartCoroutine(StartRequest(api, json, callback));
    }

	public void Retry(string api, string json, Action<string, string> callback)
	{
		_retry_count--;
		StartCoroutine(StartRequest(api, json, callback));
	}

	/// <summary>
	/// Only the most recent request is tracked; a newer call overwrites these fields and _www, so
	/// an older request that finishes later is also dropped.
	/// </summary>
	private string		_api;
	private string		_json;
	private Action<string,string>	_callback;
	private float		_curTime;
	private UnityEngine.Networking.UnityWebRequest	_www;

	public System.Collections.IEnumerator StartRequest(string api, string json, Action<string,string> callback)
	{        
		_curTime = 15f;
        _api = api;
        _json = json;
        _callback = callback;

		if(POSTHEADER == null)
		{
			POSTHEADER = new Dictionary<string,string>();
			POSTHEADER.Add("Content-Type", "application/json" );
		}
        if( string.IsNullOrEmpty(api) )
        {
            yield break;
        }

		// The api string is appended directly after the port, so it has to carry its own leading
		// slash.
		string url = SERVER_URL + ":" + SERVER_PORT + api;

		byte[] formData = System.Text.Encoding.UTF8.GetBytes(json);

		// Put attaches the bytes as a raw upload body; switching the method to POST afterwards
		// sends the JSON as a POST body.
		UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Put( url, formData );
		www.method = "POST";
		www.SetRequestHeader("Content-Type","application/json");
		_www = www;

		yield return new WaitForEndOfFrame();
        yield return www.SendWebRequest();
		// A request that timed out was offered again by ServerError, so its late answer is dropped.
		if (_www != www)
		{
			www.Dispose();
			yield break;
		}
		// Stopping the timer here keeps Update from raising the error popup for a request that has
		// already answered.
		_curTime = 0f;
		if (string.IsNullOrEmpty(www.error))
		{
			if(ServerError.instance != null)
				ServerError.instance.gameObject.SetActive(false);

			string resultData = www.downloadHandler.text; 
			callback(resultData, json );
		}
		else
		{
			if(_retry_count > 0)
			{
				yield return new WaitForSeconds(1f);
				Retry(api, json, callback);
			}
			else
			{
				ServerError.Instance.SetRetry(api, json, callback);
				PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
			}
		}
		www.Dispose();
	}

	void Update()
	{
		if( _curTime > 0 )
		{
			_curTime -= Time.deltaTime;
			if( _curTime <= 0 )
			{
				_www = null;
				ServerError.Instance.SetRetry(_api, _json, _callback);
				PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError);
				_curTime = 0;
			}
		}
	}
}
