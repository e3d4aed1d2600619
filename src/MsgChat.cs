/*
 * Shows the message thread with one friend as a popup. SetResponse stores the list answer and asks
 * PopupManager to open the popup, and Show then rebuilds one bubble per message inside the table.
 * An answer to a sent message comes in through the second SetResponse and is added only if it
 * belongs to the friend whose thread is open. The friend id is taken in Show, so both sending and
 * that filter follow the thread shown last.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Message thread with one friend, opened by the answer to FriendMsgList. The local player's
/// messages use the "Mine" bubble, the friend's the "Other" one.
/// </summary>
public class MsgChat : MonoBehaviour
{
	public static MsgChat instance;

	public UILabel _title;
	public UILabel[] _btnText;
	public UIInput _input;
	public UITable _table;

	private Api.FriendMsgListResponse _res;
	private int _friend_user_id;
	private List<MsgChatBubble> _bubbles = new List<MsgChatBubble>();

	public static MsgChat Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/MsgChat")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<MsgChat>();
			}
			return instance;
		}
	}

	public void SetResponse(Api.FriendMsgListResponse res)
	{
		_res = res;
		PopupManager.Instance.SetPopup(PopupManager.PopupType.MsgChat);
	}

	public void Show()
	{
		// Show reads the answer stored by SetResponse, so SetResponse has to be called before it.
		_friend_user_id = _res.prof.user_id;
		_title.text = _res.prof.nick;
		_btnText[0].text = StringDataManager.GetString("INGAME", "SEND");
		_input.value = string.Empty;
		gameObject.SetActive(true);

		// The bubbles of the previous thread are destroyed first, so opening the popup again never
		// stacks two threads.
		for (int i = 0; i < _bubbles.Count; i++)
			Destroy(_bubbles[i].gameObject);
		_bubbles.Clear();
		for (int i = 0; i < _res.msg_list.Count; i++)
			AddBubble(_res.msg_list[i]);
		// Reposition runs once, after every bubble is added, so the table lays out the whole list
		// in a single pass.
		_table.Reposition();
	}

	/// <summary>
	/// A message sent to or from the friend whose thread is open is added at the end.
	/// </summary>
	public void SetResponse(Api.SendFriendMsgResponse res)
	{
		// Answers for any other friend are dropped. SFManager sends these answers here only while
		// the popup is active.
		if (res.friend_user_id != _friend_user_id)
			return;

		AddBubble(res.friend_msg);
		_table.Reposition();
	}

	void AddBubble(Api.FriendMsg m)
	{
		// The sender id is compared with the local player's id: a match gives the right-hand
		// "Mine" bubble, anything else the "Other" bubble.
		string prefab = (m.sender_id == PlayerManager.Instance._player.user_id) ? "Prefabs/Popup/MsgChatMine" : "Prefabs/Popup/MsgChatOther";
		GameObject obj = Instantiate(Resources.Load(prefab)) as GameObject;
		obj.transform.parent = _table.transform;
		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		MsgChatBubble bubble = obj.GetComponent<MsgChatBubble>();
		bubble._label.text = m.msg;
		// The background sizing runs as a coroutine on this popup, not on the bubble.
		StartCoroutine(bubble.StartSetBGSize());
		_bubbles.Add(bubble);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void OnSend()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		// Empty input sends nothing. The field is cleared without waiting for the answer, and the
		// bubble appears only when the send answer comes back through SetResponse.
		if (string.IsNullOrEmpty(_input.value))
			return;

		SFManager.Instance.SendFriendMsg(_friend_user_id, _input.value);
		_input.value = string.Empty;
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
