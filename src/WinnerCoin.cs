/*
 * Flings one coin sprite outward for a win effect with a random size, spin, direction and flight
 * time. It hides itself when the tween's OnFinish fires. The local player's coins and big-win
 * coins get larger sizes and distances.
 */
using System.Collections;
using UnityEngine;

public class WinnerCoin : MonoBehaviour
{
	public bool _isMe;

	public IEnumerator StartAnim(bool isBigWin = false)
	{
		gameObject.SetActive(true);
		
		int min = 12;
		int max = 84;
		float dist = 200f;

		if(!_isMe)
		{
			min = 10;
			max = 66;
			dist = 160f;
		}

		if(isBigWin)
		{
			min = 20;
			max = 120;
			dist = 280f;

			if(!_isMe)
			{
				min = 14;
				max = 92;
				dist = 220f;
			}
		}

		// Integer Random.Range excludes max, so the width ranges from min to max-1.
		int w = UnityEngine.Random.Range(min, max);
		GetComponent<UISprite>().width = w;
		GetComponent<UISprite>().height = w;

		int r = UnityEngine.Random.Range(0, 360);
		transform.localEulerAngles = new Vector3(0f, 0f, r);

		float x = UnityEngine.Random.Range(-dist, dist);
		// x and y lie on a circle of radius dist. For example, dist 200 and x 120 give y 160,
		// flipped to -160 half the time.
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

		yield return new WaitForEndOfFrame();

		GetComponent<TweenPosition>().PlayForward();
	}

	public void OnFinish()
	{
		gameObject.SetActive(false);
	}
}
