using UnityEngine;
using System.Collections;

/// <summary>
/// Quest-complete toast. NoticeManager fills it, starts its slide-in tweens and runs
/// StartShowObject: the toast and its tail stay for _curTime seconds, slide back and the toast is
/// destroyed.
/// </summary>
public class CompleteObj : MonoBehaviour
{
	public float _curTime;
	public UILabel _content;
	public UILabel _sub_content;
	public UISprite _coin;
	public UISprite _diamond;
	public UILabel _amount;
	public TweenPosition _tp;
	public TweenHeight _th;
	public GameObject _tail;

	public IEnumerator StartShowObject()
	{
		_tail.SetActive(true);
		while (_curTime > 0)
		{
			_curTime -= Time.deltaTime;
			yield return null;
		}

		_tp.PlayReverse();
		_th.PlayReverse();
		yield return new WaitForSeconds(_tp.duration);

		_tail.SetActive(false);
		Destroy(gameObject);
	}
}
