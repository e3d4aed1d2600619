/*
 * Shows one friend row in an invite list. Each button press is routed by the clicked object's
 * name. The photo loads lazily from scroll position: CheckLoadPhoto starts a load when the row is
 * near the visible clip area, and _isLoad stops it from loading twice. HidePhoto frees the texture
 * and allows a reload. The loaders compare their user_id with _user_id, so results for a row since
 * given to another user are discarded.
 */
using UnityEngine;
using System.Collections;

public class InviteObj : MonoBehaviour
{
	public UITexture _texture;
	public GameObject _onlineIcon;
	public UILabel _nick;
	public UILabel _btnLabel;
	public UILabel _invitedLabel;
	public UIButton _button;
	public UIButton _join;
	public UILabel _joinLabel;

	public UIDragScrollView _dragSV;
	public UIDragScrollView[] _dragSV2;

	public int _user_id;
	public string _photo_url;
	public int _default_img;
	public int _stake_id;
	public bool _isLoad;
	public int _seq;
	public int _col;

	/// <summary>
	/// "Invite" sends the invitation, records the user and swaps the label. It also disables the
	/// button so it can't be sent twice. "Touch" opens the profile and "Join" joins the friend's
	/// room.
	/// </summary>
	public void OnButton(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		if (obj.name.Equals("Invite"))
		{
			SFManager.Instance.InviteFriend(_user_id);
			if (InviteFriends.instance != null)
				InviteFriends.Instance._invitedList.Add(_user_id);
			_btnLabel.gameObject.SetActive(false);
			_invitedLabel.gameObject.SetActive(true);
			_button.isEnabled = false;
		}

		else if (obj.name.Equals("Touch"))
			PlayerManager.Instance.CallProfile(_user_id);

		else if (obj.name.Equals("Join"))
			SFManager.Instance.JoinFriendRoom(_user_id);
	}

	/// <summary>
	/// gap = clipOffset.y - (localY - 350). With clipOffset.y 0 and localY 1000, gap is -650, below
	/// -450, so the result is -1. A gap above the clip height gives 1; anything else gives 0.
	/// </summary>
	public int CheckScroll()
	{
		if (_dragSV == null || _dragSV.scrollView == null)
			return 0;

		Vector4 scrollRect = _dragSV.scrollView.panel.baseClipRegion;
		float y = _dragSV.scrollView.panel.clipOffset.y;
		float pos = transform.localPosition.y - 350;
		float gap = y - pos;

		float top = 450;
		float bottom = 0;

		if (gap < -top)
			return -1;

		else if (gap > scrollRect.w + bottom)
			return 1;

		else
			return 0;
	}

	public void CheckLoadPhoto()
	{
		if (_isLoad)
			return;

		if (_dragSV == null || _dragSV.scrollView == null || _dragSV.scrollView.isDragging)
			return;

		Vector4 scrollRect = _dragSV.scrollView.panel.baseClipRegion;
		float y = _dragSV.scrollView.panel.clipOffset.y;
		float pos = transform.localPosition.y - 350;
		float gap = y - pos;

		// This window starts at -300, narrower than the -450 in CheckScroll.
		if (gap < -300 || gap > scrollRect.w)
			return;

		// Set before loading so later calls return early.
		_isLoad = true;
		ShowPhoto(_user_id, _photo_url, _default_img);
	}

	public void HidePhoto()
	{
		_isLoad = false;
		Destroy(_texture.mainTexture);
		_texture.mainTexture = null;
	}

	public void ShowPhoto(int user_id, string photo_url, int default_img)
	{
		if (gameObject != null && gameObject.activeInHierarchy)
		{
			if (!string.IsNullOrEmpty(photo_url))
				StartCoroutine(StartLoadImg(user_id, photo_url, default_img));
			else
				StartCoroutine(StartLoadPhoto(user_id, default_img));
		}
	}

	IEnumerator StartLoadImg(int user_id, string url, int default_img)
	{
		// Checked again after the download, because the row may have been reassigned while
		// waiting.
		if (user_id != _user_id)
		{
			_isLoad = false;
			yield break;
		}
		_texture.mainTexture = null;

		using (WWW www = new WWW(url))
		{
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				if (user_id != _user_id)
				{
					_isLoad = false;
					yield break;
				}
				_texture.mainTexture = www.texture;
			}
			else
			{
				// On a download error, the default image is used instead.
				StartCoroutine(StartLoadPhoto(user_id, default_img));
			}
		}
		yield return null;
	}

	IEnumerator StartLoadPhoto(int user_id, int default_img)
	{
		if (user_id != _user_id)
		{
			_isLoad = false;
			yield break;
		}
		_texture.mainTexture = null;

		using (WWW www = new WWW(PlayerManager.GetDefaultImgPath(default_img)))
		{
			yield return www;

			if (user_id != _user_id)
			{
				_isLoad = false;
				yield break;
			}
			_texture.mainTexture = www.texture;
		}
	}
}
