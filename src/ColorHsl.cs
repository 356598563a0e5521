/*
 * Holds a colour as a whole-degree hue plus saturation, lightness and alpha. One constructor
 * converts from a Unity Color and getRGBColor converts back, both with the chroma-based HSL
 * formulas. The property setters clamp hue to 0..360 and the others to 0..1, while the
 * constructors store their arguments unclamped.
 */
using UnityEngine;

public class ColorHsl
{
	private int _h;
	private float _s;
	private float _l;
	private float _a;
	
	public ColorHsl() {
		_h = 0;
		_s = _l = 0;
		_a = 1;
	}
	
	public ColorHsl(int _h, float _s, float _l) {
		this._h = _h;
		this._s = _s;
		this._l = _l;
		this._a = 1;
	}
	
	public ColorHsl(int _h, float _s, float _l, float _a):this(_h, _s, _l) {
		this._a = _a;
	}
	
	public ColorHsl(ColorHsl c) {
		this._h = c._h;
		this._s = c._s;
		this._l = c._l;
		this._a = c._a;
	}
	
	public ColorHsl(Color c) {
		_a = c.a;
		
		float cMax = Mathf.Max(new float[] {c.r, c.b, c.g});
		float cMin = Mathf.Min(new float[] {c.r, c.b, c.g});
		
		float diff = cMax - cMin;
		
		_l = (cMax + cMin) / 2;
		
		float segment = 0;
		
		// A grey always takes this branch, since cMax then equals c.r, so the later branches never
		// divide by a zero diff.
		if (cMax == c.r) {
			// Grey, where diff is zero, keeps the hue 0.
			segment = diff == 0 ? 0 : ((c.g - c.b) / diff) % 6;
			if (segment < 0) { segment += 6; }
		} else if (cMax == c.g) {
			segment = ((c.b - c.r) / diff) + 2;
		} else if (cMax == c.b) {
			segment = ((c.r - c.g) / diff) + 4;
		}
		
		// Truncated to whole degrees.
		_h = (int) (60 * segment);
		
		if (diff == 0) {
			_s = 0;
		} else {
			// Example: pure red (1,0,0) gives l 0.5 and diff 1, so s = 1 / (1 - 0) = 1, and the
			// hue segment is 0.
			_s = diff / (1 - Mathf.Abs((2 * _l) - 1));
		}
		
	}
	
	public int h {
		get {
			return _h; 
		}
		set {
			if (value > 360) { value = 360; }
			if (value < 0) { value = 0; }
			_h = value;
		}
	}
	
	public float s {
		get {
			return _s; 
		}
		set {
			if (value > 1) { value = 1; }
			if (value < 0) { value = 0; }
			_s = value;
		}
	}
	
	public float l {
		get {
			return _l; 
		}
		set {
			if (value > 1) { value = 1; }
			if (value < 0) { value = 0; }
			_l = value;
		}
	}
	
	public float a {
		get {
			return _a; 
		}
		set {
			if (value > 1) { value = 1; }
			if (value < 0) { value = 0; }
			_a = value;
		}
	}
	
	public Color getRGBColor() {
		//Chroma
		float c = _s * (1 - Mathf.Abs((2 * _l) - 1));
		// A hue of 360 is the same as 0.
		float h = (float) (_h % 360) / 60;
		// x is the middle component. For example, hue 90 gives h 1.5 and x = c * (1 - |1.5 - 1|) =
		// 0.5c, and the h < 2 branch puts c in green.
		float x = c * (1 - Mathf.Abs((h % 2) - 1));
		float r = 0;
		float g = 0;
		float b = 0;
		
		if (h < 1) {
			r = c;
			g = x;
		} else if (h < 2) {
			r = x;
			g = c;
		} else if (h < 3) {
			g = c;
			b = x;
		} else if (h < 4) {
			g = x;
			b = c;
		} else if (h < 5) {
			r = x;
			b = c;
		} else if (h < 6) {
			r = c;
			b = x;
		}
		
		// m lifts all three channels so the result's lightness matches _l; with _l 0.5 and c 1, m
		// is 0.
		float m = _l - (0.5f * c);
		
		float red = r + m;
		float green = g + m;
		float blue = b + m;
		
		return new Color(red, green, blue, _a);
	}
	
	public override string ToString ()
	{
		// The int hue also goes through F3, so 120 prints as 120.000.
		return string.Format("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", _h, _s, _l, _a);   
	}
}
