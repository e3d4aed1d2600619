using UnityEngine;

/// <summary>
/// Table chat input; a sent line comes back to every seat as a chat bubble.
/// </summary>
public class GameChat : MonoBehaviour
{
	public static GameChat instance;

	public UILabel _title;
	public UILabel[] _btnText;
	public UIInput _input;

	public static GameChat Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/GameChat")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<GameChat>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("INGAME", "CHAT");
		_btnText[0].text = StringDataManager.GetString("INGAME", "SEND");
		// Clears text left from an earlier, unsent line.
		_input.value = string.Empty;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnSend()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		// An empty line is not sent, and the dialog stays open.
		if (string.IsNullOrEmpty(_input.value))
			return;

		SFManager.Instance.InGameChat(_input.value);
		// Closes without waiting for the line to come back as a bubble.
		_input.value = string.Empty;
		Hide();
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
