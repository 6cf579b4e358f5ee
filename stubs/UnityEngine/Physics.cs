// Stand-in for the Unity engine: colliders, rigidbodies and the Physics/Physics2D queries. Values are kept; 3D bodies are not
// simulated; a 3D raycast hits the enabled colliders of active objects by their bounds (a BoxCollider's box, unrotated), nearest
// first, never one the ray starts in; 2D raycasts hit nothing. 2D: after each fixed step's FixedUpdate, dynamic Rigidbody2Ds take gravity (times their
// gravityScale) and their forces into their velocity and move by it; their solid box colliders are pushed out of the solid
// colliders that have no body (the ground), with OnCollisionEnter2D/Stay2D/Exit2D sent to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public PhysicMaterial material { get; set; }
		/// <summary>
		/// Any collider other than BoxCollider gets a zero-size box at its transform position, so a
		/// ray hits it only by passing exactly through that point; Unity uses the world box around
		/// the real shape.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			float d;
			hitInfo = default(RaycastHit);
			if (!enabled || !gameObject.activeInHierarchy || !bounds.IntersectRay(ray, out d) || d < 0f || d > maxDistance) return false;
			// normal is left at zero; Unity reports the surface normal at the hit point.
			hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, distance = d, collider = this };
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)))); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		/// <summary>
		/// Only Impulse (force divided by mass) and VelocityChange alter velocity. Force and
		/// Acceleration, which Unity applies over the next physics step, are dropped.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode) { if (mode == ForceMode.Impulse) velocity += force / mass; else if (mode == ForceMode.VelocityChange) velocity += force; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(rotation * force, mode); }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);
		public bool OverlapPoint(Vector2 point) { var b = bounds; return b.Contains(new Vector3(point.x, point.y, b.center.z)); }
		public Vector2 ClosestPoint(Vector2 position) { var b = bounds; var p = b.ClosestPoint(new Vector3(position.x, position.y, b.center.z)); return new Vector2(p.x, p.y); }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public override Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(offset), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0f)); } }
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public RigidbodyType2D bodyType { get; set; }
		public RigidbodySleepMode2D sleepMode { get; set; }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0f, 0f, value); } }
		public void MovePosition(Vector2 p) { position = p; }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += force / mass; else pending += force; }
		[NonSerialized] internal Vector2 pending;
		[NonSerialized] internal HashSet<Collider2D> contacts = new HashSet<Collider2D>();
		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode) { AddForce((Vector2)(transform.rotation * relativeForce), mode); }
		public void Sleep() { }
		public void WakeUp() { }
	}
	public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }
	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public bool enabled { get; set; } = true;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
	}
	public struct RaycastHit2D
	{
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public Collider2D collider { get; set; }
		public Transform transform => collider?.transform;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { var all = RaycastAll(ray); hitInfo = all.Length > 0 ? all[0] : default(RaycastHit); return all.Length > 0; }
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			var hits = new List<RaycastHit>();
			// Every live enabled collider is tested, including those on the Ignore Raycast layer,
			// which Unity's default layer mask leaves out.
			foreach (Collider c in Object.AllLive(typeof(Collider), false)) { RaycastHit hit; if (c.Raycast(ray, out hit, float.PositiveInfinity)) hits.Add(hit); }
			return hits.OrderBy(h => h.distance).ToArray();
		}
		/// <summary>
		/// Both overloads always return an empty array, while Unity returns the colliders touching
		/// the box.
		/// </summary>
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => new Collider[0];
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) => new Collider[0];
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
		public static void Simulate(float step) { }
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		static IEnumerable<Collider2D> All(int mask)
		{
			foreach (Collider2D c in Object.AllLive(typeof(Collider2D), false))
				if (c.enabled && ((1 << c.gameObject.layer) & mask) != 0) yield return c;
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default(RaycastHit2D);
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) => 0;
		public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) => 0;
		public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, AllLayers);
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { foreach (var c in All(layerMask)) if (c.OverlapPoint(point)) return c; return null; }
		public static Collider2D[] OverlapPointAll(Vector2 point) => OverlapPointAll(point, AllLayers);
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) { var l = new List<Collider2D>(); foreach (var c in All(layerMask)) if (c.OverlapPoint(point)) l.Add(c); return l.ToArray(); }
		public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, AllLayers);
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { var a = OverlapCircleAll(point, radius, layerMask); return a.Length > 0 ? a[0] : null; }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, AllLayers);
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			var l = new List<Collider2D>();
			foreach (var c in All(layerMask)) if ((c.ClosestPoint(point) - point).sqrMagnitude <= radius * radius) l.Add(c);
			return l.ToArray();
		}
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) => OverlapBox(point, size, angle, AllLayers);
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) { var a = OverlapBoxAll(point, size, angle, layerMask); return a.Length > 0 ? a[0] : null; }
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) => OverlapBoxAll(point, size, angle, AllLayers);
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			// angle is ignored, so the box is always axis-aligned; Unity rotates it by angle
			// degrees.
			var l = new List<Collider2D>(); var box = new Bounds(point, size);
			foreach (var c in All(layerMask)) { var b = c.bounds; b.center = new Vector3(b.center.x, b.center.y, 0f); b.extents = new Vector3(b.extents.x, b.extents.y, 1f); if (b.Intersects(box)) l.Add(c); }
			return l.ToArray();
		}
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
		public static bool Simulate(float step) => false;

		static bool Solid(Collider2D c) => c.enabled && !c.isTrigger && c.gameObject.activeInHierarchy;
		/// <summary>One physics step of dt seconds (the engine loop runs it after each fixed step's FixedUpdate).</summary>
		internal static void Step(float dt)
		{
			// Two bodies never collide with each other here, though Unity resolves those contacts.
			// Triggers are neither ground nor pushed, and no OnTriggerEnter2D, OnTriggerStay2D or
			// OnTriggerExit2D is ever sent.
			var ground = All(AllLayers).Where(c => Solid(c) && c.attachedRigidbody == null).ToList();
			foreach (Rigidbody2D rb in Object.AllLive(typeof(Rigidbody2D), false).ToArray())
			{
				// Only Dynamic bodies move, and drag is ignored. Unity also moves Kinematic bodies
				// by their velocity and slows bodies by their linear drag.
				if (rb.bodyType != RigidbodyType2D.Dynamic) continue;
				rb.velocity += (gravity * rb.gravityScale + rb.pending / rb.mass) * dt;
				rb.pending = Vector2.zero;
				rb.position += rb.velocity * dt;
				var touching = new HashSet<Collider2D>();
				foreach (var mine in rb.GetComponentsInChildren<Collider2D>().Where(c => Solid(c) && c.attachedRigidbody == rb))
					foreach (var other in ground)
					{
						Bounds a = mine.bounds, b = other.bounds;
						float dx = Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x), dy = Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
						if (dx <= 0f || dy <= 0f) continue;
						touching.Add(other);
						Vector2 v = rb.velocity;
						if (dy <= dx)
						{
							float up = a.center.y >= b.center.y ? 1f : -1f;
							rb.position += new Vector2(0f, dy * up);
							if (v.y * up < 0f) v.y = 0f;
						}
						else
						{
							float right = a.center.x >= b.center.x ? 1f : -1f;
							rb.position += new Vector2(dx * right, 0f);
							if (v.x * right < 0f) v.x = 0f;
						}
						rb.velocity = v;
					}
				foreach (var other in touching) Contact(rb, other, rb.contacts.Contains(other) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
				foreach (var other in rb.contacts.Where(c => !touching.Contains(c)).ToArray()) Contact(rb, other, "OnCollisionExit2D");
				rb.contacts = touching;
			}
		}
		static void Contact(Rigidbody2D rb, Collider2D other, string message)
		{
			if (Object.IsAlive(other)) rb.gameObject.SendMessage(message, new Collision2D { collider = other }, SendMessageOptions.DontRequireReceiver);
			if (Object.IsAlive(other) && Object.IsAlive(rb)) other.gameObject.SendMessage(message, new Collision2D { collider = rb.GetComponent<Collider2D>() }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
