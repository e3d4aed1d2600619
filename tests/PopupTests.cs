using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>PopupManager's rules through real popups.</summary>
public class PopupTests
{
	static bool Active(MonoBehaviour popup) => popup != null && popup.gameObject.activeInHierarchy;

	[Fact]
	public void SetPopup_OpensOneAtATime_RaiseStaysOverOthers_HideAllClosesEverything()
	{
		EngineLoop.Reset();
		PlayerManager.Instance._player = new Api.Player { user_id = 1 };
		GameInfoManager._gameInfo = new Api.GameInfo
		{
			stake = new Api.Stake { big_blind = 100 },
			players = new List<Api.TablePlayer>
			{
				new Api.TablePlayer { user_id = 1, inhand_chip = 1000 },
				new Api.TablePlayer { user_id = 2, bet_amount = 200 },
			},
		};
		PopupManager pm = PopupManager.Instance;

		// Opens at the end of the frame, not at the call.
		pm.SetPopup(PopupManager.PopupType.QuitGame);
		Assert.False(pm.IsPopupActive());
		EngineLoop.Step();
		Assert.True(Active(QuitGame.instance));
		Assert.True(pm.IsPopupActive());

		// Any other type closes the open one first.
		pm.SetPopup(PopupManager.PopupType.RoomLeave, 1);
		EngineLoop.Step();
		Assert.False(Active(QuitGame.instance));
		Assert.True(Active(RoomLeave.instance));
		Assert.Equal(StringDataManager.GetString("POPUP", "LEAVE_ROOM_PLAYING_TXT"), RoomLeave.instance._content.text);

		// Raise leaves it open; its smallest raise is the highest bet plus a big blind.
		pm.SetPopup(PopupManager.PopupType.Raise);
		EngineLoop.Step();
		Assert.True(Active(RoomLeave.instance));
		Assert.True(Active(Raise.instance));
		Assert.Equal(PopupManager.PopupType.Raise, pm._curPopupType);
		Assert.Equal("$300", Raise.instance._amount.text);
		Raise.instance._slider.value = 1f;
		Raise.instance.OnChangeSlider();
		Assert.Equal("$1,000", Raise.instance._amount.text);

		pm.HideAllPopups();
		Assert.False(pm.IsPopupActive());
		Assert.False(Active(RoomLeave.instance));
		Assert.False(Active(Raise.instance));

		// A popup that closed itself is not active, though its type is still recorded.
		pm.SetPopup(PopupManager.PopupType.IAPResult, 0);
		EngineLoop.Step();
		IAPResult.instance.OnOK();
		Assert.Equal(PopupManager.PopupType.IAPResult, pm._curPopupType);
		Assert.False(pm.IsPopupActive());
	}

	[Fact]
	public void QuitGame_OK_QuitsTheApp()
	{
		EngineLoop.Reset();
		PopupManager.Instance.SetPopup(PopupManager.PopupType.QuitGame);
		EngineLoop.Step();
		QuitGame.instance.OnOK();
		Assert.True(EngineLoop.QuitRequested);
	}
}
