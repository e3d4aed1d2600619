using UnityEngine;
using System;

/// <summary>
/// The store. Billing can't be had here, so a purchase answers unpaid and IAPResult shows the
/// failure; only a test sets _testPaid, and then the delivery is asked of the game server, whose
/// answer IAPResult shows.
/// </summary>
public class IAPManager : MonoBehaviour
{
	private static IAPManager instance;

	public static readonly int RESULT_FAIL = 0;
	public static readonly int RESULT_SUCCESS = 1;

	public bool _testPaid;
	private bool _isInitialized;

	public static IAPManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Manager/IAPManager")) as GameObject;
				instance = go.GetComponent<IAPManager>();
			}

			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		_isInitialized = true;
	}

	public bool IsInitialized()
	{
		return _isInitialized;
	}

	/// <summary>
	/// Buys productId with the payload the game server gave for it.
	/// </summary>
	public void Purchase(string productId, string payload)
	{
		if (!_testPaid)
		{
			PopupManager.Instance.SetPopup(PopupManager.PopupType.IAPResult, RESULT_FAIL);
			return;
		}

		string order_id = "GPA." + Guid.NewGuid().ToString("N");
		string purchase_token = Guid.NewGuid().ToString("N");
		SFManager.Instance.DeliverGooglePurchase(productId, order_id, purchase_token, payload);
	}

	/// <summary>
	/// The game server's answer to the delivery.
	/// </summary>
	public void OnDelivered(bool success)
	{
		PopupManager.Instance.SetPopup(PopupManager.PopupType.IAPResult, success ? RESULT_SUCCESS : RESULT_FAIL);
	}
}
