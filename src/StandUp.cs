/*
 * A two-button confirmation popup, built under PopupManager on first use. Show localizes every
 * label and activates itself. OK asks SFManager to stand the player up and then hides. Cancel only
 * hides.
 */
using UnityEngine;

/// <summary>
/// Confirms leaving the seat while staying at the table as a spectator.
/// </summary>
public class StandUp : MonoBehaviour
{
	public static StandUp instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel[] _btnText;

	public static StandUp Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/StandUp")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<StandUp>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "STAND_UP");
		_content.text = StringDataManager.GetString("POPUP", "STAND_UP_TXT");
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

		// SitUp is sent before Hide. When ButtonManager refuses the click, neither runs, so the
		// player stays seated and the dialog stays open.
		SFManager.Instance.SitUp();
		Hide();
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
