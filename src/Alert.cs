/*
 * Shows one alert popup with a title, body text and button label, and runs a caller-supplied
 * action when it closes. The Instance getter builds it from a prefab under the popup manager on
 * first use and reuses it after that; SetData has to come before OnClose, because closing calls
 * the stored action directly.
 */
using UnityEngine;

public class Alert : MonoBehaviour
{
    public static Alert instance;

    public GameObject _popupBG;
    public UILabel _title;
    public UILabel _content;
    public UILabel _btnText;
    public GameObject _closeBtn;
    public GameObject _OkBtn;
    
    public System.Action _callback;
    
    public static Alert Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = Instantiate(Resources.Load("Prefabs/Popup/Alert")) as GameObject;
                go.transform.parent = PopupManager.Instance.gameObject.transform;
                // Setting the parent keeps the world transform and so can change the local scale,
                // which is why scale is set back to one afterwards.
                go.transform.localScale = new Vector3(1, 1, 1);
                
                instance = go.GetComponent<Alert>();
            }
            return instance;
        }
    }
    
    public void SetData(string title, string content, string btnText, System.Action callback)
    {
        _title.text = title;
        _content.text = content;
        _btnText.text = btnText;
        _callback = callback;
    }

    public void OnClose()
    {
        _callback();
        gameObject.SetActive(false);
    }
}
