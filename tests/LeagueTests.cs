using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>League: the ranks in LeaguePopup and in scene "League" from the server's league (25 ranks, pages
/// of 20), the next-page rule the rows follow, and the tap to the profile.</summary>
public class LeagueTests
{
	static LeaguePopupObj[] Rows() => LeaguePopup.instance._grid.GetComponentsInChildren<LeaguePopupObj>(false);

	[Fact]
	public void LeagueInfo_OpensThePopup_OnlyTheLastRowOfAFullPageAsksForTheNext_ATapOpensTheProfile()
	{
		ServerFixture.InLobby();
		SFManager.Instance.LeagueInfo(true);
		Assert.True(EngineLoop.RunUntil(() => LeaguePopup.instance != null && LeaguePopup.instance.gameObject.activeInHierarchy && Rows().Length == 20));
		LeaguePopup p = LeaguePopup.instance;
		Assert.Equal(PokerUtil.GetLeagueName(2), p._title.text);
		Assert.Equal(PokerUtil.GetRingName(2), p._ring.spriteName);
		Assert.Equal("Alice", Rows()[0]._nick.text);
		Assert.Equal("1", Rows()[0]._rank.text);
		Assert.True(Rows()[19]._needRequest);
		Assert.False(Rows().Take(19).Any(r => r._needRequest));
		EngineLoop.Run(3);
		Assert.Equal(20, Rows().Length);

		// The end of the list comes into view: its last row asks for ranks 21-40, which come below.
		p._scrollView.SetDragAmount(0f, 1f, false);
		Assert.True(EngineLoop.RunUntil(() => Rows().Length == 25));
		Assert.Equal("Xena", Rows()[20]._nick.text);
		Assert.Equal("25", Rows()[24]._rank.text);
		// Five ranks are a short page: the list has ended and no row asks again.
		EngineLoop.Run(3);
		Assert.False(Rows().Any(r => r._needRequest));
		Assert.Equal(25, Rows().Length);

		// Outside scene League a rank row drops its request unsent (an answer would have replaced the popup's rows).
		RankObj row = new GameObject("row").AddComponent<RankObj>();
		row._needRequest = true;
		row._rankNum = 20;
		row.SendNextRequest();
		Assert.False(row._needRequest);
		EngineLoop.Run(5);
		Assert.Equal(25, Rows().Length);

		// A row that hides drops its photo for good.
		LeaguePopupObj shown = null;
		Assert.True(EngineLoop.RunUntil(() => (shown = Rows().FirstOrDefault(r => r._texture.mainTexture != null)) != null));
		Texture photo = shown._texture.mainTexture;
		shown.HidePhoto();
		Assert.True(photo == null);

		EngineLoop.Run(7);
		Rows()[1].OnClick();
		Assert.False(p.gameObject.activeInHierarchy);
		Assert.True(EngineLoop.RunUntil(() => Profile.instance != null && Profile.instance.gameObject.activeInHierarchy));
	}

	[Fact]
	public void LeagueScene_ShowsTheLeague_TheLastRowAsksForTheNextPage_OnlyAPhotoTapOpensTheProfile()
	{
		ServerFixture.InLobby();
		SFManager.Instance.LeagueInfo(false);
		Assert.True(EngineLoop.RunUntil(() => League._instance != null && League._instance._rows.Count == 20));
		League l = League._instance;
		Assert.Equal(PokerUtil.GetLeagueName(2), l._league._lv.text);
		Assert.Equal(PokerUtil.GetLeagueSpriteName(2), l._league._icon.spriteName);
		Assert.Equal("Alice", l._rows[0]._nick.text);
		Assert.Equal("1", l._rows[0]._rank.text);
		Assert.Equal("12", l._myRank.text);
		Assert.False(l._rows[0]._BGMine.activeSelf);

		// Scrolled to the end, the last row shows and asks for ranks 21 on; they are added below.
		l._sv.SetDragAmount(0f, 1f, false);
		Assert.True(EngineLoop.RunUntil(() => l._rows.Count > 20));
		Assert.Equal(21, l._rows[20]._rankNum);
		Assert.False(l._rows[19]._needRequest);
		// Ranks 21-25 are a short page: at the end again nothing is asked, and they stay below ranks 1-20.
		Assert.True(EngineLoop.RunUntil(() => l._rows.Count == 25));
		System.Collections.Generic.List<string> received = ServerFixture.Servers.Game.Received;
		int Asked() { lock (received) return received.Count(s => s.Contains("\"LeagueRank\"")); }
		int asked = Asked();
		l._sv.SetDragAmount(0f, 1f, false);
		EngineLoop.Run(10);
		Assert.Equal(asked, Asked());
		Assert.Equal(new[] { 1, 25 }, new[] { l._rows[0]._rankNum, l._rows[24]._rankNum });

		RankObj shown = null;
		Assert.True(EngineLoop.RunUntil(() => (shown = l._rows.FirstOrDefault(r => r._texture.mainTexture != null)) != null));
		Texture photo = shown._texture.mainTexture;
		shown.HidePhoto();
		Assert.True(photo == null);

		EngineLoop.Run(7);
		l._rows[1].OnButton(new GameObject("BG"));
		EngineLoop.Run(10);
		Assert.True(Profile.instance == null || !Profile.instance.gameObject.activeInHierarchy);
		EngineLoop.Run(7);
		l._rows[1].OnButton(new GameObject("Texture"));
		Assert.True(EngineLoop.RunUntil(() => Profile.instance != null && Profile.instance.gameObject.activeInHierarchy));
	}
}
