/*
 * Drives one entry in a scrollable list of users who can be sent free chips. Toggling the entry
 * writes its state into the shared `SendFreeChip.Instance._toggles` at index `_seq`. The list
 * calls CheckScroll to find where the entry sits relative to the clip region. It calls
 * CheckLoadPhoto to load the photo lazily once the entry is near view and the list is not being
 * dragged. HidePhoto frees the texture and clears `_isLoad`, so a later CheckLoadPhoto can load it
 * again. The load coroutines compare the user id they started with against `_user_id` so that a
 * result meant for another user is dropped.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class FreechipObj : MonoBehaviour {
    public UITexture        _texture;
    public UILabel          _nick;
    public int              _user_id;
    public UIToggle         _toggle;
    public UIDragScrollView _dragSV;

    public string           _photo_url;
    public int              _default_img;

    public bool             _isLoad;
    public int              _seq;
    public int              _col;

    public void OnToggle()
    {
        // `_seq` must be a valid index into the shared `_toggles` array.
        SendFreeChip.Instance._toggles[_seq] = _toggle.value;
    }

    public int CheckScroll()
    {
        if (_dragSV == null || _dragSV.scrollView == null) return 0;
        Vector4 region = _dragSV.scrollView.panel.baseClipRegion;
        // `offset` is clipOffset.y − (localY − 220). Example: clipOffset 0 and localY 1100 give
        // −880, which is below −786, so the result is −1. With region.w 800, a localY of −600
        // gives 820, so the result is 1.
        float offset = _dragSV.scrollView.panel.clipOffset.y - (this.transform.localPosition.y - 220F);// design size offset
        float margin = 786F;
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
            float offset = _dragSV.scrollView.panel.clipOffset.y - (this.transform.localPosition.y - 220F);// design size offset
            // This band is narrower than the 786 used in CheckScroll, so photos load only for
            // entries close to the visible area.
            float margin = 524F;
            if (offset < -margin || offset > region.w)
                return;
            // Set before loading starts so that repeated calls do not start duplicate loads. The
            // coroutines reset it when the user id no longer matches.
            _isLoad = true;
            ShowPhoto(_user_id, _photo_url, _default_img);
        }
    }

    public void HidePhoto()
    {
        _isLoad = false;
        Destroy(_texture.mainTexture);
        _texture.mainTexture = null;
    }

    public void ShowPhoto(int user_id, string photo_url, int default_img)
    {
        // StartCoroutine cannot run on an inactive object, so nothing starts unless the object is
        // active.
        if (this.gameObject != null && this.gameObject.activeInHierarchy)
        {
            if (!string.IsNullOrEmpty(photo_url))
            {
                StartCoroutine(StartLoadImg(user_id, photo_url, default_img));
            }
            else
            {
                StartCoroutine(StartLoadPhoto(user_id, default_img));
            }
        }
    }


    IEnumerator StartLoadImg(int user_id, string url, int default_img)
    {
        // The id is captured when the load starts. If `_user_id` has changed since, the entry now
        // shows someone else, so the load quits and allows a later reload.
        if (user_id != _user_id){
            _isLoad = false;
            yield break;
        }

        _texture.mainTexture = null;

        // Tries the cached file in temporaryCachePath first. A file read error or an image that
        // fails to decode falls through to the download.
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
                // The id is checked again because it may have changed during the download. On
                // success the downloaded bytes are written to the cache, and any write error is
                // ignored.
                if (user_id != _user_id){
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
                // A failed download falls back to the default image in a separate coroutine.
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
