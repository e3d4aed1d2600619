/*
 * A scrollable list row for one friend request. Its buttons send accept or reject for _user_id, or
 * open that user's profile, through the shared managers. Its photo is loaded lazily once the row
 * nears the scroll view's clip region. The photo comes from the temporary cache file if present,
 * otherwise it is downloaded and cached, and on a download error a default image is used. Each
 * load coroutine drops its result if _user_id changed meanwhile, and HidePhoto stops loading and
 * frees the texture.
 */
using System.Collections;
using UnityEngine;
using System.IO;

public class RequestObj : MonoBehaviour
{
    public UITexture _texture;
    public GameObject _onlineIcon;
    public UILabel _nick;
    public UILabel _log;
    public UILabel[] _btnLabel;
    public UIDragScrollView _dragSV;
    public UIDragScrollView _dragSV2;

    /// <summary>
    /// Set once a load starts so CheckLoadPhoto does not restart it; cleared by HidePhoto or a
    /// user-id mismatch.
    /// </summary>
    public bool _isLoad;
    public int _seq;
    public int _col;

    public int _user_id;
    public string _strNick;
    public string _photo_url;
    public int _default_img;

    /// <summary>
    /// Current load coroutine, kept so HidePhoto can stop it; replaced when the default-image
    /// fallback starts.
    /// </summary>
    IEnumerator _crLoad;

    public void OnButton(GameObject obj)
    {
        if (!ButtonManager.Instance.CanClick())
            return;

        // Dispatch on the clicked child's name; any other name does nothing.
        if (obj.name.Equals("Reject"))
        {
            SFManager.Instance.AnswerFriendReq(false, _user_id);
        }
        else if (obj.name.Equals("Accept"))
        {
            SFManager.Instance.AnswerFriendReq(true, _user_id);
        }
        else if (obj.name.Equals("Touch"))
        {
            PlayerManager.Instance.CallProfile(_user_id);
        }
    }

    /// <summary>
    /// Returns -1 or 1 when the row is outside a band around the clip region, else 0. With
    /// clipOffset.y 0 and localPosition.y 1000: posObj 770, relPos -770 &lt; -750, so -1.
    /// </summary>
    public int CheckScroll()
    {
        if (_dragSV == null || _dragSV.scrollView == null)
            return 0;

        Vector4 vPanel = _dragSV.scrollView.panel.baseClipRegion;

        float posCenter = _dragSV.scrollView.panel.clipOffset.y;
        float posObj = transform.localPosition.y - 230;
        float relPos = posCenter - posObj;

        float bottom = 750f;
        float top = 0f;

        if (relPos < -bottom)
            return -1;
        else if (relPos > vPanel.w + top)
            return 1;

        return 0;
    }

    /// <summary>
    /// Uses a narrower band than CheckScroll (-500 instead of -750) and waits until dragging stops.
    /// </summary>
    public void CheckLoadPhoto()
    {
        if (_isLoad)
            return;

        if (_dragSV == null || _dragSV.scrollView == null)
            return;

        if (_dragSV.scrollView.isDragging)
            return;

        Vector4 vPanel = _dragSV.scrollView.panel.baseClipRegion;

        float posCenter = _dragSV.scrollView.panel.clipOffset.y;
        float posObj = transform.localPosition.y - 230;
        float relPos = posCenter - posObj;

        // Example: panel height 600 and localPosition.y -500 give posObj -730 and relPos 730 >
        // 600, so no load.
        if (relPos < -500 || relPos > vPanel.w)
            return;

        _isLoad = true;
        ShowPhoto(_user_id, _photo_url, _default_img);
    }

    public void HidePhoto()
    {
        if (_crLoad != null)
            StopCoroutine(_crLoad);

        _isLoad = false;
        // Destroys whatever texture is assigned, whether cached, downloaded or default.
        Destroy(_texture.mainTexture);
        _texture.mainTexture = null;
    }

    public void ShowPhoto(int user_id, string photo_url, int default_img)
    {
        // Coroutines can only start on an active object, so an inactive row loads nothing.
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            if (!string.IsNullOrEmpty(photo_url))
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

    IEnumerator StartLoadImg(int user_id, string url, int default_img)
    {
        // The row may have been given another user since this load was queued.
        if (user_id != _user_id)
        {
            _isLoad = false;
            yield break;
        }

        _texture.mainTexture = null;

        string filenm = PokerUtil.GetFileFromUrl(url);

        if (!string.IsNullOrEmpty(filenm))
        {
            string dirPath = Application.temporaryCachePath;
            string filePath = dirPath + "/" + filenm;

            try
            {
                if (!Directory.Exists(dirPath))
                    Directory.CreateDirectory(dirPath);

                if (File.Exists(filePath))
                {
                    byte[] arr = File.ReadAllBytes(filePath);
                    // The 4x4 size is replaced by LoadImage with the decoded image's size.
                    Texture2D texture = new Texture2D(4, 4);

                    // If decoding fails, control falls through to the download below.
                    if (texture.LoadImage(arr))
                    {
                        _texture.mainTexture = texture;
                        yield break;
                    }
                }
            }
            catch (System.Exception)
            { }
        }

        using (WWW www = new WWW(url))
        {
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                // Rechecked after the download wait, which may span many frames.
                if (user_id != _user_id)
                {
                    _isLoad = false;
                    yield break;
                }

                _texture.mainTexture = www.texture;

                string dirPath = Application.temporaryCachePath;
                string filePath = dirPath + "/" + filenm;

                try
                {
                    if (!Directory.Exists(dirPath))
                        Directory.CreateDirectory(dirPath);

                    // Raw downloaded bytes are cached so the next load reads the file instead.
                    File.WriteAllBytes(filePath, www.bytes);
                }
                catch (System.Exception)
                { }
            }
            else
            {
                // A download error falls back to the default image.
                _crLoad = StartLoadPhoto(user_id, default_img);
                StartCoroutine(_crLoad);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Loads the default image chosen by default_img, rechecking _user_id before and after the
    /// request.
    /// </summary>
    IEnumerator StartLoadPhoto(int user_id, int default_img)
    {
        _texture.mainTexture = null;

        if (user_id != _user_id)
        {
            _isLoad = false;
            yield break;
        }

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
