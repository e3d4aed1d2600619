/*
 * OnOK only sends the request; the dialog stays open until SetResponse handles the answer, and
 * Show resets the prompt each time it opens.
 */
using UnityEngine;

/// <summary>
/// Nickname change: the typed name goes to the server, whose answer closes the dialog or shows
/// why the name was refused.
/// </summary>
public class ChangeNick : MonoBehaviour
{
	public static ChangeNick instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel[] _btnText;
	public UIInput _input;

	public static ChangeNick Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/ChangeNick")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<ChangeNick>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "CHANGE_NICK");
		_content.text = StringDataManager.GetString("POPUP", "INPUT_NICK");
		// The colour is reset too, since a refused name leaves the prompt amber.
		_content.color = Color.white;
		_input.value = string.Empty;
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

		// An empty field sends nothing and shows no message.
		if (string.IsNullOrEmpty(_input.value))
			return;

		SFManager.Instance.ChangeNick(_input.value);
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}

	public void SetResponse(Api.ChangeNickResponse res)
	{
		if (res.result.result_code.Equals(SFManager.RESULT_CODE_SUCCESS))
		{
			Hide();
		}
		else
		{
			_content.text = res.result.err_msg;
			// The error shows in amber in the prompt label, and the typed name stays in the field,
			// so the player can edit it and send again.
			_content.color = new Color32(255, 192, 0, 255);
		}
	}
}
