/*
 * Holds a chat bubble's UILabel and a _code string.
 */
using UnityEngine;

public class ChatBubble : MonoBehaviour {

	public UILabel _label;
	public string _code;
}
