using UnityEngine;

/// <summary>
/// The panel slides in from the left and blocks input on another camera until it closes.
/// </summary>
public class SettingsHome : MonoBehaviour {

	const float tweenTime = 0.4f;

	public UICamera toDisable;
	public GameObject loadGame;


	int masque;
	public TweenPosition tween;
	bool toDisable_ = false;
	System.Action action = null;

	void OnEnable () {
		if (toDisable != null) {
			// The event mask is saved here and restored in OnDisable.
			masque = toDisable.eventReceiverMask;
			toDisable.eventReceiverMask = 0;
		}
		// setup animation
		if (tween != null && UIRoot.list.Count > 0) {
			// The screen width in UI units: activeHeight divided by the screen height gives units
			// per pixel.
			float wRatio = (float)UIRoot.list[0].activeHeight / Screen.height;
			// width in screen
			float wReal = Mathf.Ceil(Screen.width * wRatio);		
			// anime:
			tween.gameObject.transform.localPosition = Vector3.left * wReal;
			TweenPosition.Begin(tween.gameObject,tweenTime,Vector3.zero);
			toDisable_ = false;
		}
	}

	void OnDisable () {
		if (toDisable != null) {
			toDisable.eventReceiverMask = masque;
		}
		if (action != null) { action(); }
		// reset callback function to NULL
		action = null;
	}
	// Methode utilisée pour pouvoir attendre la fin de l'animation avant de faire autre chose
	// utilisé pour remmetre en route les "camera events".
	public void hide(System.Action action) {
		// The action runs in OnDisable, after the slide-out finishes and Update turns the object
		// off.
		this.action = action;
		toDisable_ = true;
		if (tween != null) {
			float wRatio = (float)UIRoot.list[0].activeHeight / Screen.height;
			// width in screen
			float wReal = Mathf.Ceil(Screen.width * wRatio);		
			TweenPosition.Begin(tween.gameObject, tweenTime, wReal * Vector3.left);
		}
	}


	void Update () {
		// Once hide() has been called, the object turns itself off as soon as the tween stops.
		if (tween != null && (!tween.enabled && toDisable_)) {
			gameObject.SetActive(false);
		}		
	}
	
}
