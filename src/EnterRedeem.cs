/*
 * Runs a redeem-code popup: it takes a code typed by the player, sends it to the server through
 * SFManager, and handles the reply in SetResponse. On success it hands the rewards to the ThankYou
 * popup and opens it; on failure it shows the server's error message in the prompt label. Show
 * resets that label each time so an earlier error does not persist.
 */
using UnityEngine;

public class EnterRedeem : MonoBehaviour
{
    public static EnterRedeem instance = null;

    public GameObject _blurCamera;
    public UILabel _title;
    public UILabel[] _content;
    public UILabel[] _btnText;
    public UIInput _input;

    public static EnterRedeem Instance
    {
        get
        {
            // Lazily loads the popup prefab under the popup root, resetting the local scale that
            // reparenting changes.
            if (instance == null)
            {
                GameObject bg = Instantiate(Resources.Load("Prefabs/Popup/EnterRedeem")) as GameObject;
                bg.transform.parent = PopupManager.Instance.gameObject.transform;
                bg.transform.localScale = new Vector3(1f, 1f, 1f);

                instance = bg.GetComponent<EnterRedeem>();
            }
            return instance;
        }
    }

    void Update()
    {
        if (PokerUtil.CheckBack())
        {
            OnClose();
        }
    }

    public void Show()
    {
        _title.text = StringDataManager.GetString("FRIEND", "ENTER_REDEEM_CODE");
        _content[0].text = StringDataManager.GetString("FRIEND", "INPUT_REDEEM_CODE");
        // Resets the color because a failed reply recolors this same label.
        _content[0].color = Color.white;
        _btnText[0].text = StringDataManager.GetString("POPUP", "CANCEL");
        _btnText[1].text = StringDataManager.GetString("FRIEND", "ENTER_CODE");
        gameObject.SetActive(true);
    }

    public void OnClose()
    {
        if (!ButtonManager.Instance.CanClick(false))
        {
            return;
        }
        gameObject.SetActive(false);
    }

    public void OnChange()
    {
    }

    public void OnEnter()
    {
        if (!ButtonManager.Instance.CanClick(false))
        {
            return;
        }

        // An empty code is ignored without any feedback.
        if (string.IsNullOrEmpty(_input.value))
        {
            return;
        }

        SFManager.Instance.RegisterReferral(_input.value);
    }

    /// <summary>
    /// Reached with the server's reply to RegisterReferral. The ThankYou fields are set before the
    /// popup switch so they are in place when that popup is shown.
    /// </summary>
    public void SetResponse(Api.RegisterReferralResponse res)
    {
        if (res.result.result_code.Equals(SFManager.RESULT_CODE_SUCCESS))
        {
            ThankYou.Instance._chip_reward = res.chip_reward;
            ThankYou.Instance._diamond_reward = res.diamond_reward;
            ThankYou.Instance._player = res.player;

            PopupManager.Instance.SetPopup(PopupManager.PopupType.ThankYou, 0);
        }
        else
        {
            // The error text replaces the prompt in the same label and is recolored to stand out
            // from the white prompt.
            _content[0].text = res.result.err_msg;
            _content[0].color = new Color32(255, 192, 0, 255);
        }
    }

    void OnDisable()
    {
        _blurCamera.GetComponent<BlurCamera>()._tex.mainTexture = null;
    }
}
