/*
 * Holds a player's photo texture, scale tween and last photo settings, with no behaviour.
 */
using UnityEngine;

public class TPlayer : MonoBehaviour
{
	public UITexture _texture;
	public TweenScale _ts;

	public string _prev_photo_url;
	public int _prev_default_img;
}
