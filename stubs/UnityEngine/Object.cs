// Stand-in for the Unity engine's object model (objects, components, behaviours, transforms),
// written for this project from the game's calls: not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object {
		[NonSerialized]
		internal bool destroyed;
		string name_ = "";

		public virtual string name {
			get { return name_; }
			set { name_ = value; }
		}

		/// <summary>
		/// The runtime's identity hash can repeat for two live objects, unlike Unity's instance
		/// IDs, which are unique among loaded objects.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			if(IsNull(a) || IsNull(b)) {
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return GetInstanceID(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Engine.DestroyLater(o); }
		/// <summary>
		/// The delay t is ignored here, so the object is queued like an undelayed Destroy, unlike
		/// Unity, which destroys it only after t seconds.
		/// </summary>
		public static void Destroy(Object o, float t) { Engine.DestroyLater(o); }
		public static void DestroyImmediate(Object o) { Engine.DestroyNow(o); }

		public static void DontDestroyOnLoad(Object o) {
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if(g != null) {
				g.transform.root.gameObject.keepOnLoad = true;
			}
		}

		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }

		public static T FindObjectOfType<T>() { return (T)(object)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type t) {
			foreach(Component c in Engine.ActiveComponents(t)) {
				return c;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() {
			List<T> l = new List<T>();
			foreach(Component c in Engine.ActiveComponents(typeof(T))) {
				l.Add((T)(object)c);
			}
			return l.ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool activeSelf_ = true;
		Transform transform_;

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			this.name = name;
			transform_ = new Transform();
			transform_.gameObject = this;
			components.Add(transform_);
			Engine.objects.Add(this);
		}

		// A copy's components, its transform among them, are added by Instantiate.
		internal GameObject(string name, bool bare) {
			this.name = name;
			Engine.objects.Add(this);
		}

		public Transform transform {
			get { return transform_; }
			internal set { transform_ = value; }
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelf_; } }

		public bool activeInHierarchy {
			get {
				if(destroyed || !activeSelf_) {
					return false;
				}
				Transform p = transform_.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if(activeSelf_ == value) {
				return;
			}
			activeSelf_ = value;
			Engine.Refresh(this);
		}

		internal void SetActiveQuietly(bool value) { activeSelf_ = value; }

		public void SetActiveRecursively(bool value) {
			activeSelf_ = value;
			foreach(Transform t in transform_) {
				t.gameObject.SetActiveRecursively(value);
			}
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(this);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type t) {
			foreach(Component c in components) {
				if(!c.destroyed && t.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> l = new List<T>();
			foreach(Component c in components) {
				if(!c.destroyed && c is T) {
					l.Add((T)(object)c);
				}
			}
			return l.ToArray();
		}

		public T GetComponentInChildren<T>() {
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}

		void Collect<T>(List<T> l, bool includeInactive) {
			if(!includeInactive && !activeInHierarchy) {
				return;
			}
			l.AddRange(GetComponents<T>());
			foreach(Transform t in transform_) {
				t.gameObject.Collect(l, includeInactive);
			}
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }

		public void SendMessage(string method, object value, SendMessageOptions options) {
			if(!Deliver(method, value) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + method + " has no receiver on " + name);
			}
		}

		public void SendMessageUpwards(string method) { SendMessageUpwards(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string method, object value) { SendMessageUpwards(method, value, SendMessageOptions.RequireReceiver); }

		public void SendMessageUpwards(string method, object value, SendMessageOptions options) {
			bool found = false;
			for(Transform t = transform_; t != null; t = t.parent) {
				found |= t.gameObject.Deliver(method, value);
			}
			if(!found && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessageUpwards " + method + " has no receiver from " + name);
			}
		}

		bool Deliver(string method, object value) {
			bool found = false;
			foreach(Component c in components.ToArray()) {
				if(c is MonoBehaviour && !c.destroyed) {
					found |= Engine.Call(c, method, value);
				}
			}
			return found;
		}

		public static GameObject Find(string name) {
			foreach(GameObject g in Engine.objects) {
				// The whole name is compared, so a path with slashes finds nothing unless one
				// object's name holds those slashes, unlike Unity, which follows the path down the
				// hierarchy.
				if(g.name == name && g.activeInHierarchy) {
					return g;
				}
			}
			return null;
		}
	}

	public class Component : Object {
		[field: NonSerialized]
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { gameObject.SendMessage(method, value, options); }
		public void SendMessageUpwards(string method, object value) { gameObject.SendMessageUpwards(method, value); }
	}

	public class Behaviour : Component {
		bool enabled_ = true;
		[NonSerialized]
		internal bool awoken, live, started;

		public bool enabled {
			get { return enabled_; }
			set {
				if(enabled_ == value) {
					return;
				}
				enabled_ = value;
				if(gameObject != null) {
					Engine.Refresh(gameObject);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized]
		Transform parent_;
		[NonSerialized]
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parent_; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParent(value);
				position = p;
				rotation = r;
				Vector3 ps = parent_ == null ? Vector3.one : parent_.lossyScale;
				localScale = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
			}
		}

		internal void SetParent(Transform value) {
			if(parent_ != null) {
				parent_.children.Remove(this);
			}
			parent_ = value;
			if(value != null) {
				value.children.Add(this);
			}
			Engine.Refresh(gameObject);
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
			set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 l = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parent_ == null ? l : parent_.TransformPoint(l);
		}

		public Vector3 InverseTransformVector(Vector3 v) {
			Vector3 l = Quaternion.Inverse(localRotation) * (parent_ == null ? v : parent_.InverseTransformVector(v));
			return new Vector3(Divide(l.x, localScale.x), Divide(l.y, localScale.y), Divide(l.z, localScale.z));
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 l = (parent_ == null ? p : parent_.InverseTransformPoint(p)) - localPosition;
			l = Quaternion.Inverse(localRotation) * l;
			return new Vector3(Divide(l.x, localScale.x), Divide(l.y, localScale.y), Divide(l.z, localScale.z));
		}
	}
}
