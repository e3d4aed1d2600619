/*
 * A popup that is built on first use and shows only a localized title. Show does not activate the
 * object. The close button switches it off, unless ButtonManager refuses the click.
 */
using UnityEngine;

/// <summary>
/// Shoot-out entry dialog from the lobby. PopupManager switches it on before Show.
/// </summary>
public class SelectShootOut : MonoBehaviour
{
	public static SelectShootOut instance;

	public UILabel _title;

	public static SelectShootOut Instance
	{
		get
		{
			// The first use loads the prefab and parents it under PopupManager's object, then sets
			// the local scale back to 1. Later uses return the same copy.
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/SelectShootOut")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<SelectShootOut>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("LOBBY", "SHOOT_OUT");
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
