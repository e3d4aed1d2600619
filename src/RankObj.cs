/*
 * A row in the League scene's ranking list that loads its user's photo only when it nears the
 * visible part of the scroll panel, and that can trigger the next page of ranks. CheckLoadPhoto
 * and SendNextRequest both send that request at most once per _needRequest flag. The photo
 * coroutines try the temporary cache before downloading and fall back to a default image on error.
 * Rows are reused for other users, so each coroutine compares its captured user id with _user_id
 * after waiting and drops stale results.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

public class RankObj : MonoBehaviour
{
	public int _user_id;

	public UISprite _BG;
	public GameObject _BGMine;
	public UILabel _rank;
	public UITexture _texture;
	public UILabel _nick;
	public UILabel _leaguePoints;
	public UILabel _money;

	public UIDragScrollView _dragSV;
	public UIDragScrollView _dragSV2;

	public string _photo_url;
	public int _default_img;

	public bool _needRequest = false;
	public int _rankNum;

	public bool _isLoad = false;
	public int _seq;

	private IEnumerator _crLoad;

	public void OnButton(GameObject obj)
	{
		if(!ButtonManager.Instance.CanClick(false)) return;

		// Only a tap on the child named Texture opens the profile; other children are ignored.
		if(obj.name.Equals("Texture"))
		{
			PlayerManager.Instance.CallProfile(_user_id);
		}
	}

	/// <summary>
	/// Unlike the popup row, this uses the row's own y with no shift and a lower bound of -426. For
	/// example, clipOffset.y -100 and row y 300 give gap -400, inside the range, so 0 for any
	/// positive clip height.
	/// </summary>
	public int CheckScroll()
	{
		if(_dragSV == null || _dragSV.scrollView == null) return 0;
		
		Vector4 clipRegion = _dragSV.scrollView.panel.baseClipRegion;
		float panel_y = _dragSV.scrollView.panel.clipOffset.y;
		float obj_y = transform.localPosition.y;
		float gap = panel_y - obj_y;

		float size_y = 426f;
		float offsetV = 0f;

		if(gap < -size_y)
		{
			return -1;
		}

		if(gap > clipRegion.w + offsetV)
		{
			return 1;
		}

		return 0;
	}

	public void CheckLoadPhoto()
	{
		// _isLoad is public here, so other code can also mark a row as loaded or not loaded.
		if(_isLoad) return;

		if(_dragSV != null && _dragSV.scrollView != null)
		{
			if(!_dragSV.scrollView.isDragging)
			{
				Vector4 clipRegion = _dragSV.scrollView.panel.baseClipRegion;
				float panel_y = _dragSV.scrollView.panel.clipOffset.y;
				float obj_y = transform.localPosition.y;
				float gap = panel_y - obj_y;

				// The -280 bound is tighter than CheckScroll's -426, so photos start loading a
				// little after a row counts as in view.
				if(gap < -280f)
				{
					return;
				}

				if(gap > clipRegion.w)
				{
					return;
				}

				_isLoad = true;
				ShowPhoto(_user_id, _photo_url, _default_img);
				
				if(_needRequest)
				{
					_needRequest = false;
					// Ranks are only requested from the League scene's instance. In any other
					// scene the flag is still cleared and nothing is sent.
					if(PokerUtil.GetCurrentScene().Equals("League"))
					{
						League._instance.RequestRank(true, _rankNum);
					}
				}
			}

		}
	}

	/// <summary>
	/// Stops any running load and destroys the texture; clearing _isLoad lets a later
	/// CheckLoadPhoto load the row again.
	/// </summary>
	public void HidePhoto()
	{
		if(_crLoad != null)
		{
			StopCoroutine(_crLoad);
		}

		_isLoad = false;
		Destroy(_texture.mainTexture);
		_texture.mainTexture = null;
	}

	/// <summary>
	/// The same one-shot request as in CheckLoadPhoto, but without a visibility check or photo
	/// load.
	/// </summary>
	public void SendNextRequest()
	{
		if(_needRequest)
		{
			_needRequest = false;
			if(PokerUtil.GetCurrentScene().Equals("League"))
			{
				League._instance.RequestRank(true, _rankNum);
			}
		}
	}

	public void ShowPhoto(int user_id, string photo_url, int default_img)
	{
		if(gameObject != null && gameObject.activeInHierarchy)
		{
			if(!string.IsNullOrEmpty(photo_url))
			{
				_crLoad = StartLoadImg(user_id, photo_url, default_img);
				StartCoroutine(_crLoad);
			}
			else
			{
				_crLoad = StartLoadPhoto(user_id, default_img);
				StartCoroutine(_crLoad);
			}
		}
	}

	/// <summary>
	/// The cache file name comes from PokerUtil.GetFileFromUrl. A cached file that decodes ends
	/// here with no network request; a read or decode failure falls through to the download.
	/// </summary>
	private IEnumerator StartLoadImg(int user_id, string url, int default_img)
	{
		if(user_id != _user_id)
		{
			_isLoad = false;
			yield break;
		}

		_texture.mainTexture = null;

		//	24.06.10 : 이미지 로딩 시간을 줄이기 위해서 캐시에 이미지가 저장되어 있으면 그 이미지 사용
		string filenm = PokerUtil.GetFileFromUrl(url);

		if(!string.IsNullOrEmpty(filenm))
		{
			string cacheDir = Application.temporaryCachePath;

			string filepath = cacheDir + "/" + filenm;

			try
			{
				if(!Directory.Exists(cacheDir))
				{
					Directory.CreateDirectory(cacheDir);
				}

				if(File.Exists(filepath))
				{
					//	exist!!
					byte[] binary = File.ReadAllBytes(filepath);

					Texture2D texture = new Texture2D(4, 4);

					if(texture.LoadImage(binary))
					{
						_texture.mainTexture = texture;
						yield break;
					}
				}
			}
			catch(System.Exception e)
			{

			}
		}

		using(WWW www = new WWW(url))
		{
			yield return www;

			// The user check runs only after a successful download. On error, the default-image
			// coroutine replaces _crLoad so HidePhoto can still stop it.
			if(string.IsNullOrEmpty(www.error))
			{
				if(user_id != _user_id)
				{
					_isLoad = false;
					yield break;
				}

				_texture.mainTexture = www.texture;

				//	24.06.10 : 이미지 로딩 시간을 줄이기 위해서 캐시에 이미지가 저장되어 있으면 그 이미지 사용
				string cacheDir = Application.temporaryCachePath;
				string filepath = cacheDir + "/" + filenm;

				// A failed cache write is ignored; the downloaded texture is already on screen.
				try
				{
					if(!Directory.Exists(cacheDir))
					{
						Directory.CreateDirectory(cacheDir);
					}

					File.WriteAllBytes(filepath, www.bytes);
				}
				catch(System.Exception e)
				{
				}
			}
			else
			{
				_crLoad = StartLoadPhoto(user_id, default_img);
				StartCoroutine(_crLoad);
			}
		}

		yield return null;
	}

	/// <summary>
	/// Fetches the default image for default_img and drops it if the row changed user during the
	/// wait.
	/// </summary>
	private IEnumerator StartLoadPhoto(int user_id, int default_img)
	{
		if(user_id != _user_id)
		{
			_isLoad = false;
			yield break;
		}

		_texture.mainTexture = null;

		using(WWW www = new WWW(PlayerManager.GetDefaultImgPath(default_img)))
		{
		
			yield return www;
	
			if(user_id != _user_id)
			{
				_isLoad = false;
				yield break;
			}

			_texture.mainTexture = www.texture;
		}
	}
}
