using UnityEngine;

/// <summary>
/// Shown by Loading when the service status is not "live"; the only way on is to close the app.
/// </summary>
public class Maintenance : MonoBehaviour
{
	public static Maintenance instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel[] _btnText;

	public static Maintenance Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Maintenance")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<Maintenance>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("LOADING", "MAINTENANCE");
		_content.text = StringDataManager.GetString("LOADING", "MAINTENANCE_TXT");
		_btnText[0].text = StringDataManager.GetString("POPUP", "OK");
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

		Application.Quit();
	}
}
