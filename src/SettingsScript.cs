using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// While open, input on every other UICamera is blocked. restoreCams gives the masks back in the
/// same camera order.
/// </summary>
public class SettingsScript : MonoBehaviour {

	const float tweenTime = 0.4f;

	public UICamera mycam;
	public GameObject display_mode;
	List<int> savedMasks;
	int masque;
	public TweenPosition tween;
	Camera[] allCameras = null;
	System.Action action = null;

	/// <summary>
	/// The screen width in UI units, used so the panel starts and ends fully off screen.
	/// </summary>
	float w() {
		float wRatio = (float)UIRoot.list[0].activeHeight / Screen.height;
		// width in screen
		return Mathf.Ceil(Screen.width * wRatio);		
	}

	void OnEnable () {
		savedMasks = new List<int>();
		if (tween != null) {
			// anime:
			tween.gameObject.transform.localPosition = w() * Vector3.left;
			TweenPosition.Begin(tween.gameObject,tweenTime,Vector3.zero);
			TweenAlpha a = TweenAlpha.Begin(tween.gameObject, 0.1f, 1.0f);
		}

		allCameras = Camera.allCameras;
		foreach (Camera c in allCameras) {
			UICamera cam = c.gameObject.GetComponent<UICamera>();
			// Masks are stored one per camera, so restoreCams must walk the same allCameras
			// array.
			savedMasks.Add(cam == null ? 0 : (int)cam.eventReceiverMask);
			if (cam == null) { continue; }
			if (cam == mycam) { continue; }
			cam.eventReceiverMask = 0;
		}
		if(display_mode != null) {
			if(CheckersRules.AIPlayBlack || CheckersRules.AIPlayWhite) {
				display_mode.SetActive(false);
			}
		}
	}

	public void restoreCams() {
		int n = 0;
		if (allCameras != null) {
			foreach (Camera c in allCameras) {
				int mask = savedMasks[n++];
				if (c!= null) {
					UICamera cam = c.gameObject.GetComponent<UICamera>();
					if (cam != null) {
						if (cam == mycam) { continue; }
						// Restoring twice (hideNow, then OnDisable) only sets the same values
						// again.
						cam.eventReceiverMask = mask;
					}
				}
			}
		}
	}




	public void hideNow () {
		restoreCams();
		gameObject.SetActive(false);
		tween.gameObject.GetComponent<UIPanel>().alpha = 0f;
	}
	void OnDisable () {
		restoreCams();

		if (action != null) { action(); }
		// reset callback function to NULL
		action = null;
	}

	// Methode utilisée pour pouvoir attendre la fin de l'animation avant de faire autre chose
	// utilisé pour remmetre en route les "camera events".
	public void hide(System.Action action) {
		this.action = action;
		if (tween != null) {
			// Begin returns the tween to use, so the onFinished callback is attached to the
			// running tween.
			tween = TweenPosition.Begin(tween.gameObject,tweenTime,w() * Vector3.left);
			tween.onFinished = endthis;
		}
	}

	void endthis(UITweener t)
	{
		tween.gameObject.GetComponent<UIPanel>().alpha = 0f;
		gameObject.SetActive(false);
	}


	
}
