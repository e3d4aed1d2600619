using UnityEngine;

public class UniClipboard
{
	static IBoard _board;

	static IBoard board
	{
		get {
			if (_board == null) {
#if UNITY_EDITOR
					_board = new EditorBoard ();
#elif UNITY_ANDROID
				_board = new AndroidBoard ();
#else
				_board = new EditorBoard ();
#endif
			}
			return _board;
		}
	}
	
	public static void SetText(string str)
	{
		board.SetText(str);
	}
	
	public static string GetText()
	{
		return board.GetText();
	}
}

#region IBoard

internal interface IBoard
{
	void SetText(string str);
	string GetText();
}

#endregion

#region EditorBoard

internal class EditorBoard : IBoard
{
	public void SetText(string str)
	{
		GUIUtility.systemCopyBuffer = str;
	}
	
	public string GetText()
	{
		return GUIUtility.systemCopyBuffer;
	}
}

#endregion

#region AndroidBoard

internal class AndroidBoard : IBoard
{
	AndroidJavaClass cb = new AndroidJavaClass("jp.ne.donuts.uniclipboard.Clipboard");
	
	public void SetText(string str)
	{
		cb.CallStatic("setText", str);
	}
	
	public string GetText()
	{
		return cb.CallStatic<string>("getText");
	}
}
#endregion
