// Stand-in for the NGUI toolkit's UICamera, written for this project from the game's calls: not
// NGUI itself. There is no device input: the host calls Tap and Drag with screen points (pixels,
// origin at the bottom left), and Raycast tells what a tap there would reach.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICamera : MonoBehaviour {
	public LayerMask eventReceiverMask = -1;
	public bool useMouse = true;
	public bool useTouch = true;

	public static Vector2 lastTouchPosition;
	public static int currentTouchID = -1;

	// Set when the game forgets the current touch: nothing more of it reaches the object.
	static bool removed;

	public static void RemoveTouch(int id) {
		if(id == currentTouchID) {
			removed = true;
		}
	}

	// The object that a tap at screenPos reaches, or null. Cameras that take input are tried from
	// the highest depth down; in the first one that hits, the nearest enabled box collider of an
	// active object on a layer of its eventReceiverMask and cullingMask wins (on a tie, the higher
	// widget depth).
	public static GameObject Raycast(Vector2 screenPos) {
		IEnumerable<Camera> cams = Camera.allCameras.OrderByDescending(c => c.depth);
		BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
		foreach(Camera cam in cams) {
			UICamera ui = cam.GetComponent<UICamera>();
			if(ui == null || !ui.enabled || !(ui.useMouse || ui.useTouch)) {
				continue;
			}
			Rect r = cam.pixelRect;
			if(screenPos.x < r.xMin || screenPos.x > r.xMax || screenPos.y < r.yMin || screenPos.y > r.yMax) {
				continue;
			}
			Ray ray = cam.ScreenPointToRay(screenPos);
			int mask = (int)ui.eventReceiverMask & (int)cam.cullingMask;
			GameObject best = null;
			float bestDistance = float.MaxValue;
			int bestDepth = int.MinValue;
			foreach(BoxCollider box in boxes) {
				GameObject go = box.gameObject;
				RaycastHit hit;
				if(!box.enabled || !go.activeInHierarchy || (mask & (1 << go.layer)) == 0 || !box.Raycast(ray, out hit, float.MaxValue)) {
					continue;
				}
				int depth = WidgetDepth(go);
				if(hit.distance < bestDistance - 1e-4f || (hit.distance <= bestDistance + 1e-4f && depth > bestDepth)) {
					best = go;
					bestDistance = hit.distance;
					bestDepth = depth;
				}
			}
			if(best != null) {
				return best;
			}
		}
		return null;
	}

	static int WidgetDepth(GameObject go) {
		int depth = int.MinValue;
		foreach(UIWidget w in go.GetComponentsInChildren<UIWidget>()) {
			depth = Mathf.Max(depth, w.depth);
		}
		return depth;
	}

	// A touch at screenPos: OnPress(true), OnPress(false), then OnClick, as long as the game did not
	// remove the touch meanwhile. A UICheckbox on the object flips before OnClick is sent.
	public static void Tap(Vector2 screenPos) {
		GameObject go = Begin(screenPos);
		if(go == null) {
			return;
		}
		Send(go, "OnPress", false);
		if(!removed && go) {
			UICheckbox box = go.GetComponent<UICheckbox>();
			if(box != null) {
				box.FlipBeforeClick();
			}
			Send(go, "OnClick", null);
		}
	}

	// A touch pressed at `from`, moved to `to` in `steps` OnDrag(delta) messages to the pressed
	// object, then released: OnPress(false) but no OnClick.
	public static void Drag(Vector2 from, Vector2 to, int steps) {
		GameObject go = Begin(from);
		if(go == null) {
			return;
		}
		steps = Mathf.Max(1, steps);
		Vector2 last = from;
		for(int i = 1; i <= steps; i++) {
			Vector2 p = from + (to - from) * ((float)i / steps);
			lastTouchPosition = p;
			Send(go, "OnDrag", p - last);
			last = p;
		}
		Send(go, "OnPress", false);
	}

	static GameObject Begin(Vector2 pos) {
		lastTouchPosition = pos;
		currentTouchID = 0;
		removed = false;
		GameObject go = Raycast(pos);
		if(go != null) {
			Send(go, "OnPress", true);
		}
		return go;
	}

	static void Send(GameObject go, string message, object arg) {
		if(!removed && go) {
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
