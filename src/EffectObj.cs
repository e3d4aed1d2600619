/*
 * Plays a two-stage reveal on a LeagueObj. A scale tween runs first; when it ends, the icon and
 * level label turn gold and two height tweens start. When the front height tween ends, the gauge
 * background appears. Each stage hooks the next one through a tween's onFinished list and clears
 * that hook when reached, so the chain only starts from ShowEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectObj : MonoBehaviour
{
	public UISprite _ringLight;
	public UISprite _ringLight2;
	public UISprite _ringFront;

	public GameObject _gaugeBG;
	public UISprite _gaugeBar;
	public UILabel _curTotal;
	public GameObject _tail;

	public UILabel _least;

	public TweenScale _ts;
	public TweenHeight _thLight;
	public TweenHeight _thFront;

	private LeagueObj _obj;

	public void ShowEffect(LeagueObj obj)
	{
		_obj = obj;

		// Hiding the gauge and both height objects here lets a replay start from the same blank
		// state, even if an earlier run had finished.
		_gaugeBG.SetActive(false);

		_thLight.gameObject.SetActive(false);
		_thFront.gameObject.SetActive(false);

		_ts.ResetToBeginning();
		_ts.PlayForward();

		List<EventDelegate> list = new List<EventDelegate>();
		list.Add(new EventDelegate(this, "OnTSFinish"));
		_ts.onFinished = list;
	}

	public void OnTSFinish()
	{
		_ts.onFinished = null;

		_obj._icon.color = new Color32(255, 200, 0, 255);
		_obj._lv.color = new Color32(255, 200, 0, 255);

		_thLight.gameObject.SetActive(true);
		_thFront.gameObject.SetActive(true);

		_thLight.delay = 0f;
		_thLight.ResetToBeginning();
		_thLight.PlayForward();

		_thFront.delay = 0f;
		_thFront.ResetToBeginning();
		_thFront.PlayForward();

		List<EventDelegate> list = new List<EventDelegate>();
		list.Add(new EventDelegate(this, "OnShowFinish"));
		_thFront.onFinished = list;
	}

	public void OnShowFinish()
	{
		_gaugeBG.SetActive(true);
		_thFront.onFinished = null;
	}
}
