using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Invites friends to the table from an empty seat. One InviteObj row per friend; a friend
/// already invited (InviteObj adds it to _invitedList) shows as invited.
/// </summary>
public class InviteFriends : MonoBehaviour
{
	public static InviteFriends instance;

	public UILabel _title;
	public UIGrid _grid;
	public UIScrollView _scrollView;
	public TweenPosition _tp;

	public List<int> _invitedList = new List<int>();
	private List<InviteObj> _rows = new List<InviteObj>();

	/// <summary>
	/// Loaded from the prefab on first read and parented under PopupManager. Later reads return the
	/// same component.
	/// </summary>
	public static InviteFriends Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/InviteFriends")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<InviteFriends>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("FRIEND", "INVITE_FRIENDS");

		// Rows from the previous Show are destroyed first, so reopening never stacks a second set
		// of rows in the grid.
		for (int i = 0; i < _rows.Count; i++)
			Destroy(_rows[i].gameObject);
		_rows.Clear();

		List<Api.ProfileTiny> friends = PlayerManager.Instance._friendList.friends;
		for (int i = 0; i < friends.Count; i++)
		{
			Api.ProfileTiny p = friends[i];
			GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/InviteObj")) as GameObject;
			obj.transform.parent = _grid.transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			InviteObj row = obj.GetComponent<InviteObj>();
			row._seq = i;
			row._user_id = p.user_id;
			row._nick.text = p.nick;
			row._photo_url = p.photo_url;
			row._default_img = p.default_img;
			// Any status other than "off_line" lights the online icon. Only "ring_table" also
			// shows the join button.
			row._onlineIcon.SetActive(!p.location.status.Equals("off_line"));
			// An invited friend gets the invited label instead of the button text, and the button
			// is disabled.
			bool invited = _invitedList.Contains(p.user_id);
			row._btnLabel.text = StringDataManager.GetString("FRIEND", "INVITE");
			row._btnLabel.gameObject.SetActive(!invited);
			row._invitedLabel.text = StringDataManager.GetString("FRIEND", "INVITED");
			row._invitedLabel.gameObject.SetActive(invited);
			row._button.isEnabled = !invited;
			row._join.gameObject.SetActive(p.location.status.Equals("ring_table"));
			row._joinLabel.text = StringDataManager.GetString("FRIEND", "JOIN");
			row._dragSV.scrollView = _scrollView;
			_rows.Add(row);
		}
		// The grid is laid out once, after every row has been added.
		_grid.Reposition();

		gameObject.SetActive(true);
		// Clearing onFinished first keeps a HideQuick left over from an unfinished Hide from
		// switching the dialog off after this slide in.
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();
	}

	void Update()
	{
		// Each row's photo check runs every frame, but only while the dialog is active, since
		// Update does not run on an inactive object.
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

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
