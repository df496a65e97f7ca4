// Stand-in for the Unity engine (not Unity): colliders, raycasts, layers and rigid bodies. Triggers are in Engine.cs.
// There is no collision solving: a body only moves by its velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds => transform.WorldBounds(localBox);

		internal virtual Bounds localBox => default;

		//signed distance from a point in this transform's space to the collider's surface
		internal virtual float Distance(Vector3 p) => 0;

		//marches the ray along the signed distance; a ray that starts inside does not hit
		public virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = default;
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformVector(ray.direction);
			if (Distance(o) <= 0) return false;
			float t = 0;
			for (int i = 0; i < 200 && t <= maxDistance; i++) {
				float s = Distance(o + d * t);
				if (s < 1e-3f) {
					hit = new RaycastHit { point = ray.origin + ray.direction * t, distance = t, collider = this };
					return true;
				}
				t += s / d.magnitude;
			}
			return false;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds localBox => new Bounds(center, size);

		internal override float Distance(Vector3 p) {
			Vector3 q = p - center;
			q = new Vector3(MathF.Abs(q.x), MathF.Abs(q.y), MathF.Abs(q.z)) - size / 2;
			return Vector3.Max(q, Vector3.zero).magnitude + MathF.Min(MathF.Max(q.x, MathF.Max(q.y, q.z)), 0);
		}
	}

	//a capsule along the local y axis
	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2;

		internal override Bounds localBox => new Bounds(center, new Vector3(radius * 2, MathF.Max(height, radius * 2), radius * 2));

		internal override float Distance(Vector3 p) {
			Vector3 q = p - center;
			float half = MathF.Max(height / 2 - radius, 0);
			return (q - new Vector3(0, Math.Clamp(q.y, -half, half), 0)).magnitude - radius;
		}
	}

	public class MeshCollider : Collider {
		public Mesh sharedMesh;

		internal override Bounds localBox {
			get {
				Vector3 min = sharedMesh.vertices.Aggregate(Vector3.Min), max = sharedMesh.vertices.Aggregate(Vector3.Max);
				return new Bounds((min + max) / 2, max - min);
			}
		}

		//hits the front (clockwise) side of the mesh's triangles only, as Unity does
		public override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
			hit = default;
			Vector3[] w = Array.ConvertAll(sharedMesh.vertices, transform.TransformPoint);
			int[] tris = sharedMesh.triangles;
			//start the ray near the mesh, so that a far origin costs no precision
			Bounds box = bounds;
			float skip = MathF.Max(0, Vector3.Distance(ray.origin, box.center) - box.size.magnitude);
			Vector3 origin = ray.origin + ray.direction * skip;
			float best = maxDistance - skip;
			bool found = false;
			for (int i = 0; i < tris.Length; i += 3) {
				Vector3 a = w[tris[i]], e1 = w[tris[i + 1]] - a, e2 = w[tris[i + 2]] - a;
				Vector3 p = Vector3.Cross(ray.direction, e2);
				float det = Vector3.Dot(e1, p);
				if (det <= 0) continue;
				Vector3 s = origin - a, q = Vector3.Cross(s, e1);
				float u = Vector3.Dot(s, p) / det, v = Vector3.Dot(ray.direction, q) / det, t = Vector3.Dot(e2, q) / det;
				if (u >= 0 && v >= 0 && u + v <= 1 && t >= 0 && t <= best) {
					best = t;
					found = true;
				}
			}
			if (found) hit = new RaycastHit { point = origin + ray.direction * best, distance = skip + best, collider = this };
			return found;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform => collider.transform;
	}

	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = -1) {
			RaycastHit[] hits = Cast(origin, direction, maxDistance, layerMask);
			hit = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => Cast(origin, direction, maxDistance, -1);

		//every enabled collider of a live object in the layers of the mask, trigger or not, nearest first
		static RaycastHit[] Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (Collider c in Engine.Live<Collider>())
				if (c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	public static class LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

		//a named layer gets its own number, after Unity's built-in ones
		public static int NameToLayer(string name) {
			if (!layers.TryGetValue(name, out int layer)) layers[name] = layer = 8 + layers.Count;
			return layer;
		}

		public static int GetMask(params string[] names) => names.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
	}

	public enum ForceMode { Impulse, VelocityChange }

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;

		//with a mass of 1 an impulse and a velocity change are the same
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
	}

	public class Collision { }
}
