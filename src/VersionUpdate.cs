/*
 * Version-update popup, built lazily from a prefab under the popup manager. Show fills the title,
 * body and button labels according to _type, and renames the first button's parent object.
 * OnButton then chooses its action from the clicked object's name, so Show's renaming decides
 * whether that button quits or continues. Disabling the popup clears the blur camera's texture.
 */
using UnityEngine;

public class VersionUpdate : MonoBehaviour {

	public static VersionUpdate instance;
	public GameObject _blurCamera;

	public GameObject _popupBG;
	public GameObject _BG;

	public UILabel _title;
	public UILabel _content;
	public UILabel[] _btnText;
	public string _type;
	
	/// <summary>
	/// The prefab is loaded and parented on first access, and later calls return the cached
	/// component.
	/// </summary>
	public static VersionUpdate Instance                      
	{                                                             
		get                                                     
		{                                                       
			if (instance == null) {
                  	  		GameObject go = Instantiate( Resources.Load( "Prefabs/Popup/VersionUpdate" ) as GameObject );
                   			go.transform.parent = PopupManager.Instance.gameObject.transform;
                   			go.transform.localScale = new Vector3 (1f, 1f, 1f);
                    		instance = go.GetComponent<VersionUpdate >();
			}
			return instance;                                    
		}                                                       
	}                                                           


	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public void OnClose()
	{
		if (!ButtonManager.Instance.CanClick ())
			return;

		Application.Quit();
	}

	public void OnContinue()
	{
		if (!ButtonManager.Instance.CanClick ())
			return;		
	}

	public void OnButton( GameObject obj)
	{
		if(!ButtonManager.Instance.CanClick ())
			return;		
		
		// These names come from Show's renaming; with an empty or unrecognised _type the buttons
		// keep their prefab names.
		if( obj.name.Equals("Close") )
		{
			Application.Quit();
		}

		if( obj.name.Equals("Update") )
		{
            Application.OpenURL("market://details?id=" + "com.example.pokerapp");
		}

		if( obj.name.Equals("Continue") )
		{
			// The loading flow's service check is resumed before the popup hides.
			Loading._instance.CheckService();
			Hide();
		}
	}

	public void Show()
	{
		_title.text = StringDataManager.GetString("LOADING","VERSION_UPDATE");
		_content.text = StringDataManager.GetString("LOADING","INCORRECT_VERSION");

		// Any other value leaves the labels and button names unchanged.
		if(!string.IsNullOrEmpty(_type))
		{
			if(_type.Equals("recommend"))
			{
				_btnText[0].text = StringDataManager.GetString("LOADING","CONTINUE");
				_btnText[0].transform.parent.gameObject.name = "Continue";

				_btnText[1].text = StringDataManager.GetString("LOADING","UPDATE");
			}
			else if(_type.Equals("must"))
			{
				_btnText[0].text = StringDataManager.GetString("LOADING","CLOSE");
				_btnText[0].transform.parent.gameObject.name = "Close";

				_btnText[1].text = StringDataManager.GetString("LOADING","UPDATE");
			}
		}

		gameObject.SetActive (true);
	}

	/// <summary>
	/// This also runs when Hide deactivates the popup, releasing the blurred background texture.
	/// </summary>
	void OnDisable()
	{
		_blurCamera.GetComponent<BlurCamera>()._tex.mainTexture = null;
	}
}
