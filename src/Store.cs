using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The chip and diamond store; its StoreObj rows start a purchase (OnBuy).
/// </summary>
public class Store : MonoBehaviour
{
	public static Store instance;

	public UILabel _title;
	public TweenPosition _tp;
	public StoreObj[] _products;

	public static Store Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Store")) as GameObject;
				go.transform.parent = PopupManager.Instance.gameObject.transform;
				go.transform.localScale = new Vector3(1f, 1f, 1f);
				instance = go.GetComponent<Store>();
			}
			return instance;
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("POPUP", "STORE");
		gameObject.SetActive(true);
		_tp.onFinished = null;
		_tp.ResetToBeginning();
		_tp.PlayForward();
	}

	/// <summary>
	/// The ShopList answer's products (product_id, name, price), one a row; the rows past them are hidden.
	/// </summary>
	public void SetResponse(Sfs2X.Entities.Data.ISFSArray products)
	{
		for (int i = 0; i < _products.Length; i++)
		{
			bool shown = i < products.Size();
			_products[i].gameObject.SetActive(shown);
			if (!shown)
				continue;
			Sfs2X.Entities.Data.ISFSObject product = products.GetSFSObject(i);
			_products[i]._product_id = product.GetUtfString("product_id");
			_products[i]._name.text = product.GetUtfString("name");
			_products[i]._buyLabel.text = product.GetUtfString("price");
		}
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

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick(false))
			return;

		Hide();
	}
}
