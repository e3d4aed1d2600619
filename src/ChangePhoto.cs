/*
 * Shows the photo dialog with its title and Cancel text in the active language, and hides it on
 * close.
 */
using UnityEngine;

/// <summary>
/// The profile photo dialog.
/// </summary>
public class ChangePhoto : MonoBehaviour
{
	public static ChangePhoto instance;

	public UILabel _title;
	public UILabel[] _btnText;

	public static ChangePhoto Instance
	{
		get
		{
			if (instance == null)
			{
				// Created once from its prefab under the popup root; the scale is reset to 1
				// because reparenting keeps the world scale.
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/ChangePhoto")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<ChangePhoto>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "CHANGE_PHOTO");
		_btnText[0].text = StringDataManager.GetString("POPUP", "CANCEL");
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
