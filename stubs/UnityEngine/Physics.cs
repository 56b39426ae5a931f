// Stand-in for UnityEngine.Physics and the colliders (Unity 4): ray, sphere casts and overlaps against the world bounds of active colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_bEnabled = true;

		public bool enabled { get { return m_bEnabled; } set { m_bEnabled = value; } }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform trans = transform; trans != null; trans = trans.parent)
				{
					Rigidbody rigid = trans.GetComponent<Rigidbody>();
					if (rigid != null)
						return rigid;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Every cast and overlap uses this as the box's shape, and the slab test treats it as
		/// axis-aligned, so a rotated box is tested as an axis-aligned box, unlike Unity, which
		/// tests the oriented box itself.
		/// </summary>
		internal Bounds worldBounds()
		{
			return new Bounds(center, size).transformedBy(transform);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;

		public ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}
	}

	// built by the host and sent with OnCollisionEnter / OnCollisionExit
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];

		public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		private static List<Collider> activeColliders(int iLayerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object obj in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider col = (Collider)obj;
				if (col.enabled && col.gameObject.activeInHierarchy && (iLayerMask & (1 << col.gameObject.layer)) != 0)
					list.Add(col);
			}
			return list;
		}

		// slab test of a ray against a box grown by fRadius; a ray starting inside does not hit (as PhysX)
		private static bool castBox(Bounds b, Vector3 v3Origin, Vector3 v3Dir, float fRadius, out float fDist, out Vector3 v3Normal)
		{
			// For a sphere cast the box is widened by fRadius on each axis with square edges, so
			// near edges and corners it reports hits earlier than Unity, or where Unity's sweep of
			// the rounded shape would miss.
			Vector3 v3Min = b.min - Vector3.one * fRadius, v3Max = b.max + Vector3.one * fRadius;
			float fEnter = float.NegativeInfinity, fExit = float.PositiveInfinity;
			v3Normal = Vector3.zero;
			fDist = 0f;
			for (int i = 0; i < 3; i++)
			{
				float fO = i == 0 ? v3Origin.x : i == 1 ? v3Origin.y : v3Origin.z;
				float fD = i == 0 ? v3Dir.x : i == 1 ? v3Dir.y : v3Dir.z;
				float fMin = i == 0 ? v3Min.x : i == 1 ? v3Min.y : v3Min.z;
				float fMax = i == 0 ? v3Max.x : i == 1 ? v3Max.y : v3Max.z;
				if (Mathf.Abs(fD) < 1e-9f)
				{
					if (fO < fMin || fO > fMax)
						return false;
					continue;
				}
				float fT1 = (fMin - fO) / fD, fT2 = (fMax - fO) / fD;
				float fSign = -1f;
				if (fT1 > fT2)
				{
					float fTmp = fT1; fT1 = fT2; fT2 = fTmp;
					fSign = 1f;
				}
				if (fT1 > fEnter)
				{
					fEnter = fT1;
					v3Normal = new Vector3(i == 0 ? fSign : 0f, i == 1 ? fSign : 0f, i == 2 ? fSign : 0f);
				}
				if (fT2 < fExit)
					fExit = fT2;
			}
			if (fEnter > fExit || fEnter < 0f)
				return false;
			fDist = fEnter;
			return true;
		}

		private static bool castSphere(Vector3 v3Center, float fRadius, Vector3 v3Origin, Vector3 v3Dir, out float fDist, out Vector3 v3Normal)
		{
			Vector3 v3Oc = v3Origin - v3Center;
			float fB = Vector3.Dot(v3Oc, v3Dir), fC = v3Oc.sqrMagnitude - fRadius * fRadius;
			float fDisc = fB * fB - fC;
			fDist = -fB - Mathf.Sqrt(Mathf.Max(fDisc, 0f));
			v3Normal = Vector3.zero;
			if (fC <= 0f || fDisc < 0f || fDist < 0f)
				return false;
			v3Normal = (v3Origin + v3Dir * fDist - v3Center).normalized;
			return true;
		}

		private static bool cast(Vector3 v3Origin, Vector3 v3Dir, float fRadius, out RaycastHit hitInfo, float fMaxDistance, int iLayerMask)
		{
			hitInfo = new RaycastHit();
			v3Dir = v3Dir.normalized;
			bool bHit = false;
			foreach (Collider col in activeColliders(iLayerMask))
			{
				float fDist;
				Vector3 v3Normal;
				SphereCollider sphere = col as SphereCollider;
				bool bThis = sphere != null
					? castSphere(col.transform.TransformPoint(sphere.center), sphere.radius * maxAbs(col.transform.lossyScale) + fRadius, v3Origin, v3Dir, out fDist, out v3Normal)
					: castBox(((BoxCollider)col).worldBounds(), v3Origin, v3Dir, fRadius, out fDist, out v3Normal);
				if (bThis && fDist <= fMaxDistance && (!bHit || fDist < hitInfo.distance))
				{
					bHit = true;
					hitInfo.collider = col;
					hitInfo.distance = fDist;
					hitInfo.normal = v3Normal;
					hitInfo.point = v3Origin + v3Dir * fDist - v3Normal * fRadius;
				}
			}
			return bHit;
		}

		private static float maxAbs(Vector3 v)
		{
			return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z)));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return cast(origin, direction, 0f, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return cast(ray.origin, ray.direction, 0f, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, float distance, int layerMask)
		{
			RaycastHit hitInfo;
			return cast(ray.origin, ray.direction, radius, out hitInfo, distance, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> list = new List<Collider>();
			foreach (Collider col in activeColliders(-1))
			{
				SphereCollider sphere = col as SphereCollider;
				if (sphere != null)
				{
					float fR = sphere.radius * maxAbs(col.transform.lossyScale) + radius;
					if ((col.transform.TransformPoint(sphere.center) - position).sqrMagnitude <= fR * fR)
						list.Add(col);
					continue;
				}
				Bounds b = ((BoxCollider)col).worldBounds();
				Vector3 v3Closest = Vector3.Min(Vector3.Max(position, b.min), b.max);
				if ((v3Closest - position).sqrMagnitude <= radius * radius)
					list.Add(col);
			}
			return list.ToArray();
		}
	}
}
