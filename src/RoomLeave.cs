/*
 * Asks the player to confirm leaving the table. Show picks the warning text according to whether a
 * hand is in play. OK sends the leave request and hides the popup at once, without waiting for the
 * answer. SFManager handles that answer by clearing the game info and requesting Welcome again,
 * and the Welcome answer loads the lobby.
 */
using UnityEngine;

/// <summary>
/// Confirms leaving the table; during a hand the text warns that the hand is given up.
/// </summary>
public class RoomLeave : MonoBehaviour
{
	public static RoomLeave instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel[] _btnText;

	public static RoomLeave Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/RoomLeave")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<RoomLeave>();
			}
			return instance;
		}
	}

	public void Show(bool isDuringPlay)
	{
		_title.text = StringDataManager.GetString("POPUP", "LEAVE_ROOM");
		// isDuringPlay is set by RoomOptions: it is true unless the player is only watching or
		// waiting for the next hand.
		_content.text = isDuringPlay ? StringDataManager.GetString("POPUP", "LEAVE_ROOM_PLAYING_TXT") : StringDataManager.GetString("POPUP", "LEAVE_ROOM_TXT");
		_btnText[0].text = StringDataManager.GetString("POPUP", "CANCEL");
		_btnText[1].text = StringDataManager.GetString("POPUP", "OK");
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnOK()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		// The popup is hidden right after sending, so leaving the table depends only on the
		// server's answer.
		SFManager.Instance.LeaveRoom();
		Hide();
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
