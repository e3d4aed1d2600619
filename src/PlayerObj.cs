/*
 * Drives one player entry in a list: it shows the player's photo and handles taps on the entry's
 * play area and profile area. ShowPhoto stops any running load and starts a single coroutine,
 * which it keeps in _crLoad. StartLoadImg tries a cached file first, then downloads the image and
 * caches it, and it falls back to StartLoadPhoto's default image if the download fails. Each
 * coroutine compares its user_id with _user_id before it changes the texture, so a load started
 * for an earlier user leaves the photo alone.
 */
using UnityEngine;
using System.Collections;

public class PlayerObj : MonoBehaviour
{
    public int      _user_id;
    public int      _room_id;
    public int      _max_seat;
    public string   _stake_id;
    public string   _game_type;

    public UISprite _playBG;
    public UILabel  _lbPlay;

    public GameObject _profileBG;
    public UITexture _texture;

    /// <summary>
    /// Holds the load currently running so that the next ShowPhoto can stop it; StartLoadImg
    /// replaces it when it falls back to the default image.
    /// </summary>
    public IEnumerator _crLoad;

    public void ShowPhoto(int user_id, string photo_url, int default_img)
    {
        // StartCoroutine needs an active object, so nothing loads while the entry is hidden.
        if (gameObject != null && gameObject.activeInHierarchy)
        {
            if (_crLoad != null)
            {
                StopCoroutine(_crLoad);
            }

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
        // The entry may have been given another user before this first step ran; leave the texture
        // untouched then.
        if (user_id != _user_id)
        {
            yield break;
        }

        // Clears the texture first so the previous user's photo is not shown while loading.
        _texture.mainTexture = null;
        string filenm = PokerUtil.GetFileFromUrl(url);

        if (!string.IsNullOrEmpty(filenm))
        {
            //read cached image
            string temppath = Application.temporaryCachePath;
            string path = temppath + "/" + filenm;
            try
            {
                if (!System.IO.Directory.Exists(temppath))
                {
                    System.IO.Directory.CreateDirectory(temppath);
                }
                if (System.IO.File.Exists(path))
                {
                    var bytes = System.IO.File.ReadAllBytes(path);
                    // The 4x4 size is only a starting size; LoadImage resizes the texture to the
                    // decoded image, and if decoding fails the code falls through to the download.
                    Texture2D texture = new Texture2D(4, 4);
                    if (texture.LoadImage(bytes))
                    {
                        _texture.mainTexture = texture;
                        yield break;
                    }
                }
            } 
            catch (System.Exception)
            {
                // The cached photo is broken... we will fall to regular downloading.
            }
        }
        // Reached when there is no cached file, its bytes don't decode, or file access threw.
        using (WWW www = new WWW(url))
        {
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                // The download takes frames, so the user is checked again before showing the
                // result.
                if (user_id != _user_id)
                {
                    yield break;
                }

                _texture.mainTexture = www.texture;

                //write cached image
                string temppath = Application.temporaryCachePath;
                string path = temppath + "/" + filenm;
                try
                {
                    if (!System.IO.Directory.Exists(temppath))
                    {
                        System.IO.Directory.CreateDirectory(temppath);
                    }
                    // Write errors are ignored because the photo is already on screen; the next
                    // load just downloads again.
                    System.IO.File.WriteAllBytes(path, www.bytes);
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                // Stored in _crLoad so that a later ShowPhoto also stops this fallback load.
                _crLoad = StartLoadPhoto(user_id, default_img);
                StartCoroutine(_crLoad);
            }
        }
        yield return null;
    }

    IEnumerator StartLoadPhoto(int user_id, int default_img)
    {
        if (user_id != _user_id)
        {
            yield break;
        }

        _texture.mainTexture = null;
        using (WWW www = new WWW(PlayerManager.GetDefaultImgPath(default_img)))
        {
            yield return www;

            if (user_id != _user_id)
            {
                yield break;
            }
            _texture.mainTexture = www.texture;
        }
    }

    public void OnButton(GameObject obj)
    {
        if (ButtonManager.Instance.CanClick(false) == false)
        {
            return;
        }
        
        if (obj.name.Equals("PlayBG"))
        {
            if (_game_type.Equals("ring_table"))
            {
                // _stake_id is one-based, e.g. "3" gives index 2; int.Parse throws on text that
                // isn't a number.
                int stake_idx = int.Parse(_stake_id) - 1;
                bool bOK = true;

                // An index out of range leaves bOK true.
                if(stake_idx >= 0 && stake_idx < PlayerManager.Instance._ringTableType.stakes.Count)
                {
                    var ringStake = PlayerManager.Instance._ringTableType.stakes[stake_idx];
                    // Ring tables always join, and the chip check against buy_in_max is only
                    // passed on to JoinFoundRoom.
                    bOK = PlayerManager.Instance._player.chip >= ringStake.buy_in_max;
                }

                SFManager.Instance.JoinFoundRoom(_room_id, bOK);
            }
            else
            {
                int stake_idx = int.Parse(_stake_id) - 1;
                bool bOK = true;

                if(stake_idx >= 0 && stake_idx < PlayerManager.Instance._sitNGoType.stakes.Count)
                {
                    var sitGoStake = PlayerManager.Instance._sitNGoType.stakes[stake_idx];
                    bOK = PlayerManager.Instance._player.chip >= sitGoStake.join_fee;
                }

                // Sit-and-go tables refuse the join and show a popup when chips are below the join
                // fee.
                if (bOK)
                {
                    SFManager.Instance.JoinFoundRoom(_room_id, true);
                }
                else
                {
                    PopupManager.Instance.SetPopup(PopupManager.PopupType.ServerError, 2);
                }
            }
        }
        else if(obj.name.Equals("ProfileBG"))
        {
            SFManager.Instance.ProfileReq(_user_id);
        }
    }
}
