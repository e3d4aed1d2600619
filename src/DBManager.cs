using UnityEngine;

/// <summary>
/// Settings and login state kept in PlayerPrefs, so they last across starts. The settings read 0
/// as "on" (SoundManager plays only when GetSettingBGM/GetSettingSound return 0); the Settings
/// popup stores 1 for "off".
/// </summary>
public class DBManager : MonoBehaviour
{
	private static DBManager instance;

	private const string KEY_LANGUAGE_ALREADY = "LanguageAlready";
	private const string KEY_GAME_LANGUAGE = "GameLanguage";
	private const string KEY_ACCESS_KEY = "AccessKey";
	private const string KEY_ACCOUNT = "Account";
	private const string KEY_ACCOUNT_IS_FB = "AccountIsFB";
	private const string KEY_SETTING_BGM = "SettingBGM";
	private const string KEY_SETTING_SOUND = "SettingSound";
	private const string KEY_SETTING_PUSH = "SettingPush";
	private const string KEY_PREV_SEAT_SITNGO = "PrevSeatSitNGo";

	public static DBManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Manager/DBManager")) as GameObject;
				instance = go.GetComponent<DBManager>();
			}

			return instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void SetInt(string key, int v)
	{
		PlayerPrefs.SetInt(key, v);
		PlayerPrefs.Save();
	}

	private void SetString(string key, string v)
	{
		PlayerPrefs.SetString(key, v);
		PlayerPrefs.Save();
	}

	// 0 until the first start has picked the language from the system language
	public int GetLanguageAlready()
	{
		return PlayerPrefs.GetInt(KEY_LANGUAGE_ALREADY, 0);
	}

	public void SetLanguageAlready(int v)
	{
		SetInt(KEY_LANGUAGE_ALREADY, v);
	}

	// (int)Languages
	public int GetGameLanguage()
	{
		return PlayerPrefs.GetInt(KEY_GAME_LANGUAGE, (int)Languages.EN);
	}

	public void SetGameLanguage(int v)
	{
		SetInt(KEY_GAME_LANGUAGE, v);
	}

	// empty until a sign-in succeeded
	public string GetAccessKey()
	{
		return PlayerPrefs.GetString(KEY_ACCESS_KEY, string.Empty);
	}

	public void SetAccessKey(string v)
	{
		SetString(KEY_ACCESS_KEY, v);
	}

	public string GetAccount()
	{
		return PlayerPrefs.GetString(KEY_ACCOUNT, string.Empty);
	}

	public void SetAccount(string v)
	{
		SetString(KEY_ACCOUNT, v);
	}

	// 1 = Facebook account, 0 = guest or email
	public int GetAccountIsFB()
	{
		return PlayerPrefs.GetInt(KEY_ACCOUNT_IS_FB, 0);
	}

	public void SetAccountIsFB(int v)
	{
		SetInt(KEY_ACCOUNT_IS_FB, v);
	}

	public int GetSettingBGM()
	{
		return PlayerPrefs.GetInt(KEY_SETTING_BGM, 0);
	}

	public void SetSettingBGM(int v)
	{
		SetInt(KEY_SETTING_BGM, v);
	}

	public int GetSettingSound()
	{
		return PlayerPrefs.GetInt(KEY_SETTING_SOUND, 0);
	}

	public void SetSettingSound(int v)
	{
		SetInt(KEY_SETTING_SOUND, v);
	}

	public int GetSettingPush()
	{
		return PlayerPrefs.GetInt(KEY_SETTING_PUSH, 0);
	}

	public void SetSettingPush(int v)
	{
		SetInt(KEY_SETTING_PUSH, v);
	}

	// seat count of the last sit-n-go table; 5 as WebviewManager assumes before any
	public int GetPrevSeatSitNGo()
	{
		return PlayerPrefs.GetInt(KEY_PREV_SEAT_SITNGO, 5);
	}

	public void SetPrevSeatSitNGo(int v)
	{
		SetInt(KEY_PREV_SEAT_SITNGO, v);
	}
}
