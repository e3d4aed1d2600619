/*
 * Fills and animates one room card in the horizontal lobby scroll view. SetPlayers chooses the
 * 5-seat layout when the seat count is 5 and the 9-seat layout otherwise. It first resets every
 * seat of that layout to an empty Play button and then fills the seats reported as occupied.
 * Update shrinks the card background as the card moves away from the scroll view's clip offset,
 * and CheckScroll tells the caller whether the card is out of range on either side. Update and
 * CheckScroll both read `FindRoom._instance`, so that instance must exist while cards are live.
 */
using System.Collections.Generic;
using UnityEngine;
using Api;

public class RoomPref : MonoBehaviour{
    public int				_rooms_idx;
    public int				_room_id;
    public SimpleRoom		_data;

    public BoxCollider		_collider;

    public UISprite			_roomBG;
    public UITable			_tableStake;
    public UILabel			_lbRoomType;
    public UILabel			_lbRoomStake;

    public UITable			_tableOption;
    public UILabel			_lbPlayer;
    public UILabel			_lbSpeed;
    public UISprite			_playerBG;
    public GameObject       _speedBG;

    public GameObject		_player5;
    public GameObject		_player9;
    public PlayerObj[]		_playerObj5;
    public PlayerObj[]		_playerObj9;
    public Nick_Bottom[]	_nick5;
    public Nick_Bottom[]	_nick9;

    public GameObject		_event;
    public UILabel			_lbEvent;
    public UITable			_eventTable;

    public void SetPlayers(int seat, string room_type, List<SimpleTablePlayer> players, int room_id, string stake_id)
    {
        // A room type of "sit_n_go" switches the empty-seat button to a different sprite. All
        // other types keep the default one.
        string btn_bg = "play_btn_bg";
        if(room_type.Equals("sit_n_go"))
        {
            btn_bg = "play_btn_bg_sitngo";
        }

        // Both layouts are hidden first so that only the chosen one remains active.
        _player5.SetActive(false);
        _player9.SetActive(false);
        if (seat == 5)
        {
            _player5.SetActive(true);
            for (int i = 0; i < _playerObj5.Length; ++i)
            {
                PlayerObj p_data = _playerObj5[i];
                p_data._playBG.GetComponent<UIButton>().normalSprite = btn_bg; 
                p_data._playBG.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 0.6F);
                p_data._playBG.gameObject.SetActive(true);
                p_data._room_id = room_id;
                p_data._stake_id = stake_id;

                p_data._max_seat = seat;
                p_data._game_type = room_type;
                p_data._lbPlay.text = StringDataManager.GetString("LOBBY", "PLAY").ToUpper();
                if (p_data._crLoad != null)
                    StopCoroutine(p_data._crLoad);

                p_data._profileBG.SetActive(false);
                p_data._texture.mainTexture = null;
                Nick_Bottom n_data = _nick5[i];
                n_data.gameObject.SetActive(false);
            }

            for (int i = 0; i < players.Count; ++i)
            {
                SimpleTablePlayer sp = players[i];
                // Maps seat_id to a slot by subtracting 2 and wrapping. Example with 5 seats: seat
                // 2 maps to slot 0, seat 5 to slot 3, and seat 1 to −1 + 5 = 4.
                int idx = sp.seat_id - 2;
                if (idx < 0)
                    idx += 5;

                PlayerObj p_data = _playerObj5[idx];
                p_data._playBG.gameObject.SetActive(false);
                p_data._profileBG.SetActive(true);
                p_data._user_id = sp.user_id;
                // `_user_id` is set before ShowPhoto so the player object holds the id the load is
                // requested for.
                p_data.ShowPhoto(sp.user_id, sp.photo_url, sp.default_img);

                Nick_Bottom n_data = _nick5[idx];
                n_data._nick.text = sp.nick;
                n_data._inhand_chip.text = "$" + PokerUtil.ConvertDisplayNumber(sp.inhand_chip);
                n_data.gameObject.SetActive(true);
            }
        }
        else
        { 
            _player9.SetActive(true);
            for (int i = 0; i < _playerObj9.Length; ++i)
            {
                PlayerObj p_data = _playerObj9[i];
                p_data._playBG.GetComponent<UIButton>().normalSprite = btn_bg;
                p_data._playBG.GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 0.6F);
                p_data._playBG.gameObject.SetActive(true);
                p_data._room_id = room_id;
                p_data._stake_id = stake_id;

                p_data._max_seat = seat;
                p_data._game_type = room_type;
                p_data._lbPlay.text = StringDataManager.GetString("LOBBY", "PLAY").ToUpper();
                if (p_data._crLoad != null)
                    StopCoroutine(p_data._crLoad);

                p_data._profileBG.SetActive(false);
                p_data._texture.mainTexture = null;
                Nick_Bottom n_data = _nick9[i];
                n_data.gameObject.SetActive(false);
            }

            for (int i = 0; i < players.Count; ++i)
            {
                SimpleTablePlayer sp = players[i];
                int idx = sp.seat_id - 2;
                // Same wrap for 9 seats: seat 1 maps to −1 + 9 = 8, and seat 9 maps to 7.
                if (idx < 0)
                    idx += 9;

                PlayerObj p_data = _playerObj9[idx];
                p_data._playBG.gameObject.SetActive(false);
                p_data._profileBG.SetActive(true);
                p_data._user_id = sp.user_id;
                p_data.ShowPhoto(sp.user_id, sp.photo_url, sp.default_img);

                Nick_Bottom n_data = _nick9[idx];
                n_data._nick.text = sp.nick;
                n_data._inhand_chip.text = "$" + PokerUtil.ConvertDisplayNumber(sp.inhand_chip);
                n_data.gameObject.SetActive(true);
            }
        }
    }

    void Update()
    {    
        Transform t = this.transform;
        // Scales the background by horizontal distance from the clip offset. Example: a distance
        // of 192 gives 0.1 and a scale of 0.9. A distance of 384 or more is capped at 0.2, giving
        // 0.8.
        float offset = FindRoom._instance._svRoom.GetComponent<UIPanel>().clipOffset.x - t.localPosition.x;
        offset = Mathf.Abs(offset);
        float scale = offset / 1920F;
        if (scale > 0.2F)
            scale = 0.2F;
        
        scale = 1.0F - scale;
        _roomBG.transform.localScale = new Vector3(scale, scale, 1);
    }

    public int CheckScroll()
    {
        if (FindRoom._instance._svRoom == null)
            return 0;

        Vector4 region = FindRoom._instance._svRoom.panel.baseClipRegion;
        float offset = FindRoom._instance._svRoom.panel.clipOffset.x - transform.localPosition.x;
        // The range is symmetric: two cell widths plus 561 on each side. Example: a cellWidth of
        // 400 gives ±1361, so an offset of −1400 returns −1.
        float margin = FindRoom._instance._gridRoom.cellWidth * 2;
        float space = 561;
        if (offset < -margin - space)
            return -1;
        else if (offset > margin + space)
            return 1;
        else
            return 0;
    }

    /// <summary>
    /// Turns input on or off for the card itself and for the Play and profile colliders of every
    /// seat in both layouts, even the hidden one.
    /// </summary>
    public void SetAllColliders(bool isEnable)
    {
        _collider.enabled = isEnable;
        for (int i = 0; i < _playerObj5.Length; i++)
        {
            _playerObj5[i]._playBG.GetComponent<BoxCollider>().enabled = isEnable;
            _playerObj5[i]._profileBG.GetComponent<BoxCollider>().enabled = isEnable;
        }
        for (int i = 0; i < _playerObj9.Length; i++)
        {
            _playerObj9[i]._playBG.GetComponent<BoxCollider>().enabled = isEnable;
            _playerObj9[i]._profileBG.GetComponent<BoxCollider>().enabled = isEnable;
        }
    }
}
