/*
 * Plays sound effects and background music from clip arrays set on a prefab, which the Instance
 * getter loads once and keeps across scene loads. Each enum value is cast to an index into its
 * array, so the order of Snd and SndBGM has to match the order of the clips. A stored setting of
 * zero turns a channel on; any other value makes requests on that channel return without sound.
 */
using UnityEngine;
using System.Collections;

//-------------------------------------------------------------------------------
public class SoundManager : MonoBehaviour 
{
	//-------------------------------------------------------------------------------
	public enum Snd
	{
		APPLAUSE,
		CARD_FLIP,
		CARD_PLACE,
		CARD_SLIDE,
		CHIP_BET,
		CHIP_RAKE,
		DEFAULT_BUTTON,
		DINGDING,
		GALSS_DING,
		KNOCKKNOCK,
		POP,
		WOW,
		SPIN_START,
		SPIN_RESULT,
		CROWD,
		POP_SOUND,
		RESULT_BAD,
		RESULT_GOOD,
		CARD_FOLD
	};

	public enum SndBGM
	{
		BGM1,
	}

	//-------------------------------------------------------------------------------
	public AudioClip[]	_audioClips;
	public AudioClip[]	_audioClipsBGM;
	public AudioSource	_audioSource;
	public AudioSource	_audioSourceBGM;

	//-------------------------------------------------------------------------------
	public static SoundManager 	instance = null;
	//-------------------------------------------------------------------------------
	public static SoundManager 	Instance
	{
		get 
		{
			if( instance == null )
			{
				GameObject go = GameObject.Instantiate(Resources.Load(@"Prefabs/Manager/SoundManager")) as GameObject;
				go.transform.localScale = new Vector3(0,0,0);
				DontDestroyOnLoad(go);
				instance = go.GetComponent<SoundManager>();
			}

			return instance;
		}
	}


    public void PlayBGM()
    {
        int status = DBManager.Instance.GetSettingBGM();
        if (status != 0)
        {
            return;
        }

        // A track that is already running is left alone, so repeated calls do not restart it.
        if (!_audioSourceBGM.isPlaying)
        {
            _audioSourceBGM.clip = _audioClipsBGM[(int)SndBGM.BGM1];
            _audioSourceBGM.Play();
        }
    }

    public void StopBGM()
    {
        _audioSourceBGM.Stop();
    }

    public void PlaySound(Snd snd, float delay = 0f)
    {
        int status = DBManager.Instance.GetSettingSound();
        if (status != 0)
        {
            return;
        }

        // PlayOneShot lets effects overlap on one source. Any nonzero delay, even 0.001, sends
        // playback through the coroutine, and the sound setting is checked only at call time, not
        // when the sound fires.
        if (delay == 0f)
        {
            _audioSource.PlayOneShot(_audioClips[(int)snd]);
        }
        else
        {
            StartCoroutine(StartPlaySound(snd, delay));
        }
    }

    IEnumerator StartPlaySound(Snd snd, float delay)
    {
        yield return new WaitForSeconds(delay);

        _audioSource.PlayOneShot(_audioClips[(int)snd]);
    }
}
