/*
 * A data-only component that holds public sprite, label and drag-scroll references for other code
 * to set and read.
 */
using UnityEngine;

public class VipObj : MonoBehaviour {

	public UISprite _BG;
	public UISprite _icon;
	public UILabel _lv;
	public UILabel _benefits;
	public UILabel _purchase;
	public UILabel _dailyspin;
	public UILabel _challenge;

	public UIDragScrollView _dragSV;
}
