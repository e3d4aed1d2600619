using UnityEngine;
using System.Collections;

/// <summary>
/// League rank-up toast. NoticeManager fills it, starts its slide-in tweens and calls ShowObject:
/// the rank label counts from _prev_rank to _new_rank over a second, the toast stays for _curTime
/// seconds, slides back and is destroyed.
/// </summary>
public class RankupObj : MonoBehaviour
{
	public float _curTime;
	public UILabel _content;
	public UILabel _rank;
	public UISprite _ring;
	public TweenPosition _tp;
	public TweenHeight _th;
	public GameObject _tail;
	public int _prev_rank;
	public int _new_rank;

	public void ShowObject()
	{
		StartCoroutine(StartShowObject());
	}

	IEnumerator StartShowObject()
	{
		_tail.SetActive(true);

		float t = 0f;
		while (t < 1f)
		{
			_rank.text = string.Empty + (int)(_prev_rank + (_new_rank - _prev_rank) * t);
			t += Time.deltaTime;
			yield return null;
		}
		_rank.text = string.Empty + _new_rank;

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
