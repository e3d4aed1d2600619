// Stands in for NGUI's UILabel and NGUIText: the label keeps its text and measures it with a plain glyph width (no font is rendered).
using UnityEngine;

public class UILabel : UIWidget
{
	string _text = "";
	internal int fontSize = 16;

	public string text { get { return _text; } set { _text = value ?? ""; } }

	public NGUIText.Alignment alignment { get; set; }

	public int maxLineCount { get; set; }

	public Font trueTypeFont { get; set; }

	// Size the current text takes when printed with this label's settings.
	public Vector2 printedSize
	{
		get
		{
			UpdateNGUIText();
			return NGUIText.CalculatePrintedSize(_text);
		}
	}

	// Hands this label's settings to NGUIText for the measuring calls that follow.
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = fontSize;
		NGUIText.alignment = alignment;
		NGUIText.maxLines = maxLineCount;
	}

	// Resizes the label to fit its text.
	public void AssumeNaturalSize()
	{
		Vector2 size = printedSize;
		width = (int)System.Math.Ceiling(size.x);
		height = (int)System.Math.Ceiling(size.y);
	}
}

public static class NGUIText
{
	public enum Alignment
	{
		Automatic = 0,
		Left = 1,
	}

	internal static int fontSize = 16;
	internal static Alignment alignment;
	internal static int maxLines;

	// Width of the widest line and height of all lines. A full-width (CJK) glyph is one font size wide,
	// any other glyph half of it.
	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
		string[] lines = text.Split('\n');
		int count = lines.Length;
		if (maxLines > 0 && count > maxLines) count = maxLines;
		float w = 0f;
		for (int i = 0; i < count; i++)
		{
			float lw = 0f;
			foreach (char ch in lines[i])
			{
				lw += ch >= 0x1100 ? fontSize : fontSize * 0.5f;
			}
			if (lw > w) w = lw;
		}
		return new Vector2(w, count * fontSize);
	}
}
