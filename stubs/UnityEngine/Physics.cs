// Stand-in for the UnityEngine physics the game uses: Collider (Box, Sphere), Rigidbody and the
// Physics queries. There is no simulation: colliders hold their shape and queries test rays and
// spheres against the world bounds of the enabled colliders of active GameObjects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		// The rigidbody the collider moves with: on its own GameObject or a parent.
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		// World-space box around the collider.
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		// World box of a local box, through the transform.
		internal Bounds WorldBounds(Vector3 localCenter, Vector3 localSize)
		{
			Transform t = transform;
			Vector3 e = localSize * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(localCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
				b.Encapsulate(t.TransformPoint(localCenter + corner));
			}
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return WorldBounds(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds { get { return WorldBounds(center, Vector3.one * (radius * 2f)); } }
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity = Vector3.zero;
		// Degrees per second about each axis.
		public Vector3 angularVelocity = Vector3.zero;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public RigidbodyInterpolation interpolation;

		Vector3 ownCenterOfMass;
		bool centerOfMassSet;

		// Local centre of mass: the middle of the colliders unless set.
		public Vector3 centerOfMass
		{
			get
			{
				if (centerOfMassSet) return ownCenterOfMass;
				Collider[] cols = GetComponentsInChildren<Collider>();
				if (cols.Length == 0) return Vector3.zero;
				Bounds b = cols[0].bounds;
				for (int i = 1; i < cols.Length; i++)
				{
					b.Encapsulate(cols[i].bounds.min);
					b.Encapsulate(cols[i].bounds.max);
				}
				return transform.InverseTransformPoint(b.center);
			}
			set
			{
				ownCenterOfMass = value;
				centerOfMassSet = true;
			}
		}

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		// The point of the attached colliders' bounds nearest to position.
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Collider[] cols = GetComponentsInChildren<Collider>();
			Vector3 best = position;
			float bestDistance = float.PositiveInfinity;
			foreach (Collider c in cols)
			{
				if (!c.enabled || c.attachedRigidbody != this) continue;
				Vector3 p = c.bounds.ClosestPoint(position);
				float d = (p - position).sqrMagnitude;
				if (d < bestDistance)
				{
					bestDistance = d;
					best = p;
				}
			}
			return best;
		}
	}

	public static class Physics
	{
		// Enabled colliders of active GameObjects on the layers of the mask.
		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				list.Add(c);
			}
			return list;
		}

		// The nearest collider the ray meets within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				float distance;
				if (!b.IntersectRay(ray, out distance) || distance > maxDistance) continue;
				if (found && distance >= hitInfo.distance) continue;
				found = true;
				hitInfo.collider = c;
				hitInfo.distance = distance;
				hitInfo.point = ray.GetPoint(distance);
				hitInfo.normal = FaceNormal(b, hitInfo.point);
				hitInfo.textureCoord = Vector2.zero;
			}
			return found;
		}

		// Outward normal of the box face nearest to a point on its surface.
		static Vector3 FaceNormal(Bounds b, Vector3 p)
		{
			Vector3 lo = b.min, hi = b.max;
			Vector3 normal = Vector3.up;
			float best = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float dLo = Math.Abs(p[i] - lo[i]), dHi = Math.Abs(p[i] - hi[i]);
				if (dLo < best) { best = dLo; normal = Vector3.zero; normal[i] = -1f; }
				if (dHi < best) { best = dHi; normal = Vector3.zero; normal[i] = 1f; }
			}
			return normal;
		}

		// Colliders whose bounds come within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
				if ((c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
					hits.Add(c);
			return hits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return OverlapSphere(position, radius, -1);
		}
	}
}
