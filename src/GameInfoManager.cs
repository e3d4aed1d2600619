using UnityEngine;

/// <summary>
/// The current table: the last GameInfo from the game server and the seat drawn in the centre.
/// </summary>
public class GameInfoManager : MonoBehaviour
{
	private static GameInfoManager instance;

	public static Api.GameInfo _gameInfo;
	public static int _center_seat_id;

	public static GameInfoManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Manager/GameInfoManager")) as GameObject;
				instance = go.GetComponent<GameInfoManager>();
			}

			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	// the local player's seat in _gameInfo, null when not seated
	private Api.TablePlayer GetMe()
	{
		if (_gameInfo == null)
		{
			return null;
		}

		for (int i = 0; i < _gameInfo.players.Count; i++)
		{
			if (_gameInfo.players[i].user_id == PlayerManager.Instance._player.user_id)
			{
				return _gameInfo.players[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Watching the table without a seat.
	/// </summary>
	public bool isSpectator()
	{
		return GetMe() == null;
	}

	/// <summary>
	/// Seated but not in the current hand (play_status 0), waiting for the next deal.
	/// </summary>
	public bool isWaiting()
	{
		Api.TablePlayer me = GetMe();
		return me != null && me.play_status == 0;
	}
}
