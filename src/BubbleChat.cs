/*
 * Shows one chat notification bubble: once its labels are laid out, it sizes its background to fit
 * them, then counts down a lifetime in Update, fades out near the end and destroys itself.
 * Clicking it closes all notices and requests the message list for the sender in `_user_id`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleChat : MonoBehaviour {
    public int      _user_id;
    public UILabel  _nick;
    public UILabel  _msg;
    public UISprite _bg;
    public TweenPosition _tp;
    public TweenAlpha    _ta;
    public float    _curTime;
    public bool     _isLast;

    /// <summary>
    /// Must be run through StartCoroutine. It waits for the end of the frame so the labels already
    /// hold their text. Example: a nick 100 wide and a message 300×30 give a background of 620×70.
    /// </summary>
    public IEnumerator StartSetPosition()
    {
        yield return new WaitForEndOfFrame();
        _nick.UpdateNGUIText();
        Vector2 nickSize = NGUIText.CalculatePrintedSize(_nick.text);
        _msg.UpdateNGUIText();
        Vector2 msgSize = _msg.printedSize;
        float x = nickSize.x + msgSize.x + 220;
        float y = msgSize.y + 40;
        _bg.width = (int)x;
        _bg.height = (int)y;
    }

    void Update()
    {
        // A `_curTime` of zero or less means idle, and it stays 0 once the bubble has been
        // removed.
        if(_curTime > 0)
        {
            
            _curTime -= Time.deltaTime;

            if(_isLast)
            {
                // Once a bubble flagged as last has risen above y = 100, 23 seconds are cut from
                // its time. The flag is cleared so the cut happens only once. Example: 25 s left
                // drops to 2 s, so the fade starts almost at once.
                if(this.gameObject.transform.localPosition.y > 100)
                {
                    _isLast = false;
                    _curTime -= 23.0F;
                }
            }

            if (_curTime <= 0)
            {
                Remove();
                // Destroy only takes effect at the end of the frame, so zeroing the timer stops
                // Remove from being called again in the meantime.
                _curTime = 0;
            }
            else
            {
                if (_curTime < 2.0F)
                {
                    // This is called again on every frame of the last two seconds.
                    _ta.PlayForward();
                }
            }
        }
    }

    public void Remove()
    {
        GameObject.Destroy(this.gameObject);
    }

    public void OnClick()
    {
        OnClose();
        SFManager.Instance.FriendMsgList(_user_id, 0, 100);
    }

    public void OnClose()
    {        
        NoticeManager.Instance.ClearAll();
    }
}
