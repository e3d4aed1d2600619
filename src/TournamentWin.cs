using UnityEngine;

/// <summary>
/// Shown when the local player wins the table's tournament; OK leaves the finished table.
/// </summary>
public class TournamentWin : MonoBehaviour
{
	public static TournamentWin instance;

	public UILabel _title;
	public UILabel _content;
	public UILabel _amount;
	public UILabel[] _btnText;

	public static TournamentWin Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/TournamentWin")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<TournamentWin>();
			}
			return instance;
		}
	}

	/// <summary>
	/// The amount is the chips the local player holds at the table when the tournament ends.
	/// </summary>
	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "TOURNAMENT");
		_content.text = StringDataManager.GetString("POPUP", "TOURNAMENT_WIN_TXT").Replace("{0}", PokerUtil.GetPlaceString(1));
		_amount.text = string.Empty;
		for (int i = 0; i < GameInfoManager._gameInfo.players.Count; i++)
		{
			Api.TablePlayer p = GameInfoManager._gameInfo.players[i];
			if (p.user_id == PlayerManager.Instance._player.user_id)
				_amount.text = "$" + PokerUtil.ConvertDisplayNumberForComma(p.inhand_chip);
		}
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

		SFManager.Instance.LeaveRoom();
		Hide();
	}
}
