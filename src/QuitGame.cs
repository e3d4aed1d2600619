/*
 * Asks the player to confirm before closing the app. OK calls Application.Quit, and Cancel only
 * hides the popup.
 */
using UnityEngine;

/// <summary>
/// Asks before closing the app.
/// </summary>
public class QuitGame : MonoBehaviour
{
	public static QuitGame instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel[] _btnText;

	public static QuitGame Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/QuitGame")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<QuitGame>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "QUIT_GAME");
		_content.text = StringDataManager.GetString("POPUP", "QUIT_GAME_TXT");
		// The first button label is Cancel and the second is OK, matching OnClose and OnOK.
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

		// Application.Quit has no effect when the game runs inside the Unity editor.
		Application.Quit();
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
