/// <summary>
/// What a list row's CheckScroll returns: SCROLL_DOWN when the row has left past the top edge (it
/// is moved to the bottom), SCROLL_UP when it has left past the bottom edge (moved to the top).
/// </summary>
public enum ScrollCheck
{
	SCROLL_DOWN = -1,
	SCROLL_UP = 1,
}
