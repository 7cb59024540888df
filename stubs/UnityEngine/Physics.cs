// Stand-in for the Unity engine's colliders: Collider.Raycast tests a ray against that one
// collider in world space, through its transform. No physics simulation and no trigger messages.
using System;

namespace UnityEngine {

	/// <summary>
	/// A Collider subclass that does not override Enter is never hit in this stub. In Unity, a ray
	/// test works on every collider shape.
	/// </summary>
	public class Collider : Component {
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			float t = Enter(ray);
			// This stub fills only point. Unity also fills distance, normal and collider for a
			// hit.
			hitInfo = new RaycastHit { point = ray.GetPoint(t) };
			return t >= 0 && t <= maxDistance;
		}

		// Distance along the ray to where it enters the collider, or -1.
		internal virtual float Enter(Ray ray) => -1;

		internal static float C(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
	}

	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override float Enter(Ray ray) {
			var s = transform.lossyScale;
			float hs = Math.Abs(C(s, direction));
			float rs = Math.Max(Math.Abs(C(s, (direction + 1) % 3)), Math.Abs(C(s, (direction + 2) % 3)));
			float r = radius * rs, half = Math.Max(height * hs / 2 - r, 0);
			var axis = transform.rotation * new Vector3(direction == 0 ? 1 : 0, direction == 1 ? 1 : 0, direction == 2 ? 1 : 0);
			var mid = transform.TransformPoint(center);
			Vector3 a = mid - axis * half, b = mid + axis * half;
			if (half > 0) {
				Vector3 ba = b - a, oa = ray.origin - a, rd = ray.direction;
				float baba = Vector3.Dot(ba, ba), bard = Vector3.Dot(ba, rd), baoa = Vector3.Dot(ba, oa);
				float qa = baba - bard * bard, qb = baba * Vector3.Dot(rd, oa) - baoa * bard;
				float qc = baba * Vector3.Dot(oa, oa) - baoa * baoa - r * r * baba, h = qb * qb - qa * qc;
				if (h >= 0 && qa > 1e-9f) {
					float t = (-qb - (float)Math.Sqrt(h)) / qa, y = baoa + t * bard;
					if (y > 0 && y < baba) {
						return t;
					}
					return Sphere(ray, y <= 0 ? a : b, r);
				}
			}
			return Sphere(ray, a, r);
		}

		static float Sphere(Ray ray, Vector3 c, float r) {
			var oc = ray.origin - c;
			float b = Vector3.Dot(ray.direction, oc), h = b * b - (Vector3.Dot(oc, oc) - r * r);
			return h < 0 ? -1 : -b - (float)Math.Sqrt(h);
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override float Enter(Ray ray) {
			var o = transform.InverseTransformPoint(ray.origin);
			var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float lo = C(center, i) - C(size, i) / 2, hi = C(center, i) + C(size, i) / 2, oi = C(o, i), di = C(d, i);
				if (Math.Abs(di) < 1e-9f) {
					if (oi < lo || oi > hi) {
						return -1;
					}
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}
}
