/*
 * Shows a popup naming a hand the player can still make and the cards that would complete it. Show
 * fills the localized labels and hides every slot. It then enables the left/right pair, the centre
 * rank or the suit icon for the hand, and slides the panel in with a half-second position tween.
 * StartShow restarts the same tween as a coroutine.
 */
using System.Collections;
using UnityEngine;

public class Possible : MonoBehaviour
{
	public UILabel _title;
	public UILabel _made;
	public UILabel _anyLeft;
	public UILabel _anyRight;
	public UILabel _anyCenter;
	public UILabel _numberLeft;
	public UILabel _numberCenter;
	public UILabel _numberRight;
	public UISprite _iconCenter;

	public TweenPosition _tp;

	/// <summary>
	/// hand is a hand name key; any1 and any2 are ranks, or for FLUSH a one-letter suit code.
	/// </summary>
	public void Show(string hand, string any1, string any2 = "")
	{
		SoundManager.Instance.PlaySound(SoundManager.Snd.POP_SOUND, 0.001f);

		_title.text = StringDataManager.GetString("INGAME", "POSSIBLE");

		_anyLeft.text = StringDataManager.GetString("INGAME", "ANY");
		_anyCenter.text = StringDataManager.GetString("INGAME", "ANY");
		_anyRight.text = StringDataManager.GetString("INGAME", "ANY");

		_made.text = PokerUtil.GetMade(hand);

		// The Korean language code limits the hand label to one line; any other code allows two.
		if(StringDataManager.GetLang().Equals("kor"))
		{
			_made.maxLineCount = 1;
		}
		else
		{
			_made.maxLineCount = 2;
		}

		_anyLeft.gameObject.SetActive(false);
		_anyCenter.gameObject.SetActive(false);
		_anyRight.gameObject.SetActive(false);
		_iconCenter.gameObject.SetActive(false);

		// Only these four hand keys fill any slot; any other key shows the title and hand name
		// alone. _numberCenter is toggled per case, while _numberLeft and _numberRight are only
		// written, never hidden.
		if(hand.Equals("FULLHOUSE"))
		{
			_anyLeft.gameObject.SetActive(true);
			_anyRight.gameObject.SetActive(true);

			_numberLeft.text = any1;
			_numberRight.text = any2;
		}
		else if(hand.Equals("FOUR OF A KIND"))
		{
			_anyCenter.gameObject.SetActive(true);
			_numberCenter.gameObject.SetActive(true);

			_numberCenter.text = any1;
		}
		else if(hand.Equals("FLUSH"))
		{
			_anyCenter.gameObject.SetActive(true);
			_numberCenter.gameObject.SetActive(false);
			_iconCenter.gameObject.SetActive(true);

			// The suit letters d, h, c and s pick the diamond, heart, clover and spade icons. Any
			// other letter leaves the previous icon sprite in place.
			if(any1.Equals("d"))
			{
				_iconCenter.spriteName = "possible_diamond";
			}
			else if(any1.Equals("h"))
			{
				_iconCenter.spriteName = "possible_heart";
			}
			else if(any1.Equals("c"))
			{
				_iconCenter.spriteName = "possible_clover";
			}
			else if(any1.Equals("s"))
			{
				_iconCenter.spriteName = "possible_spade";
			}
		}
		else if(hand.Equals("STRAIGHT"))
		{
			// An empty any2 means one missing rank, shown in the centre. Two ranks fill the left
			// and right slots.
			if(string.IsNullOrEmpty(any2))
			{
				//	open ended
				_anyCenter.gameObject.SetActive(true);
				_numberCenter.gameObject.SetActive(true);

				_numberCenter.text = any1;
			}
			else
			{
				//	gut shot
				_anyLeft.gameObject.SetActive(true);
				_anyRight.gameObject.SetActive(true);

				_numberLeft.text = any1;
				_numberRight.text = any2;
			}
		}

		// The object is activated before the tween restarts, and the duration is set to 0.5 s on
		// every call.
		gameObject.SetActive(true);
		_tp.ResetToBeginning();
		_tp.duration = 0.5f;
		_tp.PlayForward();
	}

	private IEnumerator StartShow()
	{
		_tp.ResetToBeginning();
		_tp.duration = 0.5f;
		_tp.PlayForward();
		yield return null;
	}
}
