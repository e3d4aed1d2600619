/*
 * Holds the widgets of one store product row and sends a purchase for its _product_id through
 * SFManager when its buy handler runs.
 */
using UnityEngine;

public class StoreObj : MonoBehaviour {
	public UISprite _BG;

	public UISprite _icon;

	public GameObject _event;
	public GameObject _eventBG;
	public UILabel _name;
	public UILabel _serviceAmt;
	public UITable _titleTable;
	public UITable _mainTable;
	public UITable _serviceTable;
	public GameObject _mainDia;
	public GameObject _serviceDia;

	public UILabel _title;
	public UITable _table;
	public UITable _tableBonus;
	public UILabel _bonus;
	public UILabel _bonusChip;
	public UISprite _bonusDiamond;
	public UILabel _bonusAmt;
	public UILabel _vipPoints;
	public UILabel _buyLabel;
	public UILabel _origPrice;
	public GameObject _timer;
	public UILabel _timeLeft;

	public string _product_id;
	public UIDragScrollView[] _dragSV;

	/// <summary>
	/// Does nothing when the shared click guard refuses; otherwise passes this row's product id to
	/// SFManager.Payload.
	/// </summary>
	public void OnBuy() {
		if (!ButtonManager.Instance.CanClick(false)) {
			return;
		}
		SFManager.Instance.Payload( _product_id );
	}
}
