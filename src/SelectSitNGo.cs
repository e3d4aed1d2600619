using UnityEngine;

/// <summary>
/// Sit-n-go picker from the lobby: table size (the "Seat5"/"Seat9" buttons, starting from the
/// last size played) and the join fee. PopupManager switches it on before Show. Each fee button (_stakeBtn) is
/// renamed to its stake_id.
/// </summary>
public class SelectSitNGo : MonoBehaviour
{
	public static SelectSitNGo instance;

	public UILabel _title;
	public GameObject[] _stakeBtn;
	public UILabel[] _stakes;
	public UILabel _people;

	private int _seat;

	public static SelectSitNGo Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/SelectSitNGo")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<SelectSitNGo>();
			}
			return instance;
		}
	}

	public void Show()
	{
		Api.SitNGoType st = PlayerManager.Instance._sitNGoType;
		_title.text = StringDataManager.GetString("INGAME", "SIT_N_GO");
		_seat = DBManager.Instance.GetPrevSeatSitNGo();
		_people.text = _seat + " " + StringDataManager.GetString("LOBBY", "PLAYERS");
		for (int i = 0; i < _stakes.Length; i++)
		{
			GameObject btn = _stakeBtn[i];
			btn.SetActive(i < st.stakes.Count);
			if (i < st.stakes.Count)
			{
				btn.name = st.stakes[i].stake_id;
				_stakes[i].text = "$" + PokerUtil.ConvertDisplayNumber(st.stakes[i].join_fee);
			}
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnButton(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		if (obj.name.Equals("Seat5"))
			_seat = 5;
		else if (obj.name.Equals("Seat9"))
			_seat = 9;
		_people.text = _seat + " " + StringDataManager.GetString("LOBBY", "PLAYERS");
	}

	public void OnStake(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
		Lobby._instance.ClickSitNGo(int.Parse(obj.name), _seat);
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
