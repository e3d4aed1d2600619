/*
 * Shows a sprite only while its object faces forward: each frame, a y rotation above 90 degrees
 * hides the UISprite on the same object. StartUpdate and StopUpdate switch this check, and
 * StartRotate replays the TweenRotation.
 */
using UnityEngine;
using System.Collections;

public class CardRotation : MonoBehaviour {

	void Update () {
		// localEulerAngles.y lies in 0..360, so 180 and 350 both hide the sprite and 0 shows it.
		if(gameObject.transform.localEulerAngles.y > 90){
			GetComponent<UISprite> ().enabled = false;
		}else {
			GetComponent<UISprite> ().enabled = true;
		}
	}

	public void StopUpdate(){
		GetComponent<CardRotation> ().enabled = false;
	}

	public void StartUpdate(){
		GetComponent<CardRotation>().enabled = true;
	}

	public IEnumerator StartRotate(float duration){
		GetComponent<UISprite> ().enabled = false;
		GetComponent<CardRotation> ().enabled = true;

		GetComponent<TweenRotation> ().duration = duration;
		GetComponent<TweenRotation> ().delay = 0.5f;
		GetComponent<TweenRotation> ().ResetToBeginning ();
		yield return new WaitForEndOfFrame ();
		GetComponent<TweenRotation> ().PlayForward ();

		yield return null;
	}
}
