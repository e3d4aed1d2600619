using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The gift box. Show asks the server for the list; each entry becomes a GiftObj row whose
/// Accept button opens it.
/// </summary>
public class Gift : MonoBehaviour
{
	public static Gift instance;

	public UILabel _title;
	public UILabel _content;
	public UIGrid _grid;
	public TweenPosition _tp;

	private List<GiftObj> _rows = new List<GiftObj>();

	public static Gift Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Gift")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<Gift>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "GIFT");
		_content.text = string.Empty;
		gameObject.SetActive(true);
		// Clears a HideQuick callback left by an earlier Hide, so the opening slide does not
		// switch the dialog off.
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();

		SFManager.Instance.DepoBoxList();
	}

	public void SetResponse(Api.DepoBoxListResponse res)
	{
		_content.text = StringDataManager.GetString("POPUP", "GIFT_LEFT").Replace("{0}", string.Empty + res.friend_gift_left);

		// Old rows are destroyed first, so a repeated answer does not double the list.
		for (int i = 0; i < _rows.Count; i++)
			Destroy(_rows[i].gameObject);
		_rows.Clear();

		for (int i = 0; i < res.depo_list.Count; i++)
		{
			Api.Depo d = res.depo_list[i];
			GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/GiftObj")) as GameObject;
			obj.transform.parent = _grid.transform;
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			GiftObj row = obj.GetComponent<GiftObj>();
			row._depo_id = d.depo_id;
			row._content.text = d.nick;
			// sent_ago is formatted with the "min" unit and followed by the AGO text.
			row._time.text = PokerUtil.GetShowingDateFormat(d.sent_ago, "min") + " " + StringDataManager.GetString("FRIEND", "AGO");
			bool isChip = d.item_type.Equals("chip");
			row._coin.SetActive(isChip);
			row._diamond.SetActive(!isChip);
			row._amount.text = isChip ? "$" + PokerUtil.ConvertDisplayNumber(d.item_count) : PokerUtil.ConvertDisplayNumberForComma(d.item_count);
			row._acceptLabel.text = StringDataManager.GetString("POPUP", "ACCEPT");
			// The accepted view stays hidden until the row's Accept runs.
			row._acceptObj.SetActive(false);
			row.ShowPhoto(d.photo_url, d.default_img);
			_rows.Add(row);
		}
		_grid.Reposition();
	}

	/// <summary>
	/// The answer to GiftObj's accept request for depo_id: the row shows what it held.
	/// </summary>
	public void SetResponse(Api.AcceptAndSendGiftResponse res, long depo_id)
	{
		// On failure only the error text changes; every row is left as it was.
		if (!res.result.result_code.Equals(SFManager.RESULT_CODE_SUCCESS))
		{
			_content.text = res.result.err_msg;
			return;
		}

		for (int i = 0; i < _rows.Count; i++)
		{
			// Rows are matched by depo_id, not by position.
			if (_rows[i]._depo_id == depo_id)
				_rows[i].Accept(res.open);
		}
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
