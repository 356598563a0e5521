// Stand-in for the NGUI toolkit's panels, root and layout helpers, written for this project from
// the game's calls: not NGUI itself.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
	// Clipping area in the panel's local space: centre x, centre y, width, height (0 size: none).
	public Vector4 clipRange;
}

// Scales its object so that the screen's height is activeHeight units under an orthographic
// camera of size 1.
public class UIRoot : MonoBehaviour {
	public enum Scaling { PixelPerfect, FixedSize }

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;

	public int activeHeight {
		get { return scalingStyle == Scaling.FixedSize ? manualHeight : Mathf.Max(1, Screen.height); }
	}

	// Units per screen pixel.
	public float pixelSizeAdjustment {
		get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
	}

	public static float GetPixelSizeAdjustment(GameObject go) {
		for(Transform t = go.transform; t != null; t = t.parent) {
			UIRoot root = t.GetComponent<UIRoot>();
			if(root != null) {
				return root.pixelSizeAdjustment;
			}
		}
		return 1f;
	}

	void OnEnable() {
		list.Add(this);
	}

	void OnDisable() {
		list.Remove(this);
	}

	void Start() {
		Update();
	}

	void Update() {
		float s = 2f / Mathf.Max(1, activeHeight);
		transform.localScale = new Vector3(s, s, s);
	}
}

// Keeps its object on a side of the camera's view, or of a widget, shifted by relativeOffset
// (fractions of that view or widget).
public class UIAnchor : MonoBehaviour {
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public UIWidget widgetContainer;
	public Side side = Side.Center;
	public Vector2 relativeOffset;
	public bool dontMoveX;

	Vector2 SidePoint() {
		float x = (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) ? 0f
			: (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) ? 1f : 0.5f;
		float y = (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) ? 0f
			: (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) ? 1f : 0.5f;
		return new Vector2(x + relativeOffset.x, y + relativeOffset.y);
	}

	void Update() {
		Vector2 f = SidePoint();
		Vector3 p;
		if(widgetContainer != null) {
			Vector2 size = widgetContainer.relativeSize;
			Vector2 o = widgetContainer.pivotOffset;
			p = widgetContainer.transform.TransformPoint(new Vector3((f.x - o.x) * size.x, (f.y - o.y) * size.y, 0f));
		} else {
			Camera cam = uiCamera != null ? uiCamera : NGUITools.FindCameraForLayer(gameObject.layer);
			if(cam == null) {
				return;
			}
			p = cam.ViewportToWorldPoint(new Vector3(f.x, f.y, 0f));
		}
		Vector3 cur = transform.position;
		transform.position = new Vector3(dontMoveX ? cur.x : p.x, p.y, cur.z);
	}
}

// Scales its object to a fraction (relativeSize) of the camera's view, along the axes of style.
public class UIStretch : MonoBehaviour {
	public enum Style { None, Horizontal, Vertical, Both }

	public Camera uiCamera;
	public Style style = Style.None;
	public Vector2 relativeSize = Vector2.one;

	void Update() {
		Camera cam = uiCamera != null ? uiCamera : NGUITools.FindCameraForLayer(gameObject.layer);
		if(style == Style.None || cam == null) {
			return;
		}
		Vector3 size = cam.ViewportToWorldPoint(new Vector3(1f, 1f, 0f)) - cam.ViewportToWorldPoint(Vector3.zero);
		Vector3 parent = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
		Vector3 s = transform.localScale;
		if(style != Style.Vertical && parent.x != 0f) {
			s.x = Mathf.Abs(size.x) * relativeSize.x / parent.x;
		}
		if(style != Style.Horizontal && parent.y != 0f) {
			s.y = Mathf.Abs(size.y) * relativeSize.y / parent.y;
		}
		transform.localScale = s;
	}
}

public class UIScrollBar : MonoBehaviour {
	float value;

	public float scrollValue {
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

// Keeps the widgets under its panel inside the panel's clipping area, along the axes of scale.
public class UIDraggablePanel : MonoBehaviour {
	public Vector3 scale = new Vector3(0f, 1f, 0f);

	// Moves the panel (and its clipping area back) so that its content fills the clipping area;
	// true when it moved. Nothing is animated, so instant changes nothing.
	public bool RestrictWithinBounds(bool instant) {
		UIPanel panel = GetComponent<UIPanel>();
		if(panel == null || panel.clipRange.z == 0f || panel.clipRange.w == 0f) {
			return false;
		}
		bool any = false;
		Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
		Vector2 max = new Vector2(float.MinValue, float.MinValue);
		foreach(UIWidget w in GetComponentsInChildren<UIWidget>()) {
			Vector2 size = w.relativeSize;
			Vector2 o = w.pivotOffset;
			for(int i = 0; i < 4; i++) {
				Vector3 local = new Vector3(((i & 1) - o.x) * size.x, ((i >> 1) - o.y) * size.y, 0f);
				Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(local));
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
				any = true;
			}
		}
		if(!any) {
			return false;
		}
		Vector4 c = panel.clipRange;
		float halfW = Mathf.Abs(c.z) / 2f, halfH = Mathf.Abs(c.w) / 2f;
		Vector3 shift = new Vector3(
			scale.x != 0f ? Constrain(min.x, max.x, c.x - halfW, c.x + halfW) : 0f,
			scale.y != 0f ? Constrain(min.y, max.y, c.y - halfH, c.y + halfH) : 0f, 0f);
		if(shift.x == 0f && shift.y == 0f) {
			return false;
		}
		transform.position = transform.TransformPoint(shift);
		panel.clipRange = new Vector4(c.x - shift.x, c.y - shift.y, c.z, c.w);
		return true;
	}

	// The shift that brings content [cMin, cMax] into view [vMin, vMax], or makes it cover the view
	// when it is larger.
	static float Constrain(float cMin, float cMax, float vMin, float vMax) {
		bool fits = cMax - cMin <= vMax - vMin;
		if(fits ? cMax > vMax : cMax < vMax) {
			return vMax - cMax;
		}
		if(fits ? cMin < vMin : cMin > vMin) {
			return vMin - cMin;
		}
		return 0f;
	}
}
