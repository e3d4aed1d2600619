/*
 * A slide-in settings dialog. Show copies the three stored switches into the toggles and plays the
 * TweenPosition forward from its start. Each toggle handler writes its switch back at once. Hide
 * plays the tween in reverse, and HideQuick only deactivates the object when the reverse run
 * finishes. OnButton also opens the language picker, closes the dialog, or leaves for the Loading
 * scene to upgrade the account.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Music, sound and push switches, kept by DBManager (0 means on, as SoundManager and SpinScene
/// read them).
/// </summary>
public class Settings : MonoBehaviour
{
	public static Settings instance;

	public UILabel _title;
	public UILabel[] _label;
	public UIToggle _bgm;
	public UIToggle _sound;
	public UIToggle _push;
	public TweenPosition _tp;

	public static Settings Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Settings")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<Settings>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "SETTINGS");
		_label[0].text = StringDataManager.GetString("POPUP", "BGM");
		_label[1].text = StringDataManager.GetString("POPUP", "SOUND");
		_label[2].text = StringDataManager.GetString("POPUP", "PUSH");
		_label[3].text = StringDataManager.GetString("POPUP", "CHANGE_LANGUAGE");
		_bgm.value = DBManager.Instance.GetSettingBGM() == 0;
		_sound.value = DBManager.Instance.GetSettingSound() == 0;
		_push.value = DBManager.Instance.GetSettingPush() == 0;
		gameObject.SetActive(true);
		// This drops a HideQuick that an earlier Hide left on the tween. Without it, replaying
		// forward could end by switching the dialog straight off.
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();
	}

	/// <summary>
	/// Slides out; HideQuick switches the dialog off when the slide ends.
	/// </summary>
	public void Hide()
	{
		List<EventDelegate> onFinished = new List<EventDelegate>();
		onFinished.Add(new EventDelegate(this, "HideQuick"));
		_tp.onFinished = onFinished;
		_tp.PlayReverse();
	}

	public void HideQuick()
	{
		_tp.onFinished = null;
		gameObject.SetActive(false);
	}

	public void OnToggleBGM()
	{
		DBManager.Instance.SetSettingBGM(_bgm.value ? 0 : 1);
		// Music is the only switch acted on right away. Sound and push are just stored for the
		// code that reads them.
		if (_bgm.value)
			SoundManager.Instance.PlayBGM();
		else
			SoundManager.Instance.StopBGM();
	}

	public void OnToggleSound()
	{
		DBManager.Instance.SetSettingSound(_sound.value ? 0 : 1);
	}

	public void OnTogglePush()
	{
		DBManager.Instance.SetSettingPush(_push.value ? 0 : 1);
	}

	public void OnButton(GameObject obj)
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		// A click from any other button name does nothing, and a click refused by ButtonManager
		// changes nothing.
		if (obj.name.Equals("Language"))
			PopupManager.Instance.SetPopup(PopupManager.PopupType.ChangeLanguage);
		else if (obj.name.Equals("Upgrade"))
		{
			// The guest's key goes with the upgrade request; the chooser shows the upgrade choices.
			Loading._isUpgrade = true;
			Loading._accessKeyUpgrade = DBManager.Instance.GetAccessKey();
			// The key is wiped from storage before the scene loads. From here on it is held only
			// in Loading._accessKeyUpgrade.
			DBManager.Instance.SetAccessKey(string.Empty);
			UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
		}
		else if (obj.name.Equals("Close"))
			Hide();
	}
}
