/*
 * Shows a post-spin congratulation popup that reads the stored spin result, picks a tier of 2 to 5
 * from the winnings, fills the bonus and payout labels, and plays staged fades alongside a burst
 * of coins flying from one start point. Show drives everything: it picks the tier, then starts a
 * coroutine that hides that tier's coins, waits a frame and then launches them. SetData fills the
 * labels and SetPopupAnim starts the staggered fades. Each launched coin tween is kept in _listTP
 * so OnClose can put the coin back at its resting position before the popup is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Congratulation : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance; it stays null until the first access loads the prefab.
    /// </summary>
    public static Congratulation instance = null;

    public GameObject _blurCamera;
    public UILabel _title;
    public UILabel _vipBonusLabel;
    public UILabel _leagueBonusLabel;
    public UILabel _streakBonusLabel;
    public UILabel _vipBonus;
    public UILabel _leagueBonus;
    public UILabel _streakBonus;
    public UILabel _money;
    public UILabel _btnText;
    public TweenAlpha _titleTA;
    public TweenAlpha _vipTA;
    public TweenAlpha _leagueTA;
    public TweenAlpha _streakTA;
    public TweenPosition _vipTP;
    public TweenPosition _leagueTP;
    public TweenPosition _streakTP;
    public TweenAlpha _moneyTA;

    /// <summary>
    /// Shared launch point: every coin tween starts from this object's local position.
    /// </summary>
    public GameObject _start;
    /// <summary>
    /// Coin rows per tier: tier N uses the _caseN_* arrays under the _caseN container.
    /// </summary>
    public TweenPosition[] _case2_1;
    public TweenPosition[] _case2_2;
    public GameObject _case2;
    public TweenPosition[] _case3_1;
    public TweenPosition[] _case3_2;
    public TweenPosition[] _case3_3;
    public GameObject _case3;
    public TweenPosition[] _case4_1;
    public TweenPosition[] _case4_2;
    public TweenPosition[] _case4_3;
    public TweenPosition[] _case4_4;
    public GameObject _case4;
    public TweenPosition[] _case5_1;
    public TweenPosition[] _case5_2;
    public TweenPosition[] _case5_3;
    public TweenPosition[] _case5_4;
    public TweenPosition[] _case5_5;
    public GameObject _case5;
    /// <summary>
    /// Coins launched by the latest ShowCoinAnim; OnClose walks the list and then sets it to null.
    /// </summary>
    public List<TweenPosition> _listTP;

    public GameObject _fallingEffect;
    public ParticleSystem _fallingPaper;

    public static Congratulation Instance
    {
        get
        {
            // Lazily loads the popup prefab under the popup root the first time Instance is read.
            if (instance == null)
            {
                GameObject bg = Instantiate(Resources.Load("Prefabs/Popup/Congratulation")) as GameObject;
                bg.transform.parent = PopupManager.Instance.gameObject.transform;
                // Setting transform.parent keeps the world transform, so the local scale is reset
                // to 1 afterwards.
                bg.transform.localScale = new Vector3(1f, 1f, 1f);

                instance = bg.GetComponent<Congratulation>();
            }
            return instance;
        }
    }

    void Update()
    {
        // The back input closes the popup through the same click-guarded path as the OK button.
        if (PokerUtil.CheckBack())
        {
            OnClose();
        }
    }

    public void Show()
    {
        SoundManager.Instance.PlaySound(SoundManager.Snd.SPIN_RESULT, 0.001f);
        _title.text = StringDataManager.GetString("SPIN", "CONGRATULATION");
        _btnText.text = StringDataManager.GetString("POPUP", "OK");
        gameObject.SetActive(true);

        // Tier 2 is the fallback when no spin result is stored.
        int status = 2;
        if (PlayerManager.Instance._playSpinInfo != null)
        {
            // Thresholds are upper bounds checked in order, so 250000 fails the first two checks
            // and gets tier 4, and anything from 1000000 up gets tier 5.
            if (PlayerManager.Instance._playSpinInfo.won_amount < 20000)
            {
                status = 2;
            }
            else if (PlayerManager.Instance._playSpinInfo.won_amount < 100000)
            {
                status = 3;
            }
            else if (PlayerManager.Instance._playSpinInfo.won_amount < 1000000)
            {
                status = 4;
            }
            else
            {
                status = 5;
            }
        }

        // Tier 5 plays both the applause and crowd sounds, tier 4 plays only the crowd, and lower
        // tiers play neither.
        if (status == 5)
        {
            SoundManager.Instance.PlaySound(SoundManager.Snd.APPLAUSE, 0.001f);
            SoundManager.Instance.PlaySound(SoundManager.Snd.CROWD, 0.001f);
        }
        else if (status == 4)
        {
            SoundManager.Instance.PlaySound(SoundManager.Snd.CROWD, 0.001f);
        }

        // The coins launch one frame later through the coroutine, while the labels and fades below
        // start right away.
        StartCoroutine(StartShowCoinAnim(status));

        _fallingEffect.SetActive(true);
        _fallingPaper.Play();

        SetData();
        SetPopupAnim();
    }

    public void ShowCoinAnim(int tier)
    {
        // A fresh list is created for each launch, because OnClose leaves the field null.
        _listTP = new List<TweenPosition>();
        if (tier == 2)
        {
            // Random.Range with int arguments excludes the upper bound, so this row gets 6 to 10
            // coins and the next row gets 12 to 16.
            int des_2_1 = Random.Range(6, 11);
            int des_2_2 = Random.Range(12, 17);

            // The loop runs up to the largest row count, so every row's last indices are visited;
            // an index at or above total is never visited, whatever the array length.
            int total = des_2_2;
            for (int i = 0; i < total; i++)
            {
                // Index must lie at or above Length minus the count: with 12 slots and a count of 8,
                // indices 4 to 11 play, so a row shows count coins.
                if (i >= _case2_1.Length - des_2_1 && i < _case2_1.Length)
                {
                    SetAnim(_case2_1[i], total, i);
                }
                if (i >= _case2_2.Length - des_2_2 && i < _case2_2.Length)
                {
                    SetAnim(_case2_2[i], total, i);
                }
            }
        }
        else if (tier == 3)
        {
            int des_3_1 = Random.Range(5, 10);
            int des_3_2 = Random.Range(10, 15);
            int des_3_3 = Random.Range(16, 21);

            int total = des_3_3;
            for (int i = 0; i < total; i++)
            {
                if (i >= _case3_1.Length - des_3_1 && i < _case3_1.Length)
                {
                    SetAnim(_case3_1[i], total, i);
                }
                if (i >= _case3_2.Length - des_3_2 && i < _case3_2.Length)
                {
                    SetAnim(_case3_2[i], total, i);
                }
                if (i >= _case3_3.Length - des_3_3 && i < _case3_3.Length)
                {
                    SetAnim(_case3_3[i], total, i);
                }
            }
        }
        else if (tier == 4)
        {
            int des_4_1 = Random.Range(3, 7);
            int des_4_2 = Random.Range(7, 13);
            int des_4_3 = Random.Range(13, 18);
            int des_4_4 = Random.Range(18, 23);

            int total = des_4_4;
            for (int i = 0; i < total; i++)
            {
                if (i >= _case4_1.Length - des_4_1 && i < _case4_1.Length)
                {
                    SetAnim(_case4_1[i], total, i);
                }
                if (i >= _case4_2.Length - des_4_2 && i < _case4_2.Length)
                {
                    SetAnim(_case4_2[i], total, i);
                }
                if (i >= _case4_3.Length - des_4_3 && i < _case4_3.Length)
                {
                    SetAnim(_case4_3[i], total, i);
                }
                if (i >= _case4_4.Length - des_4_4 && i < _case4_4.Length)
                {
                    SetAnim(_case4_4[i], total, i);
                }
            }
        }
        else if (tier == 5)
        {
            int des_5_1 = Random.Range(3, 9);
            int des_5_2 = Random.Range(10, 15);
            int des_5_3 = Random.Range(18, 26);
            int des_5_4 = Random.Range(21, 33);
            int des_5_5 = Random.Range(14, 19);

            // Row 3 (18 to 25) and row 4 (21 to 32) overlap, so total takes whichever is larger;
            // row 5 (14 to 18) always stays below that.
            int total = des_5_4;
            if (des_5_3 > total)
            {
                total = des_5_3;
            }

            for (int i = 0; i < total; i++)
            {
                if (i >= _case5_1.Length - des_5_1 && i < _case5_1.Length)
                {
                    SetAnim(_case5_1[i], total, i);
                }
                if (i >= _case5_2.Length - des_5_2 && i < _case5_2.Length)
                {
                    SetAnim(_case5_2[i], total, i);
                }
                if (i >= _case5_3.Length - des_5_3 && i < _case5_3.Length)
                {
                    SetAnim(_case5_3[i], total, i);
                }
                if (i >= _case5_4.Length - des_5_4 && i < _case5_4.Length)
                {
                    SetAnim(_case5_4[i], total, i);
                }
                if (i >= _case5_5.Length - des_5_5 && i < _case5_5.Length)
                {
                    SetAnim(_case5_5[i], total, i);
                }
            }
        }
    }

    /// <summary>
    /// Launches one coin from _start to where it currently rests. The delay shrinks as the index
    /// grows, so the highest indices fly first.
    /// </summary>
    public void SetAnim(TweenPosition tp, int max, int i)
    {
        tp.gameObject.SetActive(true);
        tp.from = _start.transform.localPosition;
        // The destination is read before ResetToBeginning, because resetting moves the coin to the
        // from position.
        tp.to = tp.transform.localPosition;

        tp.ResetToBeginning();
        tp.duration = 0.3f;
        // With max 12, index 11 waits 1.0 s and index 0 waits 2.1 s, so coins leave 0.1 s apart
        // after a 1 s pause.
        float delay = 0.1f * (max - i - 1) + 1;
        tp.delay = delay;
        tp.PlayForward();

        // Each coin's sound is scheduled 0.1 s after its own flight starts.
        SoundManager.Instance.PlaySound(SoundManager.Snd.CHIP_BET, delay + 0.1f);
        _listTP.Add(tp);
    }

    /// <summary>
    /// Hides every tier container, then shows only the requested tier's container with all of its
    /// coins switched off. Coins therefore appear only as SetAnim switches them on. A tier outside
    /// 2 to 5 leaves every container hidden.
    /// </summary>
    public void DisableCoin(int tier)
    {
        _case2.SetActive(false);
        _case3.SetActive(false);
        _case4.SetActive(false);
        _case5.SetActive(false);

        if (tier == 2)
        {
            _case2.SetActive(true);
            foreach (var v in _case2_1)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case2_2)
            {
                v.gameObject.SetActive(false);
            }
        }
        else if (tier == 3)
        {
            _case3.SetActive(true);
            foreach (var v in _case3_1)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case3_2)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case3_3)
            {
                v.gameObject.SetActive(false);
            }
        }
        else if (tier == 4)
        {
            _case4.SetActive(true);
            foreach (var v in _case4_1)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case4_2)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case4_3)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case4_4)
            {
                v.gameObject.SetActive(false);
            }
        }
        else if (tier == 5)
        {
            _case5.SetActive(true);
            foreach (var v in _case5_1)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case5_2)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case5_3)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case5_4)
            {
                v.gameObject.SetActive(false);
            }
            foreach (var v in _case5_5)
            {
                v.gameObject.SetActive(false);
            }
        }
    }

    public IEnumerator StartShowCoinAnim(int tier)
    {
        // The one-frame wait lets the deactivation take effect before the tweens are set up and
        // started.
        DisableCoin(tier);
        yield return new WaitForEndOfFrame();
        ShowCoinAnim(tier);
    }

    public void SetData()
    {
        if (PlayerManager.Instance._playSpinInfo != null)
        {
            Api.PlaySpinResponse info = PlayerManager.Instance._playSpinInfo;
            // The percentage fields are appended as they are, after a plus sign; the gain fields
            // below get a dollar sign and pass through the comma formatter.
            _vipBonusLabel.text = StringDataManager.GetString("SPIN", "VIP_BONUS") + " +" + info.vip_bonus + "%";
            _leagueBonusLabel.text = StringDataManager.GetString("SPIN", "LEAGUE_BONUS") + " +" + info.league_bonus + "%";
            _streakBonusLabel.text = StringDataManager.GetString("SPIN", "STREAK_BONUS") + " +" + info.streak_bonus + "%";

            _vipBonus.text = "$" + PokerUtil.ConvertDisplayNumberForComma(info.vip_bonus_gain);
            _leagueBonus.text = "$" + PokerUtil.ConvertDisplayNumberForComma(info.league_bonus_gain);
            _streakBonus.text = "$" + PokerUtil.ConvertDisplayNumberForComma(info.streak_bonus_gain);
            _money.text = "$" + PokerUtil.ConvertDisplayNumberForComma(info.won_amount);
        }
    }

    public void SetPopupAnim()
    {
        // Each tween is rewound before playing so the popup replays correctly on every Show.
        _titleTA.ResetToBeginning();
        _titleTA.PlayForward();

        // The `delay += animT` expressions keep adding 0.5 s, so the delays come out as 1.0, 1.5,
        // 2.0, 2.5, 3.0, 3.5 and 4.0 s, running from the VIP fade to the money fade.
        float delay = 0.5f;
        float animT = 0.5f;

        _vipTA.delay = delay += animT;
        _vipTA.ResetToBeginning();
        _vipTA.PlayForward();
        _vipTP.delay = delay += animT;
        _vipTP.ResetToBeginning();
        _vipTP.PlayForward();

        _leagueTA.delay = delay += animT;
        _leagueTA.ResetToBeginning();
        _leagueTA.PlayForward();
        _leagueTP.delay = delay += animT;
        _leagueTP.ResetToBeginning();
        _leagueTP.PlayForward();

        _streakTA.delay = delay += animT;
        _streakTA.ResetToBeginning();
        _streakTA.PlayForward();
        _streakTP.delay = delay += animT;
        _streakTP.ResetToBeginning();
        _streakTP.PlayForward();

        _moneyTA.delay = delay += animT;
        _moneyTA.ResetToBeginning();
        _moneyTA.PlayForward();
    }

    public void OnClose()
    {
        if (!ButtonManager.Instance.CanClick(false))
        {
            return;
        }

        // ResetToBeginning snaps each coin back to _start. Its localPosition is then set back to
        // its own destination so the next SetAnim reads the correct resting spot instead of the
        // launch point.
        for(int i = 0; i < _listTP.Count; i++)
        {
            _listTP[i].ResetToBeginning();
            _listTP[i].transform.localPosition = _listTP[i].to;
            _listTP[i].gameObject.SetActive(false);
        }
        _listTP = null;

        // Clearing the stored spin result means a later Show with no new result falls back to tier
        // 2 with unchanged labels.
        PlayerManager.Instance._playSpinInfo = null;
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        // Releases the blurred background texture whenever the popup is disabled, whether it
        // closed or was deactivated some other way.
        _blurCamera.GetComponent<BlurCamera>()._tex.mainTexture = null;
    }
}
