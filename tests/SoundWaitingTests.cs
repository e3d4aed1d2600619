using UnityEngine;
using Xunit;

/// <summary>The sounds follow the Settings switches (DBManager), and the waiting spinner's delay and timeout.</summary>
public class SoundWaitingTests
{
	static AudioClip Clip(SoundManager.Snd snd) => SoundManager.Instance._audioClips[(int)snd];

	static int Played(SoundManager.Snd snd) =>
		SoundManager.Instance._audioSource.PlayedOneShots.FindAll(c => c == Clip(snd)).Count;

	[Fact]
	public void SoundsAndMusic_PlayOnlyWhileTheSettingsAllow_ADelayedSoundThroughItsCoroutine()
	{
		EngineLoop.Reset();
		PopupManager.Instance.SetPopup(PopupManager.PopupType.Settings);
		EngineLoop.Run(2);
		Settings s = Settings.instance;

		// Switched off in Settings: a tap is silent and the music does not start.
		s._sound.value = false;
		s.OnToggleSound();
		s._bgm.value = false;
		s.OnToggleBGM();
		Assert.True(ButtonManager.Instance.CanClick());
		SoundManager.Instance.PlaySound(SoundManager.Snd.SPIN_START, 0.5f);
		SoundManager.Instance.PlayBGM();
		EngineLoop.Run(20);
		Assert.Empty(SoundManager.Instance._audioSource.PlayedOneShots);
		Assert.False(SoundManager.Instance._audioSourceBGM.isPlaying);

		// Switched on: a tap sounds at once, a delayed sound when its time has passed, the music plays until switched off.
		s._sound.value = true;
		s.OnToggleSound();
		Assert.True(ButtonManager.Instance.CanClick());
		Assert.Equal(1, Played(SoundManager.Snd.DEFAULT_BUTTON));
		SoundManager.Instance.PlaySound(SoundManager.Snd.SPIN_START, 0.5f);
		EngineLoop.Run(9);
		Assert.Equal(0, Played(SoundManager.Snd.SPIN_START));
		EngineLoop.Run(2);
		Assert.Equal(1, Played(SoundManager.Snd.SPIN_START));

		s._bgm.value = true;
		s.OnToggleBGM();
		Assert.True(SoundManager.Instance._audioSourceBGM.isPlaying);
		Assert.Same(SoundManager.Instance._audioClipsBGM[(int)SoundManager.SndBGM.BGM1], SoundManager.Instance._audioSourceBGM.clip);
		s._bgm.value = false;
		s.OnToggleBGM();
		Assert.False(SoundManager.Instance._audioSourceBGM.isPlaying);
		// The switches are stored: back on for the next start.
		DBManager.Instance.SetSettingBGM(0);
	}

	[Fact]
	public void Waiting_ShowsAtOnceOrAfterItsDelay_AndHidesItselfAfterTwentySeconds()
	{
		EngineLoop.Reset();
		WaitingManager w = WaitingManager.Instance;
		w.Show();
		Assert.True(w._widget.gameObject.activeSelf);
		EngineLoop.Run(398);
		Assert.True(w.gameObject.activeSelf);
		EngineLoop.Run(3);
		Assert.False(w.gameObject.activeSelf);

		// With a delay the spinner appears only when the delay is over.
		w.Show(1f);
		Assert.True(w.gameObject.activeSelf);
		Assert.False(w._widget.gameObject.activeSelf);
		EngineLoop.Run(18);
		Assert.False(w._widget.gameObject.activeSelf);
		EngineLoop.Run(3);
		Assert.True(w._widget.gameObject.activeSelf);
	}
}
