using UnityEngine;

/// <summary>
/// Season result: the league the player ends up in and the chips it pays.
/// </summary>
public class LeagueResult : MonoBehaviour
{
	public static LeagueResult instance;

	public UILabel _title;
	public UILabel _content;
	public UISprite _ring;
	public UILabel _reward;
	public UILabel[] _btnText;

	private Api.LeagueUpdateResponse _res;

	/// <summary>
	/// Loaded from the prefab on first read under PopupManager. Later reads reuse it.
	/// </summary>
	public static LeagueResult Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/LeagueResult")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<LeagueResult>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Kept until Show, which opens after it through PopupManager.
	/// </summary>
	public void SetResponse(Api.LeagueUpdateResponse res)
	{
		_res = res;
	}

	/// <summary>
	/// Needs SetResponse first, because _res stays null until then and every line here reads from
	/// it.
	/// </summary>
	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "LEAGUE_RESULT");
		// The "{0}" in the localized text is replaced by the new league's name.
		_content.text = StringDataManager.GetString("POPUP", "LEAGUE_RESULT_TXT").Replace("{0}", PokerUtil.GetLeagueName(_res.new_league));
		_ring.spriteName = PokerUtil.GetRingName(_res.new_league);
		// The reward is shown with a leading "$" and comma grouping.
		_reward.text = "$" + PokerUtil.ConvertDisplayNumberForComma(_res.reward_chip_amount);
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
