/*
 * Holds a received row's sender label, amount label and scroll handler.
 */
using UnityEngine;

public class ReceiveObj : MonoBehaviour
{
	public UILabel _from;
	public UILabel _amount;
	public UIDragScrollView _dragSV;
}
