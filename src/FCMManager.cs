using UnityEngine;
using System;
using Api;

/// <summary>
/// Push registration. The push service can't be reached here, so the key it would hand out is a
/// key made once per run; Init registers it with the auth server for the stored account.
/// </summary>
public class FCMManager : MonoBehaviour
{
	private static FCMManager instance;

	private string _fcmKey;

	public static FCMManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Manager/FCMManager")) as GameObject;
				instance = go.GetComponent<FCMManager>();
			}

			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_fcmKey = Guid.NewGuid().ToString("N");
	}

	public void Init()
	{
		AuthFcmkeyRequest req = new AuthFcmkeyRequest();
		req.account = DBManager.Instance.GetAccount();
		req.fcm_key = _fcmKey;
		req.one_sig_key = string.Empty;
		// A push key that didn't register only means no pushes; the login goes on either way.
		WebManager.Instance.Request(AuthFcmkeyRequest.mReq_url, req.toJson(), (response, retry_request) => { });
	}
}
