using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The table's menu: stand up, leave, settings and store.
/// </summary>
public class RoomOptions : MonoBehaviour
{
	public static RoomOptions instance;

	public UILabel[] _btnText;
	public TweenPosition _tp;

	public static RoomOptions Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/RoomOptions")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<RoomOptions>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_btnText[0].text = StringDataManager.GetString("POPUP", "STAND_UP");
		_btnText[1].text = StringDataManager.GetString("POPUP", "LEAVE_ROOM");
		_btnText[2].text = StringDataManager.GetString("POPUP", "SETTINGS");
		_btnText[3].text = StringDataManager.GetString("POPUP", "STORE");
		gameObject.SetActive(true);
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();
	}

	/// <summary>
	/// Slides out; HideQuick switches the menu off when the slide ends.
	/// </summary>
	public void Hide()
	{
		List<EventDelegate> onFinished = new List<EventDelegate>();
		onFinished.Add(new EventDelegate(this, "HideQuick"));
		_tp.onFinished = onFinished;
		_tp.PlayReverse();
	}

	public void HideQuick()
	{
		_tp.onFinished = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Leaving counts as during play unless the player only watches or waits for the next hand.
	/// </summary>
	public void OnButton(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		if (obj.name.Equals("StandUp"))
		{
			PopupManager.Instance.SetPopup(PopupManager.PopupType.StandUp);
		}
		else if (obj.name.Equals("Leave"))
		{
			bool isDuringPlay = !(GameInfoManager.Instance.isSpectator() || GameInfoManager.Instance.isWaiting());
			PopupManager.Instance.SetPopup(PopupManager.PopupType.RoomLeave, isDuringPlay ? 1 : 0);
		}
		else if (obj.name.Equals("Settings"))
		{
			PopupManager.Instance.SetPopup(PopupManager.PopupType.Settings);
		}
		else if (obj.name.Equals("Store"))
		{
			SFManager.Instance.ShopList();
			Hide();
		}
		else if (obj.name.Equals("Close"))
		{
			Hide();
		}
	}
}
