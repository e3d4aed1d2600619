using UnityEngine;

/// <summary>
/// Ring-table stake picker from the lobby. PopupManager switches it on before Show. Each stake
/// button (_stakeBtn, its label in _stakes) is renamed to its stake_id, which a tap hands to the lobby.
/// </summary>
public class SelectRingTable : MonoBehaviour
{
	public static SelectRingTable instance;

	public UILabel _title;
	public GameObject[] _stakeBtn;
	public UILabel[] _stakes;

	public static SelectRingTable Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/SelectRingTable")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<SelectRingTable>();
			}
			return instance;
		}
	}

	public void Show()
	{
		Api.RingTableType rt = PlayerManager.Instance._ringTableType;
		_title.text = StringDataManager.GetString("INGAME", "RING_TABLE");
		for (int i = 0; i < _stakes.Length; i++)
		{
			GameObject btn = _stakeBtn[i];
			btn.SetActive(i < rt.stakes.Count);
			if (i < rt.stakes.Count)
			{
				btn.name = rt.stakes[i].stake_id;
				_stakes[i].text = "$" + PokerUtil.ConvertDisplayNumber(rt.stakes[i].small_blind) + "/" + PokerUtil.ConvertDisplayNumber(rt.stakes[i].big_blind);
			}
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnStake(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
		Lobby._instance.ClickRingTableByStakeId(int.Parse(obj.name), "any", "any");
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
