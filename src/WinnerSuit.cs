/*
 * Flings one suit symbol outward for a win effect, fading it to half alpha over the same random
 * duration as its flight. It hides itself when OnFinish fires. Sizes and distances are smaller for
 * players other than the local one.
 */
using System.Collections;
using UnityEngine;

public class WinnerSuit : MonoBehaviour
{
	public bool _isMe;

	public IEnumerator StartAnim()
	{
		gameObject.SetActive(true);

		int min = 12;
		int max = 80;
		float dist = 280f;

		if(!_isMe)
		{
			min = 10;
			max = 56;
			dist = 220f;
		}

		int w = UnityEngine.Random.Range(min, max);
		GetComponent<UISprite>().width = w;
		GetComponent<UISprite>().height = w;

		int r = UnityEngine.Random.Range(0, 360);
		transform.localEulerAngles = new Vector3(0f, 0f, r);

		float x = UnityEngine.Random.Range(-dist, dist);
		// Lands on a circle of radius dist; for example, dist 280 and x 168 give y 224, negated
		// half the time.
		float y = Mathf.Sqrt(dist * dist - x * x);

		if(UnityEngine.Random.Range(0, 2) == 1)
		{
			y *= -1f;
		}

		float d = UnityEngine.Random.Range(0.1f, 1f);

		GetComponent<TweenPosition>().duration = d;
		GetComponent<TweenPosition>().from = Vector3.zero;
		GetComponent<TweenPosition>().to = new Vector3(x, y, 1f);
		GetComponent<TweenPosition>().ResetToBeginning();

		GetComponent<TweenAlpha>().duration = d;
		// The fade shares the flight's duration d, so slower symbols also fade more slowly.
		GetComponent<TweenAlpha>().to = 0.5f;
		GetComponent<TweenAlpha>().ResetToBeginning();

		string suit = "bigwin_effect_c";
		// Range(0, 4) yields 0 to 3 evenly. 0 keeps the c sprite, and 1, 2 and 3 pick d, h and s.
		int suit_r = UnityEngine.Random.Range(0, 4);

		if(suit_r == 1)
		{
			suit = "bigwin_effect_d";
		}
		else if(suit_r == 2)
		{
			suit = "bigwin_effect_h";
		}
		else if(suit_r == 3)
		{
			suit = "bigwin_effect_s";
		}

		GetComponent<UISprite>().spriteName = suit;

		yield return new WaitForEndOfFrame();

		GetComponent<TweenPosition>().PlayForward();
		GetComponent<TweenAlpha>().PlayForward();
	}

	public void OnFinish()
	{
		gameObject.SetActive(false);
	}
}
