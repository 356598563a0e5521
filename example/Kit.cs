using System.Collections.Generic;
using UnityEngine;

namespace Example {

	/// <summary>
	/// Small builders for a scene's objects. UI units are screen pixels, with the origin at the
	/// centre of the screen; an object takes its parent's layer.
	/// </summary>
	public static class Kit {
		public const int Board = 8, UI = 9, Settings = 10, Replay = 11, Dialog = 12, Rate = 13;

		/// <summary>The holder of the prefabs: inactive, so they never wake.</summary>
		public static Transform prefabs;

		public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0) {
			GameObject g = new GameObject(name);
			if(parent != null) {
				g.layer = parent.gameObject.layer;
				g.transform.parent = parent;
			}
			g.transform.localPosition = new Vector3(x, y, 0);
			g.transform.localRotation = Quaternion.identity;
			g.transform.localScale = Vector3.one;
			return g;
		}

		public static GameObject Root(string name, int layer) {
			GameObject g = new GameObject(name);
			g.layer = layer;
			return g;
		}

		/// <summary>An object under the UI root that its own camera draws.</summary>
		public static GameObject Layer(string name, Transform parent, int layer) {
			GameObject g = Obj(name, parent);
			g.layer = layer;
			return g;
		}

		public static GameObject Prefab(string name, int layer) {
			if(prefabs == null) {
				prefabs = new GameObject("Prefabs").transform;
				prefabs.gameObject.SetActive(false);
			}
			GameObject g = Obj(name, prefabs);
			g.layer = layer;
			return g;
		}

		/// <summary>A UI root that makes one unit a screen pixel for the cameras under it.</summary>
		public static UIRoot UIRoot(string name) {
			GameObject g = Root(name, UI);
			UIRoot root = g.AddComponent<UIRoot>();
			root.manualHeight = UnityEngine.Screen.height;
			g.transform.localScale = Vector3.one * (2f / UnityEngine.Screen.height);
			return root;
		}

		/// <summary>An orthographic camera that draws and takes taps for one layer.</summary>
		public static UICamera Camera(string name, Transform parent, int layer, float depth) {
			GameObject g = Obj(name, parent);
			g.layer = layer;
			Camera c = g.AddComponent<Camera>();
			c.cullingMask = 1 << layer;
			c.depth = depth;
			UICamera u = g.AddComponent<UICamera>();
			u.eventReceiverMask = 1 << layer;
			return u;
		}

		public static UILabel Label(string name, Transform parent, float x, float y, string text) {
			UILabel l = Obj(name, parent, x, y).AddComponent<UILabel>();
			l.text = text;
			// A text that the scene holds is a key of the translations.
			if(text != "") {
				l.gameObject.AddComponent<TranslationCCText>();
			}
			return l;
		}

		public static UISprite Sprite(string name, Transform parent, float x, float y, string sprite) {
			UISprite s = Obj(name, parent, x, y).AddComponent<UISprite>();
			s.spriteName = sprite;
			return s;
		}

		public static BoxCollider Collider(GameObject g, float w, float h) {
			BoxCollider c = g.AddComponent<BoxCollider>();
			c.size = new Vector3(w, h, 0);
			return c;
		}

		/// <summary>A button that sends its handler's name to the target when clicked.</summary>
		public static GameObject Button(string name, Transform parent, float x, float y, GameObject target, string function) {
			GameObject g = Obj(name, parent, x, y);
			Collider(g, 160, 60);
			g.AddComponent<UISprite>().spriteName = "Button";
			UIButtonMessage m = g.AddComponent<UIButtonMessage>();
			m.target = target;
			m.functionName = function;
			return g;
		}

		/// <summary>A checkbox kept in a preference that tells the target when it changes.</summary>
		public static CheckBoxScript Checkbox(string function, Transform parent, float x, float y, GameObject target, string pref, bool byDefault) {
			GameObject g = Obj(function, parent, x, y);
			Collider(g, 300, 60);
			g.AddComponent<UISprite>().spriteName = "Checkbox";
			g.AddComponent<UICheckbox>();
			CheckBoxScript c = g.AddComponent<CheckBoxScript>();
			c.pref = pref;
			c.checkedByDefault = byDefault;
			c.target = target;
			c.functionName = function;
			return c;
		}

		/// <summary>A picture selector with its two arrows, named after the message it sends.</summary>
		public static selectorScript Selector(string function, Transform parent, float y, GameObject target, string pref, params Selectors[] entries) {
			GameObject g = Obj(function, parent, 0, y);
			selectorScript s = g.AddComponent<selectorScript>();
			s.onChangeTarget = target;
			s.functionName = function;
			s.prefKey = pref;
			s.pictures = new List<Selectors>(entries);
			s.sprite = Sprite(function + ".picture", g.transform, 0, 0, null);
			s.left = Button(function + ".OnLeft", g.transform, -220, 0, g, "OnLeft");
			s.right = Button(function + ".OnRight", g.transform, 220, 0, g, "OnRight");
			return s;
		}

		/// <summary>A text selector with its label and two arrows, named after the message it sends.</summary>
		public static textSelector Choice(string function, Transform parent, float y, GameObject target, string pref, params string[] entries) {
			GameObject g = Obj(function, parent, 0, y);
			textSelector s = g.AddComponent<textSelector>();
			s.onChangeTarget = target;
			s.functionName = function;
			s.prefKey = pref;
			s.pictures = new List<Selectors>();
			for(int i = 0; i < entries.Length; i += 2) {
				s.pictures.Add(Entry(entries[i], entries[i + 1]));
			}
			s.label = Label(function + ".label", g.transform, 0, 0, "");
			s.left = Button(function + ".OnLeft", g.transform, -220, 0, g, "OnLeft");
			s.right = Button(function + ".OnRight", g.transform, 220, 0, g, "OnRight");
			return s;
		}

		/// <summary>A panel that slides in and out through the tween on its own object.</summary>
		public static GameObject Panel(string name, Transform parent, int layer) {
			GameObject g = Layer(name, parent, layer);
			g.SetActive(false);
			g.AddComponent<UIPanel>();
			g.AddComponent<TweenPosition>().enabled = false;
			return g;
		}

		public static Selectors Entry(string picture, string value) {
			return new Selectors { picture = picture, valeurString = value };
		}

		public static Selectors Entry(string picture, Object value) {
			return new Selectors { picture = picture, valeur = value };
		}

		public static AudioSource Sound(string name, Transform parent) {
			return Obj(name, parent).AddComponent<AudioSource>();
		}
	}
}
