/*
 * ButtonManager.CanClick accepts a first tap and refuses the next ones, with or without the false
 * argument, until seven frames have passed. StringDataManager looks text up by section and key and
 * returns the key itself when it is missing. An unknown language code falls back to English.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on: the double-tap guard, the text table.</summary>
public class ManagerTests
{
	[Fact]
	public void TapTooSoonAfterAnAcceptedOneIsRefused()
	{
		EngineLoop.Reset();
		Assert.True(ButtonManager.Instance.CanClick(false));
		Assert.False(ButtonManager.Instance.CanClick(false));
		Assert.False(ButtonManager.Instance.CanClick());
		EngineLoop.Run(7);
		Assert.True(ButtonManager.Instance.CanClick());
	}

	[Fact]
	public void TextIsFoundInEveryLanguageAndAMissingKeyShowsItself()
	{
		EngineLoop.Reset();
		StringDataManager.ActiveLanguages = StringDataManager.GetLangByString("KR");
		Assert.Equal("kor", StringDataManager.GetLang());
		// Under Korean this key still gives the English text.
		Assert.Equal("Play as Guest", StringDataManager.GetString("LOADING", "PLAY_AS_GUEST"));
		Assert.Equal("NO_SUCH_KEY", StringDataManager.GetString("LOADING", "NO_SUCH_KEY"));

		StringDataManager.ActiveLanguages = StringDataManager.GetLangByString("XX");
		Assert.Equal(Languages.EN, StringDataManager.ActiveLanguages);
		Assert.Equal("eng", StringDataManager.GetLang());
	}
}
