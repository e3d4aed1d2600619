/*
 * Opens and closes the game's dialogs through one lazily created manager object. A caller passes a
 * PopupType to SetPopup. At the end of the frame it hides every other dialog (unless the request
 * is for Raise), records the type in _curPopupType, then calls Show on that dialog's own
 * singleton, sometimes forwarding an int. HideAllPopups clears the recorded type and turns off
 * each dialog that already exists, either by deactivating it or by calling its HideQuick.
 * IsPopupActive reads the recorded type back and checks that the matching dialog still exists and
 * is active. CanShowConnectionLost uses that check to avoid reopening the connection-lost dialog
 * over itself.
 */
using UnityEngine;
using System.Collections;

public class PopupManager : MonoBehaviour 
{
	/// <summary>
	/// Backing field for Instance, assigned only inside its getter.
	/// </summary>
	private static PopupManager instance;
	
	/// <summary>
	/// Last type handled by StartSetPopup, reset to none by HideAllPopups. Being public, other code
	/// can overwrite it, so IsPopupActive does not trust it alone and also checks the matching
	/// dialog's active state.
	/// </summary>
	public PopupType _curPopupType = PopupType.none;
	
	/// <summary>
	/// Each member other than none is paired with the dialog class of the same name in three
	/// places: StartSetPopup, HideAllPopups and IsPopupActive. A new member needs a branch in all
	/// three. Without one, SetPopup records the type but shows nothing, and IsPopupActive reports
	/// it active for as long as it stays current.
	/// </summary>
	public enum PopupType
	{
		none,
		ConnectionLost,
		SelectRingTable,
		SelectSitNGo,
		SelectShootOut,
		Settings,
		RoomOptions,
		GameChat,
		Raise,
		RoomLeave,
		StandUp,
		BuyIntoGame,
		Profile,
		ChangeNick,
		ChangePhoto,
		TournamentWin,
		MsgChat,
		EnterRedeem,
		ThankYou,
		Gift,
		SendFreeChip,
		Challenge,
		Store,
		VIP,
		LeaguePopup,
		Congratulation,
		InviteFriends,
		Promoted,
		ServerError,
		QuitGame,
		Maintenance,
		LoginError,
		VersionUpdate,
		ChangeLanguage,
		LimitedOffer,
		IAPResult,
		LeagueResult
	}
	
	public static PopupManager Instance
	{
		get
		{
			// Unity's overloaded equality also treats a destroyed object as null, so a manager
			// destroyed with its scene is replaced by a fresh copy on the next access.
			if(instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Manager/PopupManager")) as GameObject;
				// The same uniform scale is written on every creation, replacing whatever scale
				// the prefab's root carries.
				go.transform.localScale = new Vector3(0.001851852f, 0.001851852f, 0.001851852f);
				// If the prefab's root has no PopupManager component, GetComponent yields null and
				// every later access instantiates another copy.
				instance = go.GetComponent<PopupManager>();
			}

			return instance;
		}
	}

	/// <summary>
	/// The meaning of value depends on the type. RoomLeave reads any nonzero value as true;
	/// BuyIntoGame, Promoted, ServerError and IAPResult forward it unchanged; all other types
	/// ignore it. The call returns at once and the dialog changes only at the end of the frame, so
	/// the manager's GameObject must be active for the coroutine to start.
	/// </summary>
	public void SetPopup(PopupType pType, int value=0)
	{
		StartCoroutine(StartSetPopup(pType, value));
	}

	IEnumerator StartSetPopup(PopupType pType, int value)
	{
		// Nothing changes until the end of the current frame, so code running later in that frame
		// still sees the old dialogs and the old _curPopupType. If two SetPopup calls happen in
		// one frame, both coroutines resume here in start order, and the later call hides what the
		// earlier one showed, unless the later type is Raise.
		yield return new WaitForEndOfFrame();

		// Raise is the one type that opens on top of whatever is showing. Even so, _curPopupType
		// is overwritten with Raise, so IsPopupActive afterwards follows only the Raise dialog,
		// not the one beneath it.
		if(pType != PopupType.Raise)
			HideAllPopups();
			
		// This assignment must come after HideAllPopups, which resets the field to none.
		_curPopupType = pType;
		
		if(pType == PopupType.ConnectionLost)
		{
			// HideAllPopups may have just deactivated this dialog, so its Show has to reactivate
			// it.
			ConnectionLost.Instance.Show();
		}
		else if(pType == PopupType.SelectRingTable)
		{
			// These dialogs are switched on before Show is called, which covers the case where
			// HideAllPopups has just deactivated them. The other types rely on their own Show to
			// make themselves visible.
			SelectRingTable.Instance.gameObject.SetActive(true);
			SelectRingTable.Instance.Show();
		}
		else if(pType == PopupType.SelectSitNGo)
		{
            SelectSitNGo.Instance.gameObject.SetActive(true);
            SelectSitNGo.Instance.Show();
        
		}
		else if(pType == PopupType.SelectShootOut)
		{
            SelectShootOut.Instance.gameObject.SetActive(true);
            SelectShootOut.Instance.Show();
        
		}
		else if(pType == PopupType.Settings)
		{
			Settings.Instance.gameObject.SetActive(true);
			Settings.Instance.Show();
		}
		else if(pType == PopupType.RoomOptions)
		{
			RoomOptions.Instance.gameObject.SetActive(true);
			RoomOptions.Instance.Show();
		}
		else if(pType == PopupType.GameChat)
		{
			GameChat.Instance.Show();
		}
		else if(pType == PopupType.Raise)
		{
			Raise.Instance.Show();
		}
		else if(pType == PopupType.RoomLeave)
		{
			// Only 0 gives false; any other value, negative included, gives true.
			bool isDuringPlay = value != 0;
			RoomLeave.Instance.Show(isDuringPlay);
		}
		else if(pType == PopupType.StandUp)
		{
			StandUp.Instance.Show();
		}
		else if(pType == PopupType.BuyIntoGame)
		{
			// The amount is passed through with no range check here; validation, if any, is up to
			// BuyIntoGame.
			BuyIntoGame.Instance.Show(value);
		}
		else if(pType == PopupType.Profile)
		{
			Profile.Instance.Show();
		}
		else if(pType == PopupType.ChangeNick)
		{
			ChangeNick.Instance.Show();
		}
        else if (pType == PopupType.ChangePhoto)
        {
            ChangePhoto.Instance.Show();
		}
		else if(pType == PopupType.TournamentWin)
		{
			TournamentWin.Instance.Show();
		}
		else if(pType == PopupType.MsgChat)
		{
			MsgChat.Instance.Show();
		}
		else if(pType == PopupType.EnterRedeem)
		{
			EnterRedeem.Instance.Show();
		}
		else if(pType == PopupType.ThankYou)
		{
			ThankYou.Instance.Show();
		}
		else if(pType == PopupType.Gift)
		{
			Gift.Instance.Show();
		}
		else if(pType == PopupType.SendFreeChip)
		{
			SendFreeChip.Instance.Show();
		}
		else if(pType == PopupType.Challenge)
		{
			Challenge.Instance.Show();
		}
		else if(pType == PopupType.Store)
		{
			Store.Instance.Show();
		}
		else if(pType == PopupType.VIP)
		{
			VIP.Instance.Show();
		}
		else if(pType == PopupType.LeaguePopup)
		{
			LeaguePopup.Instance.Show();
		}
		else if(pType == PopupType.Congratulation)
		{
			Congratulation.Instance.Show();
		}
		else if(pType == PopupType.InviteFriends)
		{
			InviteFriends.Instance.Show();
		}
		else if(pType == PopupType.Promoted)
		{
			// value is forwarded unchanged, so its meaning is defined by Promoted.Show.
			Promoted.Instance.Show(value);
		}
		else if(pType == PopupType.ServerError)
		{
			// As with Promoted, the int is forwarded and interpreted only by ServerError.Show.
			ServerError.Instance.Show(value);
		}
		else if(pType == PopupType.QuitGame)
		{
			QuitGame.Instance.Show();
		}
		else if(pType == PopupType.Maintenance)
		{
			Maintenance.Instance.Show();
		}
		else if(pType == PopupType.LoginError)
		{
			LoginError.Instance.Show();
		}
		else if(pType == PopupType.VersionUpdate)
		{
			VersionUpdate.Instance.Show();
		}
		else if(pType == PopupType.ChangeLanguage)
		{
			ChangeLanguage.Instance.Show();
		}
		else if(pType == PopupType.LimitedOffer)
		{
			LimitedOffer.Instance.Show();
		}
		else if(pType == PopupType.IAPResult)
		{
			// The int reaches IAPResult.Show unchanged.
			IAPResult.Instance.Show(value);
		}
		else if(pType == PopupType.LeagueResult)
		{
			LeagueResult.Instance.Show();
		}
	}
	
	/// <summary>
	/// Can also be called directly, not only through StartSetPopup. It reads each dialog's
	/// lowercase instance field rather than its Instance accessor, and skips any dialog whose field
	/// is null.
	/// </summary>
	public void HideAllPopups()
	{
		_curPopupType = PopupType.none;
		
		// Two hiding styles are used. Most dialogs are simply deactivated. Some call HideQuick,
		// and only when activeInHierarchy is true; that check is also false when a parent is
		// inactive, so such a dialog is left as it is.
		if(ConnectionLost.instance != null)
		{
			ConnectionLost.instance.gameObject.SetActive(false);
		}
		if(SelectRingTable.instance != null)
		{
			SelectRingTable.instance.gameObject.SetActive(false);
		}
		if(SelectSitNGo.instance != null)
		{
            SelectSitNGo.instance.gameObject.SetActive(false);
		}
		if(SelectShootOut.instance != null)
		{
            SelectShootOut.instance.gameObject.SetActive(false);
		}
		if(Settings.instance != null)
		{
			// Settings is hidden through its own HideQuick rather than by deactivation here, so
			// any teardown it does stays with that class.
			if(Settings.instance.gameObject.activeInHierarchy)
				Settings.instance.HideQuick();
		}
		if(RoomOptions.instance != null)
		{
			if(RoomOptions.instance.gameObject.activeInHierarchy)
				RoomOptions.Instance.HideQuick();
		}
		if(GameChat.instance != null)
		{
			GameChat.instance.gameObject.SetActive(false);
		}
		if(Raise.instance != null)
		{
			if(Raise.instance.gameObject.activeInHierarchy)
				Raise.instance.HideQuick();
		}
		if(RoomLeave.instance != null)
		{
			RoomLeave.instance.gameObject.SetActive(false);
		}
		if(StandUp.instance != null)
		{
			StandUp.instance.gameObject.SetActive(false);
		}
		if(BuyIntoGame.instance != null)
		{
			BuyIntoGame.instance.gameObject.SetActive(false);
		}
		if(Profile.instance != null)
		{
			// Profile, Gift, SendFreeChip, Challenge, Store, VIP, LeaguePopup and InviteFriends
			// all use the same HideQuick path.
			if(Profile.instance.gameObject.activeInHierarchy)
				Profile.instance.HideQuick();
		}
		if(ChangeNick.instance != null)
		{
			ChangeNick.instance.gameObject.SetActive(false);
		}
        if(ChangePhoto.instance != null)
        {
            ChangePhoto.instance.gameObject.SetActive(false);
		}
		if(TournamentWin.instance != null)
		{
			TournamentWin.instance.gameObject.SetActive(false);
		}
		if(MsgChat.instance != null)
		{
			MsgChat.instance.gameObject.SetActive(false);
		}
		if(EnterRedeem.instance != null)
		{
			EnterRedeem.instance.gameObject.SetActive(false);
		}
		if(ThankYou.instance != null)
		{
			ThankYou.instance.gameObject.SetActive(false);
		}
		if(Gift.instance != null)
		{
			if(Gift.instance.gameObject.activeInHierarchy)
				Gift.instance.HideQuick();
		}
		if(SendFreeChip.instance != null)
		{
			if(SendFreeChip.instance.gameObject.activeInHierarchy)
				SendFreeChip.instance.HideQuick();
		}
		if(Challenge.instance != null)
		{
			if(Challenge.instance.gameObject.activeInHierarchy)
				Challenge.instance.HideQuick();
		}
		if(Store.instance != null)
		{
			if(Store.instance.gameObject.activeInHierarchy)
				Store.instance.HideQuick();
		}
		if(VIP.instance != null)
		{
			if(VIP.instance.gameObject.activeInHierarchy)
				VIP.instance.HideQuick();
		}
		if(LeaguePopup.instance != null)
		{
			if(LeaguePopup.instance.gameObject.activeInHierarchy)
				LeaguePopup.instance.HideQuick();
		}
		if(Congratulation.instance != null)
		{
			Congratulation.instance.gameObject.SetActive(false);
		}
		if(InviteFriends.instance != null)
		{
			if(InviteFriends.instance.gameObject.activeInHierarchy)
				InviteFriends.instance.HideQuick();
		}
		if(Promoted.instance != null)
		{
			Promoted.instance.gameObject.SetActive(false);
		}
		if(ServerError.instance != null)
		{
			ServerError.instance.gameObject.SetActive(false);
		}
		if(QuitGame.instance != null)
		{
			QuitGame.instance.gameObject.SetActive(false);
		}
		if(Maintenance.instance != null)
		{
			Maintenance.instance.gameObject.SetActive(false);
		}
		if(LoginError.instance != null)
		{
			LoginError.instance.gameObject.SetActive(false);
		}
		if(VersionUpdate.instance != null)
		{
			VersionUpdate.instance.gameObject.SetActive(false);
		}
		if(ChangeLanguage.instance != null)
		{
			ChangeLanguage.instance.gameObject.SetActive(false);
		}
		if(LimitedOffer.instance != null)
		{
			LimitedOffer.instance.gameObject.SetActive(false);
		}
		if(IAPResult.instance != null)
		{
			IAPResult.instance.gameObject.SetActive(false);
		}
		if(LeagueResult.instance != null)
		{
			LeagueResult.instance.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns true when the recorded type is not none and the matching dialog exists and is active
	/// in the hierarchy. Example: after SetPopup(Store), if the store later deactivates itself,
	/// this returns false even though _curPopupType is still Store. Between a SetPopup call and the
	/// end of that frame, it still reports on the previous type.
	/// </summary>
	public bool IsPopupActive()
	{
		if(_curPopupType == PopupType.none)
			return false;

		// Every branch has the same shape: a missing or inactive instance returns false, and
		// anything else falls through to the final true.
		if(_curPopupType == PopupType.ConnectionLost)
		{
			if(ConnectionLost.instance == null || !ConnectionLost.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.SelectRingTable)
		{
			if(SelectRingTable.instance == null || !SelectRingTable.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.SelectSitNGo)
		{
            if (SelectSitNGo.instance == null || !SelectSitNGo.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.SelectShootOut)
		{
            if (SelectShootOut.instance == null || !SelectShootOut.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Settings)
		{
			if(Settings.instance == null || !Settings.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.RoomOptions)
		{
			if(RoomOptions.instance == null || !RoomOptions.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.GameChat)
		{
			if(GameChat.instance == null || !GameChat.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Raise)
		{
			if(Raise.instance == null || !Raise.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.RoomLeave)
		{
			if(RoomLeave.instance == null || !RoomLeave.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.StandUp)
		{
			if(StandUp.instance == null || !StandUp.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.BuyIntoGame)
		{
			if(BuyIntoGame.instance == null || !BuyIntoGame.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Profile)
		{
			if(Profile.instance == null || !Profile.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.ChangeNick)
		{
			if(ChangeNick.instance == null || !ChangeNick.instance.gameObject.activeInHierarchy)
				return false;
		}
        else if(_curPopupType == PopupType.ChangePhoto)
        {
            if(ChangePhoto.instance == null || !ChangePhoto.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.TournamentWin)
		{
			if(TournamentWin.instance == null || !TournamentWin.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.MsgChat)
		{
			if(MsgChat.instance == null || !MsgChat.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.EnterRedeem)
		{
			if(EnterRedeem.instance == null || !EnterRedeem.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.ThankYou)
		{
			if(ThankYou.instance == null || !ThankYou.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Gift)
		{
			if(Gift.instance == null || !Gift.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.SendFreeChip)
		{
			if(SendFreeChip.instance == null || !SendFreeChip.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Challenge)
		{
			if(Challenge.instance == null || !Challenge.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Store)
		{
			if(Store.instance == null || !Store.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.VIP)
		{
			if(VIP.instance == null || !VIP.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.LeaguePopup)
		{
			if(LeaguePopup.instance == null || !LeaguePopup.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Congratulation)
		{
			if(Congratulation.instance == null || !Congratulation.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.InviteFriends)
		{
			if(InviteFriends.instance == null || !InviteFriends.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Promoted)
		{
			if(Promoted.instance == null || !Promoted.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.ServerError)
		{
			if(ServerError.instance == null || !ServerError.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.QuitGame)
		{
			if(QuitGame.instance == null || !QuitGame.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.Maintenance)
		{
			if(Maintenance.instance == null || !Maintenance.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.LoginError)
		{
			if(LoginError.instance == null || !LoginError.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.VersionUpdate)
		{
			if(VersionUpdate.instance == null || !VersionUpdate.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.ChangeLanguage)
		{
			if(ChangeLanguage.instance == null || !ChangeLanguage.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.LimitedOffer)
		{
			if(LimitedOffer.instance == null || !LimitedOffer.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.IAPResult)
		{
			if(IAPResult.instance == null || !IAPResult.instance.gameObject.activeInHierarchy)
				return false;
		}
		else if(_curPopupType == PopupType.LeagueResult)
		{
			if(LeagueResult.instance == null || !LeagueResult.instance.gameObject.activeInHierarchy)
				return false;
		}

		// Reached when the recorded dialog is present and active, and also for any type that has
		// no branch above.
		return true;
	}

	/// <summary>
	/// Returns false only while the connection-lost dialog is both recorded and visible. It returns
	/// true when no dialog is open, when another dialog is open (showing ConnectionLost would then
	/// hide that one), and when the recorded connection-lost dialog has since been deactivated.
	/// </summary>
	public bool CanShowConnectionLost()
	{
		// IsPopupActive is evaluated first, but because it also returns false whenever the type is
		// none, the order of the two conditions does not change the result.
		if(IsPopupActive() && _curPopupType == PopupType.ConnectionLost)
		{
			return false;
		}

		return true;
	}
}
