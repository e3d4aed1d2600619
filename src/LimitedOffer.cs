using UnityEngine;

/// <summary>
/// The limited-time offer dialog.
/// </summary>
public class LimitedOffer : MonoBehaviour
{
	public static LimitedOffer instance;

	public UILabel _title;
	public UILabel[] _btnText;

	/// <summary>
	/// Loaded from the prefab on first read under PopupManager. Later reads reuse the same dialog.
	/// </summary>
	public static LimitedOffer Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/LimitedOffer")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<LimitedOffer>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "LIMITED_OFFER");
		// The close text comes from the LOADING table, not POPUP.
		_btnText[0].text = StringDataManager.GetString("LOADING", "CLOSE");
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
