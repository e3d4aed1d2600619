/*
 * Queues card animation steps and plays them one after another in a single coroutine. SetJob
 * appends a step to _joblist and starts StartJob only when no run is active. StartJob waits for
 * each timed step (flop, turn/river, showdown rotation) to finish before removing it, so steps
 * added during playback join the same run. ClearJobList stops the run and empties the queue. The
 * flop and rotate steps reset the NGUI TweenPosition and TweenRotation, enable CardRotation, let
 * three frames pass and then play the tweens forward; _card_no staggers the flop and decides which
 * card calls back into Game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimJob : MonoBehaviour {
	public GameObject _glow;
	public enum AnimType{
		FLOP, TURN_RIVER,TURN_RIVER_LAKE, SHOW_DOWN_ROTATE, SHOW, HIDE, NORMAL , GLOW, BLACK
	};
	public UISprite _front;
	public UISprite _shadow;
	public UISprite _BG;
	public UISprite _light;

	public Api.Card _card;

	/// <summary>
	/// Pending steps, where index 0 is the step now playing; it is removed only after it completes.
	/// </summary>
	List<AnimType> _joblist;
	/// <summary>
	/// True while StartJob is looping; SetJob checks it so that only one run is started.
	/// </summary>
	public bool _isJobWorking;
	bool _isInit;
	Coroutine _jobCoroutine;

	/// <summary>
	/// Position of the card in the row: the flop delay grows with it, cards 0 and 3 trigger Game
	/// checks, and card 4 is pinned to x 284.
	/// </summary>
	public int _card_no;

	void Init(){
		_isInit = true;
		_joblist = new List<AnimType> ();
	}

	public void SetJob(AnimType animType){
		if (!_isInit) {
			Init ();
		}

		_joblist.Add (animType);

		// A step added while a run is active is only queued; the while loop re-reads Count on each
		// pass and picks it up.
		if (!_isJobWorking) {
			if(this != null)
			_jobCoroutine = StartCoroutine (StartJob ());
		}
	}

	IEnumerator StartJob(){
		_isJobWorking = true;

		// Yielding a nested IEnumerator makes the loop wait until that animation ends; HIDE, SHOW,
		// NORMAL, GLOW and BLACK complete in the same frame.
		while (_joblist.Count > 0) {
			AnimType animType = _joblist [0];

			switch (animType) {
				case AnimType.FLOP:
					yield return StartFlopAnim (1.5f);
					break;

				case AnimType.TURN_RIVER:
					yield return StartRotateAnim (0, true);
					break;

				case AnimType.TURN_RIVER_LAKE:
					yield return StartRotateAnim (1.5f, true);
					break;

				case AnimType.SHOW_DOWN_ROTATE:
					yield return StartRotateAnim (0);
					break;

				case AnimType.HIDE:
					Hide ();
					break;

				case AnimType.SHOW:
					Show ();
					break;
				case AnimType.NORMAL:
					Normal ();
					break;
				case AnimType.GLOW:
					Glow ();
					break;
				case AnimType.BLACK:
					Black ();
					break;
			}

			_joblist.RemoveAt (0);
		}

		_isJobWorking = false;

		yield return null;
	}
		
	/// <summary>
	/// Replaces the queue with a new list and clears the flag, so the next SetJob starts a fresh
	/// run.
	/// </summary>
	public void ClearJobList(){
		if (_jobCoroutine != null) {
			StopCoroutine (_jobCoroutine);
			_jobCoroutine = null;
		}
		_joblist = new List<AnimType> ();
		_isJobWorking = false;
	}

	/// <summary>
	/// Worked example: card 2 after the 1.5s wait has rotation delay 0.4 + 0.4*2 = 1.2s, and its
	/// flip sound plays 1.3s after the tweens start.
	/// </summary>
	IEnumerator StartFlopAnim(float wait){
		if (wait > 0) {
			yield return new WaitForSeconds (wait);
		}

		if (_card_no == 0) {
			Game._instance.CheckHideActionLabel (false);
		}

		GetComponent<TweenPosition> ().ResetToBeginning ();
		GetComponent<TweenRotation> ().delay = 0;
		GetComponent<TweenPosition> ().duration = 0.2f;

		GetComponent<TweenRotation> ().ResetToBeginning ();
		float duration = 0.4f;
		float gap = 0.4f;
		float delay = 0.4f + (gap * _card_no);

		GetComponent<TweenRotation> ().duration = duration;
		GetComponent<TweenRotation> ().delay = delay;
		GetComponent<CardRotation>().StartUpdate();
		_front.enabled = false;
		_shadow.enabled = true;
		_BG.enabled = true;

		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		GetComponent<TweenPosition> ().PlayForward ();
		GetComponent<TweenRotation> ().PlayForward ();
		SoundManager.Instance.PlaySound (SoundManager.Snd.CARD_FLIP,delay + 0.1f);

		// The 2s hold keeps the queue blocked; only card 0 then asks Game for CheckMade and
		// CheckPossible(0).
		yield return new WaitForSeconds (2);

		if (_card_no == 0) {
			Game._instance.CheckMade ();
			Game._instance.CheckPossible (0);
		}
	}

	/// <summary>
	/// With needUp, the card is also raised by a 0.05s position tween and later returned by
	/// StartCardBack; the action-label check runs alongside on its own timer.
	/// </summary>
	IEnumerator StartRotateAnim(float waitStart, bool needUp = false){
		StartCoroutine (StartCheckHideActionLabel (2));
		if (waitStart > 0) {
			yield return new WaitForSeconds (waitStart);
		}

		float duration = 0.4f;

		if (needUp) {
			GetComponent<TweenPosition> ().ResetToBeginning ();
			GetComponent<TweenPosition> ().duration = 0.05f;
			GetComponent<TweenPosition> ().delay = 0;
		}

		GetComponent<TweenRotation> ().ResetToBeginning ();
			

		GetComponent<TweenRotation> ().duration = duration;
		GetComponent<TweenRotation> ().delay = 0.05f;
		_front.enabled = false;
		_shadow.enabled = true;
		_BG.enabled = true;

		GetComponent<CardRotation>().StartUpdate();

		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();

		if (needUp) {
			GetComponent<TweenPosition> ().PlayForward ();
		}

		GetComponent<TweenRotation> ().PlayForward ();
		SoundManager.Instance.PlaySound (SoundManager.Snd.CARD_FLIP,0.1f);

		// 0.4 + 0.2 = 0.6s after the rotation starts playing.
		yield return new WaitForSeconds (duration + 0.2f);

		if (needUp) {
			StartCoroutine (StartCardBack ());
		}

		Game._instance.CheckMade ();

		// Only card 3 triggers CheckPossible(1).
		if (_card_no == 3) {
			Game._instance.CheckPossible (1);
		}
	}

	IEnumerator StartCheckHideActionLabel(float wait){
		yield return new WaitForSeconds (2);
		Game._instance.CheckHideActionLabel (false);
	}
	/// <summary>
	/// After 0.6s, a card still off z 0 plays its position tween back in 0.001s.
	/// </summary>
	IEnumerator StartCardBack(){
		yield return new WaitForSeconds (0.6f);
		if(transform.localPosition.z != 0){
			GetComponent<TweenPosition> ().duration = 0.001f;
			GetComponent<TweenPosition> ().PlayReverse ();
		}
	}

	/// <summary>
	/// Normal resets the position, tint and glow first, and the 180 degree y turn leaves the card
	/// face down; stopping CardRotation ends its per-frame sprite toggling.
	/// </summary>
	public void Hide(){
		Normal ();

		transform.localEulerAngles = new Vector3 (0, 180, 0);
		_front.enabled = false;
		_shadow.enabled = false;
		_BG.enabled = false;
		GetComponent<CardRotation>().StopUpdate();
	}

	public void Show(){
		transform.localEulerAngles = Vector3.zero;
		_front.enabled = true;
		_shadow.enabled = true;
		_BG.enabled = true;
	}

	/// <summary>
	/// Keeps x (fixed at 284 for card 4) and zeroes y and z, which also drops a raised card back
	/// into the row.
	/// </summary>
	public void Normal(){
		float _x = transform.localPosition.x;
		if(_card_no == 4){
			_x = 284;
		}
		transform.localPosition = new Vector3 (_x, 0, 0);
		_front.color = new Color32 (255, 255, 255, 255);
		_glow.SetActive (false);
	}

	public void Glow(){
		float _x = transform.localPosition.x;
		if(_card_no == 4){
			_x = 284;
		}
		transform.localPosition = new Vector3 (_x, 0, 0);
		_glow.SetActive (true);
		_front.color = new Color32 (255, 255, 255, 255);
	}

	public void Black(){
		float _x = transform.localPosition.x;
		if(_card_no == 4){
			_x = 284;
		}
		transform.localPosition = new Vector3 (_x, 0, 0);
		_glow.SetActive (false);
		// A grey tint of 128 dims the front face.
		_front.color = new Color32 (128, 128, 128, 255);
	}
}
