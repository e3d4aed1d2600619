/*
 * Drives one friend entry in a scrollable friend list. It routes button clicks to joining the
 * friend's room, opening the profile or listing messages. Photos load lazily like the list logic:
 * the list calls CheckScroll and CheckLoadPhoto, and once the entry is in range and the list is
 * still, ShowPhoto loads from the temp cache or downloads, falling back to the default image. The
 * running load enumerator is kept in `_crLoad` so that HidePhoto can stop it before freeing the
 * texture. The user id is checked around each wait so an entry reused for another friend ignores
 * stale results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class FriendObj : MonoBehaviour {
    public UITexture    _texture;
    public GameObject   _onlineIcon;
    public UILabel      _nick;
	public UISprite		_msgBg;
	public UISprite		_msgIcon;
	public UISprite		_msgDot;
	public UILabel      _msgCount;
	public GameObject   _join;
    public UILabel      _joinLabel;
    public GameObject   _tournament;
    public UILabel      _tournamentLabel;
    public UIDragScrollView _dragSV;
    public UIDragScrollView _dragSV2;

    public bool         _isLoad;
    public int          _seq;
    public int          _col;
    public int          _user_id;
    public string       _strNick;

    public string       _photo_url;
    public int          _default_img;
    private IEnumerator _crLoad;

    public void OnButton(GameObject obj)
    {
        // The ButtonManager gate is checked before any action runs. The action is chosen by the
        // clicked object's name, and names other than Join, Touch and Msg do nothing.
        if (!ButtonManager.Instance.CanClick(false))
            return;

        if (obj.name.Equals("Join"))
        {
            SFManager.Instance.JoinFriendRoom(_user_id);
        }
        else if (obj.name.Equals("Touch"))
        {
            PlayerManager.Instance.CallProfile(_user_id);
        }
        else if (obj.name.Equals("Msg"))
        {
            SFManager.Instance.FriendMsgList(_user_id, 0, 100);
        }
    } 

    public int CheckScroll()
    {
        if (_dragSV == null || _dragSV.scrollView == null) return 0; 
        Vector4 region = _dragSV.scrollView.panel.baseClipRegion;
        // `offset` is clipOffset.y − (localY − 230). Example: clipOffset 0 and localY 230 give 0,
        // so the result is 0. A localY of 1100 gives −870, which is below −750, so the result is
        // −1.
        float offset = _dragSV.scrollView.panel.clipOffset.y - (this.transform.localPosition.y - 230F);// design size offset
        float margin = 750F;
        float space = 0;
        if (offset < -margin - space)
            return -1;
        else if (offset > region.w + space)
            return 1;
        else
            return 0;
    }

    public void CheckLoadPhoto()
    {
        if (!_isLoad && _dragSV != null && _dragSV.scrollView != null && !_dragSV.scrollView.isDragging)
        {
            Vector4 region = _dragSV.scrollView.panel.baseClipRegion;
            float offset = _dragSV.scrollView.panel.clipOffset.y - (this.transform.localPosition.y - 230F);// design size offset
            // This band is narrower than CheckScroll's 750, so only entries near the view load a
            // photo.
            float margin = 500F;
            if (offset < -margin || offset > region.w)
                return;
            // Set before the load so repeated calls do not start it twice. The coroutines clear it
            // when the user id has changed.
            _isLoad = true;            
            ShowPhoto(_user_id, _photo_url, _default_img);
        }
    }

    public void HidePhoto()
    {
        // The running load is stopped first so it cannot assign a texture after this one has been
        // destroyed.
        if (_crLoad != null)
            StopCoroutine(_crLoad);
        _isLoad = false;
        Destroy(_texture.mainTexture);
        _texture.mainTexture = null;
    }

    public void ShowPhoto(int user_id, string photo_url, int default_img)
    {
        if (this.gameObject != null && this.gameObject.activeInHierarchy)
        {
            if (!string.IsNullOrEmpty(photo_url))
            {              
                // The enumerator is stored before it is started so that HidePhoto can pass the
                // same instance to StopCoroutine.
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


    IEnumerator StartLoadImg(int user_id, string url, int default_img)
    {
        // The id is captured at start. A mismatch means the entry was reassigned, so the flag is
        // reset and a later CheckLoadPhoto can retry.
        if (user_id != _user_id)
        {
            _isLoad = false;
            yield break;
        }

        _texture.mainTexture = null;

        // A cache hit from temporaryCachePath skips the network. Read or decode failures are
        // swallowed and fall through to the download.
        string filenm = PokerUtil.GetFileFromUrl(url);
        if (!string.IsNullOrEmpty(filenm))
        {
            string path = Application.temporaryCachePath;
            string filename = path + "/" + filenm;
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                if (File.Exists(filename))
                {
                    byte[] fdata = File.ReadAllBytes(filename);
                    Texture2D texture = new Texture2D(4, 4);
                    if (texture.LoadImage(fdata))
                    {
                        _texture.mainTexture = texture;
                        yield break;
                    }
                }
            }
            catch (System.Exception) 
            {
            }
        }

        using (WWW www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                // The id is checked again after the download wait. A successful download is then
                // shown and its bytes written to the cache, and write errors are ignored.
                if (user_id != _user_id)
                {
                    _isLoad = false;
                    yield break;
                }
                _texture.mainTexture = www.texture;

                string path = Application.temporaryCachePath;
                string filename = path + "/" + filenm;
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    File.WriteAllBytes(filename, www.bytes);
                }
                catch (System.Exception) 
                {
                }
            }
            else
            {                
                // `_crLoad` is repointed at the fallback so that HidePhoto stops the coroutine
                // that is actually still loading.
                _crLoad = StartLoadPhoto(user_id, default_img);
				StartCoroutine(_crLoad);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Loads the default image through WWW and checks the user id both before and after the wait.
    /// </summary>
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
