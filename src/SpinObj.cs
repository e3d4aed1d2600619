/*
 * UI references for one daily-streak row, filled in by SpinScene.SetData.
 */
using UnityEngine;

public class SpinObj : MonoBehaviour {
	public UISprite _BG;
	public UISprite _selected;
	public UILabel _day;
	public UILabel _bonus;
}
