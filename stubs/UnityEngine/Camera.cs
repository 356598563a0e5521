// Stand-in for the Unity engine's orthographic cameras and box colliders, written for this project
// from the game's calls: not Unity itself.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Camera : Behaviour {
		/// <summary>
		/// A new Unity camera starts in perspective with a near plane of 0.3. This stub starts
		/// orthographic with the near plane at -100, and its conversions below never read
		/// orthographic, so they always project orthographically, where Unity would use
		/// perspective.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public float depth;
		public float nearClipPlane = -100;

		/// <summary>The enabled cameras of active objects.</summary>
		public static Camera[] allCameras {
			get {
				List<Camera> l = new List<Camera>();
				foreach(Component c in Engine.ActiveComponents(typeof(Camera))) {
					if(((Camera)c).enabled) {
						l.Add((Camera)c);
					}
				}
				return l.ToArray();
			}
		}

		public Rect pixelRect {
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect {
			get {
				Rect p = pixelRect;
				return p.height == 0 ? 1 : p.width / p.height;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 world) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			return new Vector3(l.x / (orthographicSize * aspect) / 2 + 0.5f, l.y / orthographicSize / 2 + 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 l = new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }

		public Vector3 ScreenToWorldPoint(Vector3 screen) { return ViewportToWorldPoint(ScreenToViewportPoint(screen)); }

		public Vector3 ViewportToScreenPoint(Vector3 v) {
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) {
			Rect p = pixelRect;
			return new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
		}

		public Ray ViewportPointToRay(Vector3 v) {
			v.z = nearClipPlane;
			return new Ray(ViewportToWorldPoint(v), transform.rotation * Vector3.forward);
		}

		public Ray ScreenPointToRay(Vector3 s) { return ViewportPointToRay(ScreenToViewportPoint(s)); }
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>Meets the ray with the box in the object's local space; the distance is along the world ray.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit();
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformVector(ray.direction);
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			for(int i = 0; i < 3; i++) {
				float min = center[i] - Math.Abs(size[i]) / 2;
				float max = center[i] + Math.Abs(size[i]) / 2;
				if(Math.Abs(d[i]) < 1e-9f) {
					if(o[i] < min || o[i] > max) {
						return false;
					}
					continue;
				}
				float t1 = (min - o[i]) / d[i];
				float t2 = (max - o[i]) / d[i];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			if(enter > exit || exit < 0 || enter > maxDistance) {
				return false;
			}
			hit.distance = Math.Max(enter, 0);
			hit.point = ray.GetPoint(hit.distance);
			hit.collider = this;
			return true;
		}
	}
}
