/*
 * Shows a player's profile. SetResponse stores the profile and asks PopupManager to open the
 * dialog. Show fills the labels, shows the change buttons on the player's own profile and the
 * message button on anyone else's, slides the dialog in and loads the photo in a coroutine. Hide
 * plays the slide backwards, and HideQuick switches the dialog off when the slide ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A player's profile, opened by the server's answer to a profile request. The change buttons
/// show only on the player's own profile.
/// </summary>
public class Profile : MonoBehaviour
{
	public static Profile instance;

	public UILabel _title;
	public UILabel _nick;
	public UILabel _chip;
	public UILabel _league;
	public UILabel _vip;
	public UISprite _ring;
	public UISprite _vipIcon;
	public UITexture _texture;
	public GameObject _myButtons;
	public GameObject _msgButton;
	public TweenPosition _tp;

	private Api.Profile _prof;

	public static Profile Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Profile")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<Profile>();
			}
			return instance;
		}
	}

	public void SetResponse(Api.Profile prof)
	{
		_prof = prof;
		PopupManager.Instance.SetPopup(PopupManager.PopupType.Profile);
	}

	public void Show()
	{
		// The profile counts as the player's own when its user id matches the id of the logged-in
		// player.
		bool isMine = _prof.user_id == PlayerManager.Instance._player.user_id;
		_title.text = StringDataManager.GetString("POPUP", "PROFILE");
		_nick.text = _prof.nick;
		_chip.text = "$" + PokerUtil.ConvertDisplayNumberForComma(_prof.chip);
		_league.text = PokerUtil.GetLeagueName(_prof.league);
		_ring.spriteName = PokerUtil.GetRingName(_prof.league);
		_vip.text = PokerUtil.GetVipName(_prof.vip_lv);
		_vipIcon.spriteName = PokerUtil.GetVipIconName(_prof.vip_lv);
		_myButtons.SetActive(isMine);
		_msgButton.SetActive(!isMine);

		gameObject.SetActive(true);
		// The finish callback is cleared before the slide-in. Otherwise a HideQuick left over from
		// a previous Hide would switch the dialog off as soon as it finished sliding in.
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();

		string url = _prof.photo_url;
		// A profile with no photo URL falls back to the built-in avatar chosen by default_img.
		if (string.IsNullOrEmpty(url))
			url = PlayerManager.GetDefaultImgPath(_prof.default_img);
		StartCoroutine(StartLoadPhoto(url));
	}

	IEnumerator StartLoadPhoto(string url)
	{
		// The texture is cleared first so the previous profile's photo does not show while the new
		// one loads. If the load fails, the texture stays empty.
		_texture.mainTexture = null;
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			_texture.mainTexture = www.texture;
	}

	/// <summary>
	/// Slides out; HideQuick switches the dialog off when the slide ends.
	/// </summary>
	public void Hide()
	{
		// A new list replaces any earlier callbacks, so HideQuick is the only thing that runs when
		// the reverse slide ends.
		List<EventDelegate> onFinished = new List<EventDelegate>();
		onFinished.Add(new EventDelegate(this, "HideQuick"));
		_tp.onFinished = onFinished;
		_tp.PlayReverse();
	}

	public void HideQuick()
	{
		// The callback is cleared so a later forward slide cannot trigger HideQuick again.
		_tp.onFinished = null;
		gameObject.SetActive(false);
	}

	public void OnButton(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		// Buttons are told apart by their GameObject name. "Msg" asks for up to 100 messages
		// starting from index 0, and SFManager passes the answer to MsgChat.
		if (obj.name.Equals("ChangeNick"))
			PopupManager.Instance.SetPopup(PopupManager.PopupType.ChangeNick);
		else if (obj.name.Equals("ChangePhoto"))
			PopupManager.Instance.SetPopup(PopupManager.PopupType.ChangePhoto);
		else if (obj.name.Equals("Msg"))
			SFManager.Instance.FriendMsgList(_prof.user_id, 0, 100);
		else if (obj.name.Equals("Close"))
			Hide();
	}
}
