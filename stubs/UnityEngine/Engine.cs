// Stand-in for the Unity engine's player loop, written for this project from the game's calls and
// the design notes: not Unity itself. The host (the example, or a test) registers a builder per
// scene, loads the first one and runs the frames; behaviours get their life cycle by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Object> toDestroy = new List<Object>();
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static int building;
		internal static string pendingLevel;

		/// <summary>The exceptions that behaviours threw; the engine logs them and goes on, as Unity does.</summary>
		public static List<Exception> errors = new List<Exception>();

		public static bool quitRequested { get; internal set; }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Runs a builder with the life cycle held back, as a scene's objects are all set before Awake.</summary>
		public static void Build(Action builder) {
			// While a builder runs, Refresh does nothing, so no behaviour gets Awake or OnEnable
			// until the outermost builder returns. In Unity, a behaviour added to an active object
			// wakes during AddComponent.
			building++;
			try {
				builder();
			} finally {
				building--;
			}
			if(building == 0) {
				foreach(GameObject g in objects.ToArray()) {
					if(g.transform.parent == null) {
						Refresh(g);
					}
				}
			}
		}

		internal static void LoadLevel(string name) {
			Action builder;
			if(!scenes.TryGetValue(name, out builder)) {
				Debug.LogError("Scene " + name + " is not registered");
				return;
			}
			foreach(GameObject g in objects.ToArray()) {
				if(!g.destroyed && g.transform.parent == null && !g.keepOnLoad) {
					DestroyNow(g);
				}
			}
			Application.loadedLevelName = name;
			Build(builder);
		}

		/// <summary>Destroys everything, scenes kept across loads too, and sets the clock and keys back: a fresh start for a test.</summary>
		public static void Reset() {
			foreach(GameObject g in objects.ToArray()) {
				if(!g.destroyed && g.transform.parent == null) {
					DestroyNow(g);
				}
			}
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			errors.Clear();
			pendingLevel = null;
			quitRequested = false;
			Application.loadedLevelName = null;
			Time.time = 0;
			Input.Clear();
			PlayerPrefs.Reload();
		}

		/// <summary>One frame: Start for the behaviours that need it, Update, LateUpdate, the coroutines, the destroys and a pending scene load.</summary>
		public static void Frame() {
			Time.time += Time.deltaTime;
			for(int pass = 0; pass < 10; pass++) {
				List<Behaviour> fresh = new List<Behaviour>();
				foreach(Behaviour b in Behaviours()) {
					if(b.live && !b.started) {
						fresh.Add(b);
					}
				}
				if(fresh.Count == 0) {
					break;
				}
				foreach(Behaviour b in fresh) {
					if(b.live && !b.started) {
						b.started = true;
						Call(b, "Start", null);
					}
				}
			}
			Run("Update");
			Run("LateUpdate");
			// Here coroutines resume after LateUpdate. In Unity, coroutines waiting on null or
			// WaitForSeconds resume after Update and before LateUpdate.
			foreach(Coroutine c in coroutines.ToArray()) {
				if(c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
					c.done = true;
					coroutines.Remove(c);
				} else if(c.Ready()) {
					c.Advance();
				}
			}
			foreach(Object o in toDestroy.ToArray()) {
				DestroyNow(o);
			}
			toDestroy.Clear();
			if(pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			Input.Clear();
		}

		static void Run(string method) {
			foreach(Behaviour b in Behaviours()) {
				if(b.live && b.started) {
					Call(b, method, null);
				}
			}
		}

		static List<Behaviour> Behaviours() {
			List<Behaviour> l = new List<Behaviour>();
			foreach(GameObject g in objects.ToArray()) {
				foreach(Component c in g.components.ToArray()) {
					Behaviour b = c as Behaviour;
					if(b != null && !b.destroyed) {
						l.Add(b);
					}
				}
			}
			return l;
		}

		internal static IEnumerable<Component> ActiveComponents(Type t) {
			foreach(GameObject g in objects.ToArray()) {
				if(g.activeInHierarchy) {
					foreach(Component c in g.components.ToArray()) {
						if(!c.destroyed && t.IsInstanceOfType(c)) {
							yield return c;
						}
					}
				}
			}
		}

		/// <summary>Brings each behaviour of the object and its children in step with its activity: Awake once, then OnEnable or OnDisable on each change.</summary>
		internal static void Refresh(GameObject g) {
			if(building > 0 || g.destroyed) {
				return;
			}
			bool active = g.activeInHierarchy;
			foreach(Component c in g.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if(b == null || b.destroyed) {
					continue;
				}
				if(active && !b.awoken) {
					b.awoken = true;
					Call(b, "Awake", null);
				}
				bool live = active && b.enabled && !b.destroyed && g.activeInHierarchy;
				if(live != b.live) {
					b.live = live;
					Call(b, live ? "OnEnable" : "OnDisable", null);
				}
			}
			foreach(Transform t in g.transform) {
				Refresh(t.gameObject);
			}
		}

		/// <summary>Calls the method of that name, whatever its visibility, that takes no argument or accepts the value.</summary>
		internal static bool Call(Component c, string method, object value) {
			MethodInfo[] found;
			Type type = c.GetType();
			if(!methods.TryGetValue((type, method), out found)) {
				List<MethodInfo> l = new List<MethodInfo>();
				for(Type t = type; t != null && t != typeof(Component); t = t.BaseType) {
					foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if(m.Name == method && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) {
							l.Add(m);
						}
					}
				}
				found = l.ToArray();
				methods[(type, method)] = found;
			}
			foreach(MethodInfo m in found) {
				ParameterInfo[] ps = m.GetParameters();
				object[] args;
				if(ps.Length == 0) {
					args = new object[0];
				} else if(value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)) {
					args = new object[] { value };
				} else {
					continue;
				}
				try {
					IEnumerator routine = m.Invoke(c, args) as IEnumerator;
					if(routine != null && c is MonoBehaviour) {
						StartCoroutine((MonoBehaviour)c, routine);
					}
				} catch(TargetInvocationException e) {
					errors.Add(e.InnerException);
					Debug.LogError(e.InnerException.ToString());
				}
				return true;
			}
			return false;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			c.Advance();
			if(!c.done) {
				coroutines.Add(c);
			}
			return c;
		}

		internal static void Finished(Coroutine c) { coroutines.Remove(c); }

		internal static void DestroyLater(Object o) {
			if(!ReferenceEquals(o, null) && !toDestroy.Contains(o)) {
				toDestroy.Add(o);
			}
		}

		internal static void DestroyNow(Object o) {
			if(ReferenceEquals(o, null) || o.destroyed) {
				return;
			}
			GameObject g = o as GameObject;
			Component c = o as Component;
			if(g != null) {
				foreach(Transform t in g.transform) {
					DestroyNow(t.gameObject);
				}
				foreach(Component k in g.components.ToArray()) {
					Retire(k);
				}
				g.destroyed = true;
				Transform parent = g.transform.parent;
				if(parent != null) {
					parent.children.Remove(g.transform);
				}
				objects.Remove(g);
			} else if(c != null && !(c is Transform)) {
				Retire(c);
				c.gameObject.components.Remove(c);
			} else if(c == null) {
				o.destroyed = true;
			}
		}

		static void Retire(Component c) {
			Behaviour b = c as Behaviour;
			if(b != null && b.live) {
				b.live = false;
				Call(b, "OnDisable", null);
			}
			if(b != null && b.awoken) {
				Call(b, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		internal static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy = Create(source, null, map);
			foreach(KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map)) {
				if(pair.Key is Component) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			building--;
			copy.name = source.name + "(Clone)";
			Refresh(copy);
			return (Object)map[original];
		}

		static GameObject Create(GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject g = new GameObject(source.name, true);
			g.layer = source.layer;
			map[source] = g;
			foreach(Component c in source.components) {
				if(c.destroyed) {
					continue;
				}
				Component k = (Component)Activator.CreateInstance(c.GetType());
				k.gameObject = g;
				g.components.Add(k);
				map[c] = k;
				if(k is Transform) {
					g.transform = (Transform)k;
				}
			}
			if(parent != null) {
				g.transform.SetParent(parent);
			}
			g.SetActiveQuietly(source.activeSelf);
			foreach(Transform t in source.transform) {
				Create(t.gameObject, g.transform, map);
			}
			return g;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map) {
			for(Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Every instance field is copied, private ones too, unless it is NonSerialized
					// or readonly. Unity's Instantiate copies only serialized fields (public ones
					// or those marked SerializeField), so other private fields start from their
					// initializers there.
					if(!f.IsNotSerialized && !f.IsInitOnly) {
						f.SetValue(target, CopyValue(f.GetValue(source), map));
					}
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if(v == null) {
				return null;
			}
			object mapped;
			if(map.TryGetValue(v, out mapped)) {
				return mapped;
			}
			Type t = v.GetType();
			if(v is Object || t.IsValueType || v is string || v is Delegate) {
				return v;
			}
			if(t.IsArray) {
				Array a = (Array)v;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++) {
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				}
				return copy;
			}
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(t);
				foreach(object o in (IList)v) {
					copy.Add(CopyValue(o, map));
				}
				return copy;
			}
			if(t.IsSerializable && t.IsClass) {
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = copy;
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}
	}

	public class YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate : YieldInstruction {
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		float resumeAt;

		internal bool Ready() {
			object w = routine.Current;
			if(w is WaitForSeconds) {
				return Time.time >= resumeAt;
			}
			if(w is WWW) {
				return ((WWW)w).isDone;
			}
			if(w is Coroutine) {
				return ((Coroutine)w).done;
			}
			if(w is AsyncOperation) {
				return ((AsyncOperation)w).isDone;
			}
			// Any other yielded value, WaitForFixedUpdate included, resumes on the next frame
			// here; Unity holds WaitForFixedUpdate until after the next physics step.
			return true;
		}

		internal void Advance() {
			bool more;
			try {
				more = routine.MoveNext();
			} catch(Exception e) {
				Engine.errors.Add(e);
				Debug.LogError(e.ToString());
				more = false;
			}
			if(!more) {
				done = true;
				Engine.Finished(this);
			} else if(routine.Current is WaitForSeconds) {
				resumeAt = Time.time + ((WaitForSeconds)routine.Current).seconds;
			}
		}
	}
}
