using UnityEngine;

/// <summary>
/// Shows the reward for a redeemed referral code. EnterRedeem hands over the rewards and the
/// updated player before opening it; OK makes that player the current one, so the new balance
/// shows.
/// </summary>
public class ThankYou : MonoBehaviour
{
	public static ThankYou instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel _chip;
	public UILabel _diamond;
	public UILabel[] _btnText;

	public long _chip_reward;
	public int _diamond_reward;
	public Api.Player _player;

	public static ThankYou Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/ThankYou")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<ThankYou>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("FRIEND", "THANK_YOU");
		_content.text = StringDataManager.GetString("POPUP", "YOU_GOT").Replace("{0}", "$" + PokerUtil.ConvertDisplayNumberForComma(_chip_reward));
		_chip.text = "$" + PokerUtil.ConvertDisplayNumberForComma(_chip_reward);
		_diamond.text = PokerUtil.ConvertDisplayNumberForComma(_diamond_reward) + " " + StringDataManager.GetString("FRIEND", "DIAMONDS");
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

		if (_player != null)
			PlayerManager.Instance._player = _player;
		Hide();
	}
}
