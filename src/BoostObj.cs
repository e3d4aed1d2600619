/*
 * Forwards taps on a boost row to SpinScene unless a spin is running or the click guard refuses:
 * "TouchBottom" expands the list, while "Touch" selects this row's _boost_id.
 */
using UnityEngine;

public class BoostObj : MonoBehaviour {
	public int _boost_id;
	public UILabel _boostLabel;
	public UISprite _icon;
	public UILabel _cost;

	public void OnButton( GameObject obj  ) {
		if( SpinScene._instance._isSpinPlaying ) {
			// do nothing
			return;
		}
		// 버튼 중복클릭 방지할 처리
		if (!ButtonManager.Instance.CanClick(false)) {
			return;
		}

		if( obj.name.Equals( "TouchBottom" ) ) {
			SpinScene._instance.TouchBottom();
		}
		else if( obj.name.Equals( "Touch" ) ) {
			SpinScene._instance.Touch( _boost_id );
		}
	}// End: OnButton()
}
