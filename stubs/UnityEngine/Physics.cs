// Stand-in for the Unity engine: colliders, rigidbodies, raycasts and trigger detection (no collision response).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal float m_Distance;

		public Collider collider { get { return m_Collider; } }
		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }
		// As in Unity: the transform of the rigidbody the collider is attached to, else the collider's.
		public Transform transform { get { return m_Collider == null ? null : m_Collider.attachedRigidbody != null ? m_Collider.attachedRigidbody.transform : m_Collider.transform; } }
		public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
	}

	// World-space shape of a collider: an oriented box, or a sphere swept along the segment a..b.
	internal struct Shape
	{
		public bool isBox;
		public Vector3 center;
		public Vector3 ax, ay, az;
		public Vector3 half;
		public Vector3 a, b;
		public float radius;
	}

	public class Collider : Component
	{
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
				{
					Rigidbody rb = t.m_GameObject.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		public Bounds bounds { get { return Physics.ShapeBounds(WorldShape()); } }

		internal virtual Shape WorldShape() { return new Shape { a = transform.position, b = transform.position }; }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Collider s = (Collider)source;
			m_Enabled = s.m_Enabled;
			isTrigger = s.isTrigger;
		}

		internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override Shape WorldShape()
		{
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 s = Vector3.Scale(size, t.lossyScale) * 0.5f;
			return new Shape
			{
				isBox = true,
				center = t.TransformPoint(center),
				ax = r * Vector3.right,
				ay = r * Vector3.up,
				az = r * Vector3.forward,
				half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))
			};
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			BoxCollider s = (BoxCollider)source;
			center = s.center;
			size = s.size;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		internal override Shape WorldShape()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			Vector3 c = t.TransformPoint(center);
			return new Shape { a = c, b = c, radius = radius * MaxAbs(s.x, MaxAbs(s.y, s.z)) };
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			SphereCollider s = (SphereCollider)source;
			center = s.center;
			radius = s.radius;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override Shape WorldShape()
		{
			Transform t = transform;
			Vector3 s = t.lossyScale;
			int d = direction < 0 || direction > 2 ? 1 : direction;
			Vector3 axis = d == 0 ? Vector3.right : d == 1 ? Vector3.up : Vector3.forward;
			float r = radius * (d == 0 ? MaxAbs(s.y, s.z) : d == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y));
			float h = Math.Max(height * Math.Abs(s[d]) * 0.5f, r);
			Vector3 c = t.TransformPoint(center);
			Vector3 w = t.rotation * axis * (h - r);
			return new Shape { a = c - w, b = c + w, radius = r };
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			CapsuleCollider s = (CapsuleCollider)source;
			center = s.center;
			radius = s.radius;
			height = s.height;
			direction = s.direction;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force)
		{
			if (isKinematic)
				return;
			// The velocity changes at once here, by force divided by mass times Time.deltaTime. In
			// Unity, AddForce defaults to ForceMode.Force, which accumulates the force and applies
			// it at the next physics step using the fixed timestep.
			velocity += VelocityChange(force);
		}

		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }

		public void AddRelativeTorque(Vector3 torque)
		{
			if (!isKinematic)
				angularVelocity += VelocityChange(transform.TransformDirection(torque));
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 d = position - explosionPosition;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius)
				return;
			float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = dist > 1e-6f ? d / dist : Vector3.up;
			AddForce(dir * explosionForce * k);
		}

		Vector3 VelocityChange(Vector3 f)
		{
			float m = mass > 0f ? mass : 1f;
			return f / m * Time.deltaTime;
		}

		internal void Integrate(float dt)
		{
			if (isKinematic)
				return;
			Vector3 v = velocity;
			if (useGravity)
				v += Physics.gravity * dt;
			if (drag > 0f)
				v *= Mathf.Clamp01(1f - drag * dt);
			RigidbodyConstraints c = constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			velocity = v;
			Vector3 w = angularVelocity;
			if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			angularVelocity = w;
			Transform t = transform;
			if (v.sqrMagnitude > 0f)
				t.position += v * dt;
			float wm = w.magnitude;
			if (wm > 0f)
				t.rotation = Quaternion.AngleAxis(wm * dt * Mathf.Rad2Deg, w / wm) * t.rotation;
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Rigidbody s = (Rigidbody)source;
			velocity = s.velocity;
			angularVelocity = s.angularVelocity;
			useGravity = s.useGravity;
			isKinematic = s.isKinematic;
			mass = s.mass;
			drag = s.drag;
			constraints = s.constraints;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		static HashSet<long> s_Pairs = new HashSet<long>();

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, 0f, out RaycastHit hit, distance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, 0f, out hitInfo, distance, layerMask);
		}

		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, 0f, out RaycastHit hit, distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, 0f, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, radius, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, radius, out hitInfo, distance, layerMask);
		}

		static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f)
				return false;
			bool found = false;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.m_GameObject.layer)) == 0)
					continue;
				Shape s = c.WorldShape();
				float t;
				Vector3 n;
				// A sphere cast against a box is tested as a ray against the box grown by the
				// radius on every axis. This counts hits near edges and corners that Unity's exact
				// sweep, which rounds those corners, would miss.
				bool hit = s.isBox ? RayBox(origin, dir, s, radius, out t, out n) : RayCapsule(origin, dir, s.a, s.b, s.radius + radius, out t, out n);
				if (hit && t <= distance && (!found || t < hitInfo.m_Distance))
				{
					found = true;
					hitInfo.m_Collider = c;
					hitInfo.m_Distance = t;
					hitInfo.m_Normal = n;
					hitInfo.m_Point = origin + dir * t - n * radius;
				}
			}
			return found;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Component c in Engine.s_Components)
				if (c is Collider col && col.enabled && !col.m_Destroyed && col.m_GameObject.activeInHierarchy)
					list.Add(col);
			return list;
		}

		static bool RayBox(Vector3 o, Vector3 d, Shape s, float inflate, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			Vector3 rel = o - s.center;
			Vector3[] axes = { s.ax, s.ay, s.az };
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float e = s.half[i] + inflate;
				float p = Vector3.Dot(axes[i], rel), q = Vector3.Dot(axes[i], d);
				if (Math.Abs(q) < 1e-9f)
				{
					if (p < -e || p > e)
						return false;
					continue;
				}
				float t1 = (-e - p) / q, t2 = (e - p) / q;
				Vector3 n = axes[i] * (q > 0 ? -1f : 1f);
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					normal = n;
				}
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax)
					return false;
			}
			if (tMin < 0f)
				return false;
			t = tMin;
			return true;
		}

		static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
		{
			t = 0f;
			Vector3 oc = o - c;
			float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
			float h = b * b - cc;
			if (h < 0f)
				return false;
			t = -b - (float)Math.Sqrt(h);
			return t >= 0f;
		}

		static bool RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 normal)
		{
			t = float.PositiveInfinity;
			normal = Vector3.zero;
			if ((o - ClosestOnSegment(a, b, o)).sqrMagnitude <= r * r)
				return false;
			if (RaySphere(o, d, a, r, out float ta))
				t = ta;
			if (RaySphere(o, d, b, r, out float tb) && tb < t)
				t = tb;
			Vector3 ba = b - a;
			float baba = ba.sqrMagnitude;
			if (baba > 1e-12f)
			{
				Vector3 oa = o - a;
				float bard = Vector3.Dot(ba, d), baoa = Vector3.Dot(ba, oa), rdoa = Vector3.Dot(d, oa), oaoa = oa.sqrMagnitude;
				float qa = baba - bard * bard, qb = baba * rdoa - baoa * bard, qc = baba * oaoa - baoa * baoa - r * r * baba;
				float h = qb * qb - qa * qc;
				if (qa > 1e-9f && h >= 0f)
				{
					float tc = (-qb - (float)Math.Sqrt(h)) / qa;
					float y = baoa + tc * bard;
					if (tc >= 0f && y > 0f && y < baba && tc < t)
						t = tc;
				}
			}
			if (float.IsPositiveInfinity(t))
				return false;
			Vector3 p = o + d * t;
			normal = (p - ClosestOnSegment(a, b, p)).normalized;
			return true;
		}

		internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			if (l < 1e-12f)
				return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}

		static Vector3 ClosestOnBox(Shape s, Vector3 p)
		{
			Vector3 rel = p - s.center;
			float x = Mathf.Clamp(Vector3.Dot(rel, s.ax), -s.half.x, s.half.x);
			float y = Mathf.Clamp(Vector3.Dot(rel, s.ay), -s.half.y, s.half.y);
			float z = Mathf.Clamp(Vector3.Dot(rel, s.az), -s.half.z, s.half.z);
			return s.center + s.ax * x + s.ay * y + s.az * z;
		}

		internal static Bounds ShapeBounds(Shape s)
		{
			if (s.isBox)
			{
				Vector3 e = Abs(s.ax) * s.half.x + Abs(s.ay) * s.half.y + Abs(s.az) * s.half.z;
				return new Bounds(s.center, e * 2f);
			}
			Bounds b = new Bounds(s.a, Vector3.zero);
			b.Encapsulate(s.b);
			b.extents += Vector3.one * s.radius;
			return b;
		}

		static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

		// ---- overlap tests ----

		static bool Overlap(Shape p, Shape q)
		{
			if (p.isBox && q.isBox)
				return BoxBox(p, q);
			if (p.isBox)
				return SegmentBoxDistance(q, p) <= q.radius;
			if (q.isBox)
				return SegmentBoxDistance(p, q) <= p.radius;
			return SegmentSegmentDistance(p.a, p.b, q.a, q.b) <= p.radius + q.radius;
		}

		static float SegmentBoxDistance(Shape seg, Shape box)
		{
			Vector3 p = (seg.a + seg.b) * 0.5f;
			Vector3 q = ClosestOnBox(box, p);
			for (int i = 0; i < 24; i++)
			{
				p = ClosestOnSegment(seg.a, seg.b, q);
				q = ClosestOnBox(box, p);
			}
			return (p - q).magnitude;
		}

		static float SegmentSegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r);
			float s, t;
			if (a <= 1e-12f && e <= 1e-12f)
				return r.magnitude;
			if (a <= 1e-12f)
			{
				s = 0f;
				t = Mathf.Clamp01(f / e);
			}
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e <= 1e-12f)
				{
					t = 0f;
					s = Mathf.Clamp01(-c / a);
				}
				else
				{
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1e-12f ? Mathf.Clamp01((b * f - c * e) / den) : 0f;
					t = (b * s + f) / e;
					if (t < 0f)
					{
						t = 0f;
						s = Mathf.Clamp01(-c / a);
					}
					else if (t > 1f)
					{
						t = 1f;
						s = Mathf.Clamp01((b - c) / a);
					}
				}
			}
			return ((p1 + d1 * s) - (p2 + d2 * t)).magnitude;
		}

		static bool BoxBox(Shape p, Shape q)
		{
			Vector3[] pa = { p.ax, p.ay, p.az }, qa = { q.ax, q.ay, q.az };
			List<Vector3> axes = new List<Vector3>(pa);
			axes.AddRange(qa);
			foreach (Vector3 u in pa)
				foreach (Vector3 v in qa)
				{
					Vector3 c = Vector3.Cross(u, v);
					if (c.sqrMagnitude > 1e-8f)
						axes.Add(c.normalized);
				}
			Vector3 d = q.center - p.center;
			foreach (Vector3 axis in axes)
			{
				float rp = p.half.x * Math.Abs(Vector3.Dot(pa[0], axis)) + p.half.y * Math.Abs(Vector3.Dot(pa[1], axis)) + p.half.z * Math.Abs(Vector3.Dot(pa[2], axis));
				float rq = q.half.x * Math.Abs(Vector3.Dot(qa[0], axis)) + q.half.y * Math.Abs(Vector3.Dot(qa[1], axis)) + q.half.z * Math.Abs(Vector3.Dot(qa[2], axis));
				if (Math.Abs(Vector3.Dot(d, axis)) > rp + rq)
					return false;
			}
			return true;
		}

		// ---- per frame: rigidbodies, then triggers ----

		internal static void Simulate()
		{
			// Bodies advance once per rendered frame by Time.deltaTime here, unlike Unity, which
			// steps physics on a fixed timestep (Time.fixedDeltaTime), possibly several times per
			// frame or none.
			float dt = Time.deltaTime;
			foreach (Component c in Engine.s_Components.ToArray())
				if (c is Rigidbody rb && !rb.m_Destroyed && rb.m_GameObject.activeInHierarchy)
					rb.Integrate(dt);
			DetectTriggers();
		}

		struct Entry
		{
			public Collider collider;
			public Shape shape;
			public Bounds bounds;
			public Rigidbody body;
		}

		static void DetectTriggers()
		{
			List<Collider> colliders = LiveColliders();
			Entry[] e = new Entry[colliders.Count];
			for (int i = 0; i < e.Length; i++)
			{
				e[i].collider = colliders[i];
				e[i].shape = colliders[i].WorldShape();
				e[i].bounds = ShapeBounds(e[i].shape);
				e[i].body = colliders[i].attachedRigidbody;
			}
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			// Pairs are not filtered by the layer collision matrix here, unlike Unity, where
			// layers set not to collide never report triggers.
			for (int i = 0; i < e.Length; i++)
				for (int j = i + 1; j < e.Length; j++)
				{
					// Pairs where neither collider is a trigger are skipped, so no
					// OnCollisionEnter, OnCollisionStay or OnCollisionExit is ever sent, unlike
					// Unity, which sends these for touching solid colliders with a rigidbody.
					if (!e[i].collider.isTrigger && !e[j].collider.isTrigger)
						continue;
					if (ReferenceEquals(e[i].body, null) && ReferenceEquals(e[j].body, null))
						continue;
					if (ReferenceEquals(e[i].body, e[j].body))
						continue;
					if (!e[i].bounds.Intersects(e[j].bounds) || !Overlap(e[i].shape, e[j].shape))
						continue;
					int a = e[i].collider.m_InstanceID, b = e[j].collider.m_InstanceID;
					long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
					now.Add(key);
					if (!s_Pairs.Contains(key))
						entered.Add(new KeyValuePair<Collider, Collider>(e[i].collider, e[j].collider));
				}
			s_Pairs = now;
			// Only OnTriggerEnter is sent, on the first frame a pair overlaps. Unity also sends
			// OnTriggerStay while the pair keeps overlapping and OnTriggerExit when it separates;
			// a pair that leaves simply drops out of s_Pairs here with no message.
			foreach (KeyValuePair<Collider, Collider> p in entered)
			{
				SendTrigger(p.Key, p.Value);
				SendTrigger(p.Value, p.Key);
			}
		}

		static void SendTrigger(Collider self, Collider other)
		{
			if (self.m_Destroyed || other.m_Destroyed)
				return;
			GameObject go = self.m_GameObject;
			SendTrigger(go, other);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.m_GameObject != go)
				SendTrigger(rb.m_GameObject, other);
		}

		static void SendTrigger(GameObject go, Collider other)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed)
					Engine.Send(b, "OnTriggerEnter", other);
		}

		internal static void Reset()
		{
			s_Pairs = new HashSet<long>();
			gravity = new Vector3(0f, -9.81f, 0f);
		}
	}
}
