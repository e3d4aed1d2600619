using UnityEngine;

/// <summary>
/// Plate under a seat of a lobby room card: the seated player's nick and chips (RoomPref fills it).
/// </summary>
public class Nick_Bottom : MonoBehaviour
{
	public UILabel _nick;
	public UILabel _inhand_chip;
}
