using UnityEngine;

/// <summary>
/// Language picker. Each language button is named after its code in Languages ("EN", "KR"...).
/// </summary>
public class ChangeLanguage : MonoBehaviour
{
	public static ChangeLanguage instance;

	public UILabel _title;
	public UILabel[] _btnText;

	public static ChangeLanguage Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/ChangeLanguage")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<ChangeLanguage>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "CHANGE_LANGUAGE");
		_btnText[0].text = StringDataManager.GetString("POPUP", "CANCEL");
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The choice is kept on the device (as Loading does on first run) and sent to the server.
	/// </summary>
	public void OnButton(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		StringDataManager.ActiveLanguages = StringDataManager.GetLangByString(obj.name);
		DBManager.Instance.SetGameLanguage((int)StringDataManager.ActiveLanguages);
		SFManager.Instance.SetLang(StringDataManager.GetLang());
		Hide();
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
