/*
 * Each time the object is enabled, renders one frame from a dedicated camera into a texture and
 * shows it behind a popup. OnEnable hides the background and the texture, shows the blur object
 * and turns the camera on. The StartBlur coroutine then captures the frame and reverses those
 * visibility changes once the texture is in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlurCamera : MonoBehaviour {

    public Camera _camera;
    public GameObject _blur;
    public UITexture _tex;
    public GameObject _popupBG;
    // The screen the last blur read, destroyed when the next one is read.
    private Texture2D _tex2d;
    
	void OnEnable () {
        _popupBG.SetActive(false);
        _tex.gameObject.SetActive(false);
        _blur.SetActive(true);
        _camera.enabled = true;

        StartCoroutine(StartBlur());
    }
    
    IEnumerator StartBlur()
    {
        yield return new WaitForEndOfFrame();

		int w = (int)PlayerManager.Instance._scrWidth;
		int h = (int)PlayerManager.Instance._scrHeight;
		// A zero screen size ends the capture here, so the background and the texture stay hidden.
		if( w == 0 || h == 0 )
		    yield break;
		
        RenderTexture rt = new RenderTexture( w, h, 24 );
        _tex.width = w;
        _tex.height = h;
        Texture2D tex2d = new Texture2D(w, h, TextureFormat.ARGB32, false);
        Destroy(_tex2d);
        _tex2d = tex2d;
        
        _camera.targetTexture = rt;
        _camera.Render();
        // ReadPixels copies from whichever render texture is active, so rt is made active before
        // reading and the global is reset to null afterwards.
        RenderTexture.active = rt;
        tex2d.ReadPixels(new Rect(0, 0, w, h), 0, 0);

        tex2d.Apply();
        _tex.mainTexture = tex2d;

        RenderTexture.active = null;
        _camera.targetTexture = null;
        Destroy(rt);
        _camera.enabled = false;

        _tex.gameObject.SetActive(true);
        _popupBG.SetActive(true);
        _blur.SetActive(false);
    }
}
