using UnityEngine;

/// <summary>
/// Stops double taps: after an accepted tap every tap is refused until CLICK_DELAY of game time
/// has passed.
/// </summary>
public class ButtonManager : MonoBehaviour
{
	private static ButtonManager instance;

	private readonly float CLICK_DELAY = 0.3f;
	private float _curTime;

	public static ButtonManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Manager/ButtonManager")) as GameObject;
				instance = go.GetComponent<ButtonManager>();
			}

			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (_curTime > 0)
		{
			_curTime -= Time.deltaTime;
		}
	}

	/// <summary>
	/// True for an accepted tap. isSound plays the default button sound with it; callers whose
	/// buttons make no click sound pass false.
	/// </summary>
	public bool CanClick(bool isSound = true)
	{
		if (_curTime > 0)
		{
			return false;
		}
		_curTime = CLICK_DELAY;

		if (isSound)
		{
			SoundManager.Instance.PlaySound(SoundManager.Snd.DEFAULT_BUTTON);
		}
		return true;
	}
}
