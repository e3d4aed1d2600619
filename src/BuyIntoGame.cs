/*
 * Runs the buy-in popup for taking a seat. Show fills the labels from the current game's stake,
 * builds the list of allowed buy-in amounts and sizes the slider to match, and OnChangeSlider
 * turns each slider position into one of those amounts. OnPlayNow either sits the player down with
 * that amount or opens the shop when the chip balance is too low. OnClose may stand the player up
 * first. Show has to run before the slider handlers, because they index _buyInList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyIntoGame : MonoBehaviour
{
    public static BuyIntoGame instance;

    public GameObject _blurCamera;
    public int _seat_idx;
    public UILabel _title, _min, _max, _amount, _playnow;
    public UIButton _playnowBtn;
    public UILabel _minAmount, _maxAmount, _buyIn, _balance;
    public UISlider _slider;

    /// <summary>
    /// Allowed amounts in rising order, rebuilt on every Show; a slider position is converted to an
    /// index into this list.
    /// </summary>
    public List<long> _buyInList;

    public static BuyIntoGame Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = Instantiate(Resources.Load("Prefabs/Popup/BuyIntoGame")) as GameObject;
                go.transform.parent = PopupManager.Instance.gameObject.transform;
                go.transform.localScale = new Vector3(1, 1, 1);

                instance = go.GetComponent<BuyIntoGame>();
            }
            return instance;
        }
	}

	void Update()
	{
        // When PokerUtil.CheckBack is true, the popup closes through the same path as the close
        // button.
        if (PokerUtil.CheckBack())
        {
            OnClose();
        }
	}

    public void Show(int seat_idx)
    {
        _seat_idx = seat_idx;
        _title.text = StringDataManager.GetString("POPUP", "BUY_INTO_GAME");
        _min.text = StringDataManager.GetString("POPUP", "MIN");
        _max.text = StringDataManager.GetString("POPUP", "MAX");
        _amount.text = StringDataManager.GetString("POPUP", "ACCOUNT_BALANCE");
        _playnow.text = StringDataManager.GetString("POPUP", "PLAY_NOW");

        gameObject.SetActive(true);

        float defaultBuyIn = 1f;

        _slider.value = defaultBuyIn;

        _minAmount.text = "$" + PokerUtil.ConvertDisplayNumber(GameInfoManager._gameInfo.stake.buyin_min);
        _maxAmount.text = "$" + PokerUtil.ConvertDisplayNumber(GameInfoManager._gameInfo.stake.buyin_max);

        // With defaultBuyIn at 1 this works out to min + (max - min), which is the maximum; the
        // OnChangeSlider call at the end of Show rewrites this label in any case.
        long buyInNumber = (long)((GameInfoManager._gameInfo.stake.buyin_max - GameInfoManager._gameInfo.stake.buyin_min) * defaultBuyIn) + GameInfoManager._gameInfo.stake.buyin_min;
        _buyIn.text = "$" + PokerUtil.ConvertDisplayNumberForComma(buyInNumber);
        _balance.text = PokerUtil.ConvertDisplayNumberForComma(PlayerManager.Instance._player.chip);

        int count = 0;
        _buyInList = new List<long>();

        // Steps of the minimum up to the maximum, the last one held at the maximum; with no minimum, the maximum alone.
        long step = GameInfoManager._gameInfo.stake.buyin_min > 0 ? GameInfoManager._gameInfo.stake.buyin_min : GameInfoManager._gameInfo.stake.buyin_max;
        long start = 0;
        // Example: min 100 and max 250 give a step of 100 and the entries 100, 200 and 250, so the
        // slider gets three steps.
        while(start < GameInfoManager._gameInfo.stake.buyin_max)
        {
            count++;
            _buyInList.Add(System.Math.Min(start + step, GameInfoManager._gameInfo.stake.buyin_max));
            start += step;
        }
        _slider.numberOfSteps = count;

        OnChangeSlider();
    }

    public void OnClose()
    {
        if (!ButtonManager.Instance.CanClick(false))
            return;

        // At a ring table with _isAllInBuyIntoPopup set, closing also sends SitUp, and StartClose
        // hides the popup a tenth of a second later.
        if (GameInfoManager._gameInfo.game_type.Equals("ring_table") && PlayerManager.Instance._isAllInBuyIntoPopup)
        {
            SFManager.Instance.SitUp();
            StartCoroutine(StartClose());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator StartClose()
    {
        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);
    }

    public void OnPlayNow()
    {
        if (!ButtonManager.Instance.CanClick(false))
            return;

        int count = 0;
        // Uses the same slider-to-index mapping as OnChangeSlider, so the amount used to sit down
        // matches the amount shown.
        float div = 1f / _slider.numberOfSteps;
        float value = div;
        while (value < _slider.value)
        {
            count++;
            value = div * (count + 1);
        }

        long buyInNumber = _buyInList[count];

        bool isBuy = PlayerManager.Instance._player.chip >= buyInNumber;
        // When chips fall short, the shop opens and the popup stays open.
        if (!isBuy)
        {
            SFManager.Instance.ShopList();
            return;
        }

        SFManager.Instance.SitDown(_seat_idx, buyInNumber, GameInfoManager._gameInfo.seat_count);

        gameObject.SetActive(false);
    }

    public void OnChangeSlider()
    {
        int count = 0;
        // Finds the smallest index whose upper edge, div * (index + 1), reaches the slider value.
        // With three steps, div is about 0.333: a value of 0 gives index 0; 0.5 gives index 1,
        // because 0.333 < 0.5 and the next edge, 0.667, stops the loop; a value of 1 gives index
        // 2.
        float div = 1f / _slider.numberOfSteps;
        float value = div;
        while(value < _slider.value)
        {
            count++;
            value = div * (count + 1);
        }

        long buyInNumber = _buyInList[count];
        _buyIn.text = "$" + PokerUtil.ConvertDisplayNumber(buyInNumber);

        bool isBuy = PlayerManager.Instance._player.chip >= buyInNumber;

        // If the balance covers the amount, the button is green and reads play-now. Otherwise it
        // turns yellow and reads buy-chips, which matches OnPlayNow opening the shop.
        _playnow.text = isBuy ? StringDataManager.GetString("POPUP", "PLAY_NOW") : StringDataManager.GetString("POPUP", "BUY_CHIPS");

		_playnowBtn.enabled = true;
		if(isBuy)
			_playnowBtn.normalSprite = "pop_btn_green_9patch";
		else
			_playnowBtn.normalSprite = "pop_btn_yellow_9patch";
    }

    public void OnSliderClick(GameObject o)
    {
        if (!ButtonManager.Instance.CanClick(false))
            return;

        int steps = _slider.numberOfSteps;
        // Converts the current value to a step number, used only to decide between moving one step
        // and clamping at the end; for example, 3 steps and a value of 0.5 give step 1.
        int step = (int)(_slider.value * steps);

      
        // The two buttons are told apart by GameObject name, so they have to keep the names Plus
        // and Minus.
        if (o.name.Equals("Plus"))
        {
            if (step < (steps - 1))
            {
                _slider.value += 1.0f / (steps);
            }
            else
            {
                _slider.value = 1.0f;
            }
        }
		else if (o.name.Equals("Minus"))
        {
            if (step > 0)
            {
                _slider.value -= 1.0f / (steps);
            }
            else
            {
				_slider.value = 0f;
            }
        }      
    }

    private void OnDisable()
    {
        // Removes the captured texture from the blur UITexture; BlurCamera keeps its own reference
        // and destroys it on its next capture.
        _blurCamera.GetComponent<BlurCamera>()._tex.mainTexture = null;
    }
}
