/*
 * Lists the player's friends as rows with tick boxes and sends a gift to the ticked ones. Show
 * rebuilds the rows and the tick array from the friend list and slides the dialog in. Update asks
 * each row every frame to check its photo load, and Send and Close slide the dialog out through
 * Hide.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Free chips for friends: one FreechipObj row per friend, whose toggle writes _toggles[_seq];
/// Send gives a gift to every friend ticked.
/// </summary>
public class SendFreeChip : MonoBehaviour
{
	public static SendFreeChip instance;

	public UILabel _title;
	public UILabel[] _btnText;
	public UIGrid _grid;
	public UIScrollView _scrollView;
	public TweenPosition _tp;

	public bool[] _toggles;
	private List<FreechipObj> _rows = new List<FreechipObj>();

	/// <summary>
	/// On first access this loads the popup prefab, parents it under PopupManager's object at unit
	/// scale and caches the component; later calls return the cached one.
	/// </summary>
	public static SendFreeChip Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/SendFreeChip")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<SendFreeChip>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("FRIEND", "SEND_FREE_CHIP");
		_btnText[0].text = StringDataManager.GetString("FRIEND", "SELECT_ALL");
		_btnText[1].text = StringDataManager.GetString("FRIEND", "SEND");

		// Rows from an earlier Show are destroyed so each opening lists the current friends once,
		// with every tick cleared.
		for (int i = 0; i < _rows.Count; i++)
			Destroy(_rows[i].gameObject);
		_rows.Clear();

		List<Api.ProfileTiny> friends = PlayerManager.Instance._friendList.friends;
		_toggles = new bool[friends.Count];
		for (int i = 0; i < friends.Count; i++)
		{
			GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/FreechipObj")) as GameObject;
			obj.transform.parent = _grid.transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			FreechipObj row = obj.GetComponent<FreechipObj>();
			row._seq = i;
			row._user_id = friends[i].user_id;
			row._nick.text = friends[i].nick;
			row._photo_url = friends[i].photo_url;
			row._default_img = friends[i].default_img;
			row._toggle.value = false;
			row._dragSV.scrollView = _scrollView;
			_rows.Add(row);
		}
		_grid.Reposition();

		gameObject.SetActive(true);
		// Drops any HideQuick callback left by Hide; otherwise the dialog would switch itself off
		// as soon as the slide-in finished.
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();
	}

	void Update()
	{
		for (int i = 0; i < _rows.Count; i++)
			_rows[i].CheckLoadPhoto();
	}

	/// <summary>
	/// Slides out; HideQuick switches the dialog off when the slide ends.
	/// </summary>
	public void Hide()
	{
		List<EventDelegate> onFinished = new List<EventDelegate>();
		onFinished.Add(new EventDelegate(this, "HideQuick"));
		_tp.onFinished = onFinished;
		_tp.PlayReverse();
	}

	public void HideQuick()
	{
		_tp.onFinished = null;
		gameObject.SetActive(false);
	}

	public void OnSelectAll()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		for (int i = 0; i < _rows.Count; i++)
		{
			_rows[i]._toggle.value = true;
			_toggles[i] = true;
		}
	}

	public void OnSend()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		List<int> ids = new List<int>();
		// Show builds _toggles and _rows with one entry per friend, so index i is the same friend
		// in both. With nothing ticked, no gift is sent and the dialog stays open.
		for (int i = 0; i < _rows.Count; i++)
		{
			if (_toggles[i])
				ids.Add(_rows[i]._user_id);
		}
		if (ids.Count == 0)
			return;

		SFManager.Instance.SendGift(ids.ToArray());
		Hide();
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
