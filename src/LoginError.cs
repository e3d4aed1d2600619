/*
 * Login-failure popup created on first use of Instance from a prefab parented under PopupManager.
 * Show fills localized title and OK text and activates it; OnOK returns to login selection and
 * hides it, and deactivation clears the blur texture.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginError : MonoBehaviour
{
    public static LoginError instance;
    public GameObject _blurCamera;
    public GameObject _popupBG;
    public GameObject _BG;

    public UILabel _title;
    public UILabel _content;
    public UILabel[] _btnText;

    public static LoginError Instance {
        get {
            if (instance == null) {
                GameObject go = Instantiate(Resources.Load("Prefabs/Popup/LoginError")) as GameObject;
                // Assigning transform.parent keeps world scale, so local scale is reset to 1
                // afterwards.
                go.transform.parent = PopupManager.Instance.gameObject.transform;
                go.transform.localScale = new Vector3(1f, 1f, 1f);
                instance = go.GetComponent<LoginError>();
            }
            return LoginError.instance;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnOK()
    {
        if (!ButtonManager.Instance.CanClick(false)) {
            return;
        }

        // Inside the Loading scene, its live instance switches state instead of the scene
        // reloading.
        if(PokerUtil.GetCurrentScene().Equals("Loading"))
        {
            Loading._instance.SetState("select_login", string.Empty);
        }
        else
        {
            SceneManager.LoadScene("Loading");
        }        
        Hide();
    }

    public void Show()
    {
        // Only the title and first button label are set; _content keeps its text.
        _title.text = StringDataManager.GetString("LOADING", "LOGIN_ERROR");
        _btnText[0].text = StringDataManager.GetString("POPUP", "OK");
        gameObject.SetActive(true);
    }

    void OnDisable()
    {
        // Runs on every deactivation, including Hide.
        _blurCamera.GetComponent<BlurCamera>()._tex.mainTexture = null;
    }

}
