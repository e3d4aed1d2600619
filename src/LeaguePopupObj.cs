/*
 * A row in the league popup's ranking list that loads its user's photo lazily and may trigger the
 * next page of ranks. CheckLoadPhoto starts the load once the row nears the visible part of the
 * scroll panel. ShowPhoto picks either the photo URL or the default image, and the coroutines fill
 * _texture, trying the temporary cache first and writing downloads back into it. _isLoad stops
 * repeat loads and is cleared by HidePhoto or when the row was given another user mid-load.
 * Clicking the row asks the popup to close and open that user's profile.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LeaguePopupObj : MonoBehaviour
{
	public int _user_id;
	public UITexture _texture;

	public UILabel _rank;
	public UILabel _nick;
	public UILabel _leaguePoints;
	public UILabel _money;
	
	public UIDragScrollView _dragSV;
	public UIDragScrollView _dragSV2;

	public UISprite _BGMine;

	public string _photo_url;
	public int _default_img;

	public bool _needRequest = false;
	public int _rankNum;

	private bool _isLoad = false;
	public int _seq;

	private IEnumerator _crLoad;

	public void OnClick()
	{
		if(!ButtonManager.Instance.CanClick(false)) return;
		
		if(LeaguePopup.instance != null && LeaguePopup.instance.gameObject.activeInHierarchy)
		{
			LeaguePopup.instance.HideAndCallProfile(_user_id);
		}
	}

	/// <summary>
	/// Returns -1, 0 or 1 for where the row sits against the clip window, using the row's y shifted
	/// down by 330. For example, clipOffset.y 0 and row y 800 give gap 0-470 = -470, below -420, so
	/// -1. A gap above the clip height gives 1, and no scroll view gives 0.
	/// </summary>
	public int CheckScroll()
	{
		if(_dragSV == null || _dragSV.scrollView == null)
		{
			return 0;
		}

		Vector4 clipRegion = _dragSV.scrollView.panel.baseClipRegion;
		float panel_y = _dragSV.scrollView.panel.clipOffset.y;
		float obj_y = transform.localPosition.y - 330f;
		float gap = panel_y - obj_y;

		float size_y = 420f;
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
		// Checks only while no load has started for this row, and only while the scroll view is
		// not being dragged.
		if(_isLoad) return;

		if(_dragSV != null && _dragSV.scrollView != null)
		{
			if(!_dragSV.scrollView.isDragging)
			{
				Vector4 clipRegion = _dragSV.scrollView.panel.baseClipRegion;
				float panel_y = _dragSV.scrollView.panel.clipOffset.y;
				float obj_y = transform.localPosition.y - 330f;
				float gap = panel_y - obj_y;

				// The lower bound here, -280, is tighter than CheckScroll's -420, so a row counts
				// as in view there before its photo starts loading.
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
				
				// The flagged row asks for more ranks from _rankNum only the first time it loads.
				// The flag is cleared before the call, so reloading the row cannot ask again.
				if(_needRequest)
				{
					_needRequest = false;
					if(LeaguePopup.instance != null && LeaguePopup.instance.gameObject.activeInHierarchy)
					{
						LeaguePopup.Instance.RequestRank(true, _rankNum);
					}
				}
			}

		}
	}

	/// <summary>
	/// Stops any running load and destroys the current texture so the row can be reused; clearing
	/// _isLoad lets CheckLoadPhoto load it again.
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
	/// The row can be given another user while a load waits. user_id is therefore compared with
	/// _user_id before and after the wait, and a mismatch drops the result and clears _isLoad so
	/// the new user can load.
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

					// The 4x4 size is only a start: LoadImage resizes the texture to the decoded
					// image. If decoding fails, control falls through to the download.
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

			// On a download error the default-image coroutine takes over and is stored in _crLoad,
			// so HidePhoto stops that one instead.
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

				// Write failures are swallowed. The image is already shown, so only the next cache
				// hit is lost.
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
	/// Loads the default image chosen by default_img through the same WWW path, with the same user
	/// check after the wait.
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
