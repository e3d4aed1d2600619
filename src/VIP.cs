/*
 * A slide-in popup that shows the current player's VIP level. Show sets the title and fills the
 * name and icon through PokerUtil from the same vip_lv. It then activates the object and plays the
 * TweenPosition forward from its start. Hide runs the tween backwards, and HideQuick deactivates
 * the object when that run ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// VIP levels, with the player's own level on top.
/// </summary>
public class VIP : MonoBehaviour
{
	public static VIP instance;

	public UILabel _title;
	public UILabel _myVip;
	public UISprite _myIcon;
	public TweenPosition _tp;

	public static VIP Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/VIP")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<VIP>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("COMMON", "VIP");
		// The level is read from PlayerManager only when Show runs. A change while the popup is
		// open shows on the next Show.
		_myVip.text = PokerUtil.GetVipName(PlayerManager.Instance._player.vip_lv);
		_myIcon.spriteName = PokerUtil.GetVipIconName(PlayerManager.Instance._player.vip_lv);
		gameObject.SetActive(true);
		// This clears a HideQuick left by an interrupted Hide, so the new slide-in is not cut off
		// by a deactivation.
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();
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
