/*
 * Replays the fade-in of the base and ring sprites by rewinding both alpha tweens before playing
 * them forward together.
 */
using UnityEngine;

public class LeagueObj : MonoBehaviour
{
	public UISprite _base;
	public UISprite _icon;
	public UILabel _lv;
	public UISprite _ring;

	public TweenAlpha _taBase;
	public TweenAlpha _taRing;

	public void Show()
	{
		_taBase.ResetToBeginning();
		_taRing.ResetToBeginning();

		_taBase.PlayForward();
		_taRing.PlayForward();
	}
}
