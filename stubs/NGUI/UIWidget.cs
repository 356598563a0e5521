// Stand-in for the NGUI toolkit's widgets, written for this project from the game's calls: not NGUI
// itself. Nothing is drawn; the widgets keep the state that the game and the host read.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha {
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// Size in the object's local units (the transform's scale gives the size on screen): 1 x 1
	// for sprites and textures.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	// Where the pivot lies in the widget, from (0, 0) at the bottom left to (1, 1) at the top right.
	public Vector2 pivotOffset {
		get {
			float x = (pivot == Pivot.TopLeft || pivot == Pivot.Left || pivot == Pivot.BottomLeft) ? 0f
				: (pivot == Pivot.TopRight || pivot == Pivot.Right || pivot == Pivot.BottomRight) ? 1f : 0.5f;
			float y = (pivot == Pivot.BottomLeft || pivot == Pivot.Bottom || pivot == Pivot.BottomRight) ? 0f
				: (pivot == Pivot.TopLeft || pivot == Pivot.Top || pivot == Pivot.TopRight) ? 1f : 0.5f;
			return new Vector2(x, y);
		}
	}

	// Gives the widget its native size, when the widget knows it.
	public virtual void MakePixelPerfect() {
	}
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName;

	public override void MakePixelPerfect() {
		UIAtlas.Sprite s = atlas != null ? atlas.GetSprite(spriteName) : null;
		if(s != null) {
			transform.localScale = new Vector3(s.size.x, s.size.y, 1f);
		}
	}
}

public class UISlicedSprite : UISprite {
}

public class UILabel : UIWidget {
	public UIFont font;
	public string text = "";
	// Widest line in pixels (0: no limit); lines longer than that wrap.
	public int lineWidth;

	// Text size in font units, a character being half a line high: (longest line * 0.5, lines),
	// lines wrapped at lineWidth (pixels, so divided by the label's scale).
	public override Vector2 relativeSize {
		get {
			float scale = Mathf.Abs(transform.localScale.x);
			int wrap = (lineWidth > 0 && scale > 0f) ? Mathf.Max(1, (int)(lineWidth / (scale * 0.5f))) : 0;
			int longest = 0, lines = 0;
			foreach(string line in (text ?? "").Split('\n')) {
				int len = line.Length;
				if(wrap > 0 && len > wrap) {
					lines += (len + wrap - 1) / wrap;
					len = wrap;
				} else {
					lines++;
				}
				longest = Mathf.Max(longest, len);
			}
			return new Vector2(longest * 0.5f, lines);
		}
	}
}

public class UITexture : UIWidget {
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public override void MakePixelPerfect() {
		if(mainTexture != null) {
			transform.localScale = new Vector3(mainTexture.width * uvRect.width, mainTexture.height * uvRect.height, 1f);
		}
	}
}

// An atlas lists its sprites' sizes in pixels; a reference atlas hands over to its replacement.
public class UIAtlas : MonoBehaviour {
	[System.Serializable]
	public class Sprite {
		public string name;
		public Vector2 size;
	}

	public UIAtlas replacement;
	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name) {
		if(replacement != null && replacement != this) {
			return replacement.GetSprite(name);
		}
		foreach(Sprite s in spriteList) {
			if(s.name == name) {
				return s;
			}
		}
		return null;
	}
}

public class UIFont : MonoBehaviour {
	public UIFont replacement;
}
