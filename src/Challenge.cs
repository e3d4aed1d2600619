/*
 * Keeps the quest list, the resets left and the reset cap from the latest answers, and redraws
 * every row from them in Refresh. Buttons are matched to rows by their index in the button arrays,
 * so row i, button i and quest i line up. The dialog slides in with the tween and slides out
 * before being switched off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quest list. Show asks the server for the quests; row i shows quest i with its reward, its Claim
/// button and, while resets are left, its Reset button. A claim or reset answer replaces that
/// quest in its row.
/// </summary>
public class Challenge : MonoBehaviour
{
	public static Challenge instance;

	public UILabel _title;
	public UILabel _resetCount;
	public GameObject[] _rows;
	public UILabel[] _questTitle;
	public UILabel[] _questReward;
	public GameObject[] _rewardBtn;
	public GameObject[] _resetBtn;
	public TweenPosition _tp;

	private List<Api.Quest> _quests = new List<Api.Quest>();
	private int _reset_count_left;
	private int _reset_count_max;

	public static Challenge Instance
	{
		get
		{
			if (instance == null)
			{
				// Created on first use under the popup root; the scale is reset because
				// reparenting keeps the world scale.
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Challenge")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<Challenge>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("CHALLENGE", "CHALLENGE");
		gameObject.SetActive(true);
		// Clearing onFinished first stops a callback left by Hide from switching the dialog off
		// when this slide-in ends.
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();

		SFManager.Instance.QuestList();
	}

	public void SetResponse(Api.QuestListResponse res)
	{
		_quests = res.quest_list;
		_reset_count_left = res.reset_count_left;
		_reset_count_max = res.reset_count_max;
		Refresh();
	}

	public void SetResponse(Api.RewardQuestResponse res)
	{
		// A failed claim changes nothing and shows nothing.
		if (res.result.result_code.Equals(SFManager.RESULT_CODE_SUCCESS))
			Replace(res.quest.quest_id, res.quest);
	}

	public void SetResponse(Api.ResetQuestResponse res)
	{
		if (res.result.result_code.Equals(SFManager.RESULT_CODE_SUCCESS))
		{
			_reset_count_left = res.reset_count_left;
			// res.quest_id names the quest being replaced, so the new quest may carry a different
			// id; every entry with that id is replaced.
			Replace(res.quest_id, res.quest);
		}
	}

	void Replace(string quest_id, Api.Quest q)
	{
		for (int i = 0; i < _quests.Count; i++)
		{
			if (_quests[i].quest_id.Equals(quest_id))
				_quests[i] = q;
		}
		Refresh();
	}

	void Refresh()
	{
		// With 2 resets left of 3, {0} becomes 2 and {1} becomes 3.
		_resetCount.text = StringDataManager.GetString("CHALLENGE", "RESET_LEFT").Replace("{0}", string.Empty + _reset_count_left).Replace("{1}", string.Empty + _reset_count_max);
		for (int i = 0; i < _rows.Length; i++)
		{
			_rows[i].SetActive(i < _quests.Count);
			if (i >= _quests.Count)
				continue;

			Api.Quest q = _quests[i];
			_questTitle[i].text = q.title;
			if (q.reward_type.Equals("chip"))
				_questReward[i].text = "$" + PokerUtil.ConvertDisplayNumber(q.reward_amount);
			else
				_questReward[i].text = PokerUtil.ConvertDisplayNumberForComma(q.reward_amount) + " " + StringDataManager.GetString("FRIEND", "DIAMONDS");
			// Reset buttons show on every visible row while any reset is left, and on none once
			// the count reaches 0.
			_resetBtn[i].SetActive(_reset_count_left > 0);
		}
	}

	public void OnReward(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		// Only visible rows can be tapped, so idx is below the quest count.
		int idx = System.Array.IndexOf(_rewardBtn, obj);
		SFManager.Instance.RewardQuest(_quests[idx].quest_id);
	}

	public void OnReset(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		int idx = System.Array.IndexOf(_resetBtn, obj);
		SFManager.Instance.ResetQuest(_quests[idx].quest_id);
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
