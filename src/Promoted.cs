/*
 * Announces a promotion to a new league. Show puts the league's name into the text and sets the
 * league's ring sprite, then activates the popup. OK only hides it.
 */
using UnityEngine;

/// <summary>
/// Announces a move up to a new league; Show's value is that league's number.
/// </summary>
public class Promoted : MonoBehaviour
{
	public static Promoted instance;

	public UILabel _title;
	public UILabel _content;
	public UISprite _ring;
	public UILabel[] _btnText;

	public static Promoted Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Promoted")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<Promoted>();
			}
			return instance;
		}
	}

	public void Show(int league)
	{
		_title.text = StringDataManager.GetString("POPUP", "PROMOTED");
		// The "{0}" placeholder in the localized text is replaced with the league's name.
		_content.text = StringDataManager.GetString("POPUP", "PROMOTED_TXT").Replace("{0}", PokerUtil.GetLeagueName(league));
		_ring.spriteName = PokerUtil.GetRingName(league);
		_btnText[0].text = StringDataManager.GetString("POPUP", "OK");
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnOK()
	{
		// While ButtonManager refuses clicks, the press is ignored and the popup stays open.
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
