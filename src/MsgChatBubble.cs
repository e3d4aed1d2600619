/*
 * Sizes a chat bubble's background sprite and row widget to fit the label's printed text.
 */
using UnityEngine;
using System.Collections;

public class MsgChatBubble : MonoBehaviour
{
	public UILabel _label;
	public UISprite _sprite;
	public UIWidget _widget;

	private int MAXWIDTH = 560;
	private int MARGIN = 50;

	/// <summary>
	/// Text 300 wide and 40 high gives a 350x90 sprite and a 1000x95 widget. Widths of 560 or more
	/// are clamped to 560 and left-aligned.
	/// </summary>
	public IEnumerator StartSetBGSize(bool needWaitFrame = true)
	{
		if (needWaitFrame)
			yield return new WaitForEndOfFrame();

		_label.UpdateNGUIText();
		Vector2 size = NGUIText.CalculatePrintedSize(_label.text);

		int w = (int)size.x;
		if (w >= MAXWIDTH)
		{
			w = MAXWIDTH;
			_label.alignment = NGUIText.Alignment.Left;
		}

		_sprite.SetDimensions(w + MARGIN, _label.height + MARGIN);
		_widget.SetDimensions(1000, _label.height + MARGIN + 5);
		yield return null;
	}
}
