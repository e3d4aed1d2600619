/*
 * Shows a gift row: its picture, and the slide-out animation once the gift is accepted. The
 * picture comes from a file cached under Application.temporaryCachePath, named after the URL. If
 * there is no usable cached copy, it is downloaded with WWW and then cached. A failed download
 * falls back to the default image. Clicking accept sends _depo_id through SFManager, and Accept
 * later fills in the amount and animates the row.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GiftObj : MonoBehaviour
{
	/// <summary>
	/// Identifies the gift when OnAccept hands it to SFManager.
	/// </summary>
	public long _depo_id;

	public UISprite _BG;
	public UITexture _texture;
	public GameObject _event;
	public GameObject _coin;
	public GameObject _diamond;
	public GameObject _giftElse;
	public UILabel _content;
	public UILabel _time;
	public UILabel _amount;
	public GameObject _acceptBtn;
	public UILabel _acceptLabel;

	public TweenPosition _tp;
	public GameObject _acceptObj;
	public UISprite _BGAccept;
	public UITable _table;
	public UILabel _receive;
	public UILabel _amt;
	public UILabel _receive2;

	/// <summary>
	/// Coroutines start only while the object is active in the hierarchy. An empty photo_url skips
	/// the download and loads the default image for default_img.
	/// </summary>
	public void ShowPhoto(string photo_url, int default_img)
	{
		if (gameObject != null && gameObject.activeInHierarchy)
		{
			if (!string.IsNullOrEmpty(photo_url))
				StartCoroutine(StartLoadPhoto(photo_url, default_img));
			else
				StartCoroutine(StartLoadImg(PlayerManager.GetDefaultImgPath(default_img)));
		}
	}

	IEnumerator StartLoadPhoto(string url, int default_img)
	{
		// Cleared first so an earlier image is not shown while this one loads.
		_texture.mainTexture = null;

		string filenm = PokerUtil.GetFileFromUrl(url);
		if (!string.IsNullOrEmpty(filenm))
		{
			string cacheFolder = Application.temporaryCachePath;
			string cacheFilePath = cacheFolder + "/" + filenm;

			try
			{
				if (!Directory.Exists(cacheFolder))
					Directory.CreateDirectory(cacheFolder);

				// A cached copy is decoded into the 4x4 placeholder texture, and success ends the
				// coroutine without any network call. A failed decode or an exception falls
				// through to the download below.
				if (File.Exists(cacheFilePath))
				{
					byte[] data = File.ReadAllBytes(cacheFilePath);
					Texture2D tex = new Texture2D(4, 4);
					if (tex.LoadImage(data))
					{
						_texture.mainTexture = tex;
						yield break;
					}
				}
			}
			catch (System.Exception) { }
		}

		using (WWW www = new WWW(url))
		{
			yield return www;

			_texture.mainTexture = www.texture;

			// Only a download without error is written to the cache, under the same name the
			// lookup uses, so the next call finds it.
			if (string.IsNullOrEmpty(www.error))
			{
				string cacheFolder = Application.temporaryCachePath;
				string cacheFilePath = cacheFolder + "/" + filenm;

				try
				{
					if (!Directory.Exists(cacheFolder))
						Directory.CreateDirectory(cacheFolder);
					File.WriteAllBytes(cacheFilePath, www.bytes);
				}
				catch (System.Exception) { }
			}
			else
			{
				// On a download error, the default image is loaded in its own coroutine.
				StartCoroutine(StartLoadImg(PlayerManager.GetDefaultImgPath(default_img)));
			}
		}
		yield return null;
	}

	IEnumerator StartLoadImg(string url)
	{
		_texture.mainTexture = null;

		using (WWW www = new WWW(url))
		{
			yield return www;

			_texture.mainTexture = www.texture;
		}
		yield return null;
	}

	public void OnAccept()
	{
		// ButtonManager gates the click so repeated taps are ignored.
		if (!ButtonManager.Instance.CanClick(false))
			return;

		SFManager.Instance.AcceptAndSendGift(_depo_id);
	}

	/// <summary>
	/// The "chip" item type shows a "$"-prefixed gold amount. Any other type shows the count plus
	/// the localized diamonds word in light blue. The accept overlay then appears and the row
	/// slides from its position to x = -_BG.width at the same y; a background 600 wide ends at x =
	/// -600.
	/// </summary>
	public void Accept(Api.GiftOpen open)
	{
		if (open.item_type.Equals("chip"))
		{
			_amt.text = "$" + PokerUtil.ConvertDisplayNumberForComma(open.item_count);
			_amt.color = new Color32(0xFF, 0xC4, 0x00, 0xFF);
		}
		else
		{
			_amt.text = PokerUtil.ConvertDisplayNumberForComma(open.item_count) + " " + StringDataManager.GetString("FRIEND", "DIAMONDS");
			_amt.color = new Color32(0x8A, 0xE9, 0xFF, 0xFF);
		}

		_acceptObj.SetActive(true);
		_tp.from = transform.localPosition;
		_tp.to = new Vector3(-_BG.width, transform.localPosition.y, 0);
		_tp.PlayForward();
	}
}
