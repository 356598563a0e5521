// Stand-in for the NGUI toolkit's checkbox, button message and NGUITools, written for this project
// from the game's calls: not NGUI itself.
using UnityEngine;

// A click flips isChecked before the object's other behaviours hear OnClick: UICamera flips it
// first. An OnClick sent some other way flips it when it reaches this behaviour.
public class UICheckbox : MonoBehaviour {
	// Shown (alpha 1) while checked, hidden (alpha 0) otherwise.
	public UIWidget checkSprite;

	bool state;
	bool flipped;

	public bool isChecked {
		get { return state; }
		set {
			state = value;
			if(checkSprite != null) {
				checkSprite.alpha = value ? 1f : 0f;
			}
		}
	}

	// Called by UICamera just before it sends OnClick to the object.
	internal void FlipBeforeClick() {
		if(enabled) {
			isChecked = !isChecked;
			flipped = true;
		}
	}

	void OnClick() {
		if(flipped) {
			flipped = false;
		} else if(enabled) {
			isChecked = !isChecked;
		}
	}
}

// On a click, sends functionName to target (its own object when none) with its own object as the
// argument.
public class UIButtonMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() {
		if(!enabled || string.IsNullOrEmpty(functionName)) {
			return;
		}
		GameObject to = target != null ? target : gameObject;
		to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public static class NGUITools {
	public static float soundVolume = 1f;

	// The first enabled camera that draws the layer, or null.
	public static Camera FindCameraForLayer(int layer) {
		int bit = 1 << layer;
		foreach(Camera c in Camera.allCameras) {
			if(((int)c.cullingMask & bit) != 0) {
				return c;
			}
		}
		return null;
	}
}
