// Stand-in for the NGUI toolkit's tweens, written for this project from the game's calls: not NGUI
// itself. An enabled tween moves its value linearly from `from` to `to` over duration seconds of
// game time; at the end it disables itself, calls onFinished and sends callWhenFinished to
// eventReceiver (its own object when none).
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public delegate void OnFinished(UITweener tween);

	public OnFinished onFinished;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public float duration = 1f;

	float factor;

	// Back to the start: the next run goes from `from` again.
	public void Reset() {
		factor = 0f;
	}

	protected abstract void Sample(float f);

	protected void Update() {
		factor = duration > 0f ? Mathf.Min(1f, factor + Time.deltaTime / duration) : 1f;
		Sample(factor);
		if(factor >= 1f) {
			enabled = false;
			if(onFinished != null) {
				onFinished(this);
			}
			if(!string.IsNullOrEmpty(callWhenFinished)) {
				GameObject to = eventReceiver != null ? eventReceiver : gameObject;
				to.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// The object's tween of type T (added if missing), rewound and started, with no onFinished.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener {
		T t = go.GetComponent<T>();
		if(t == null) {
			t = go.AddComponent<T>();
		}
		t.onFinished = null;
		t.duration = duration;
		t.Reset();
		t.enabled = true;
		return t;
	}

	// A tween of no duration jumps to its end at once.
	protected void EndNowIfInstant() {
		if(duration <= 0f) {
			Sample(1f);
			enabled = false;
		}
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) {
		transform.localPosition = from + (to - from) * f;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.from = go.transform.localPosition;
		t.to = pos;
		t.EndNowIfInstant();
		return t;
	}
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f) {
		transform.localScale = from + (to - from) * f;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
		TweenScale t = Begin<TweenScale>(go, duration);
		t.from = go.transform.localScale;
		t.to = scale;
		t.EndNowIfInstant();
		return t;
	}
}

// Fades the object's widget, or else its panel.
public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;

	public float alpha {
		get {
			UIWidget w = GetComponent<UIWidget>();
			if(w != null) {
				return w.alpha;
			}
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set {
			UIWidget w = GetComponent<UIWidget>();
			if(w != null) {
				w.alpha = value;
				return;
			}
			UIPanel p = GetComponent<UIPanel>();
			if(p != null) {
				p.alpha = value;
			}
		}
	}

	protected override void Sample(float f) {
		alpha = from + (to - from) * f;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		t.from = t.alpha;
		t.to = alpha;
		t.EndNowIfInstant();
		return t;
	}
}
