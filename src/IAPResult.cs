using UnityEngine;

/// <summary>
/// Tells the player how a store purchase ended. Show's value is 1 for a delivered purchase; any
/// other value means the purchase did not go through.
/// </summary>
public class IAPResult : MonoBehaviour
{
	public static IAPResult instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel[] _btnText;

	public static IAPResult Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/IAPResult")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<IAPResult>();
			}
			return instance;
		}
	}

	public void Show(int result)
	{
		_title.text = StringDataManager.GetString("POPUP", "PURCHASE");
		_content.text = (result == IAPManager.RESULT_SUCCESS) ? StringDataManager.GetString("POPUP", "PURCHASE_SUCCESS") : StringDataManager.GetString("POPUP", "PURCHASE_FAIL");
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

		Hide();
	}
}
