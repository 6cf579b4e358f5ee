// Stand-in for the Unity engine: colliders, rigidbodies and the Physics/Physics2D queries. Values are kept; nothing is simulated, so queries hit nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
	public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
	public enum CollisionDetectionMode2D { None = 0, Discrete = 0, Continuous = 1 }
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public PhysicMaterial material { get; set; }
		public PhysicMaterial sharedMaterial { get; set; }
		public float contactOffset { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
		public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
	}
	public class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
	public class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; public int direction { get; set; } = 1; }
	public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } public bool convex { get; set; } }
	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; public Vector3 center { get; set; }
		public float slopeLimit { get; set; } = 45f; public float stepOffset { get; set; } = 0.3f; public float skinWidth { get; set; } = 0.08f;
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero; return CollisionFlags.None; }
		public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return false; }
	}
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public bool freezeRotation { get; set; }
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 centerOfMass { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { if (mode == ForceMode.Impulse) velocity += force / mass; else if (mode == ForceMode.VelocityChange) velocity += force; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(Vector3 torque) { }
		public void AddTorque(Vector3 torque, ForceMode mode) { }
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
		public void AddRelativeForce(Vector3 force) { }
		public void Sleep() { }
		public void WakeUp() { }
		public bool IsSleeping() => false;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public bool usedByEffector { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		public PhysicsMaterial2D sharedMaterial { get; set; }
		public virtual Bounds bounds => new Bounds(transform.TransformPoint(offset), Vector3.zero);
		public bool OverlapPoint(Vector2 point) { var b = bounds; return b.Contains(new Vector3(point.x, point.y, b.center.z)); }
		public bool IsTouching(Collider2D collider) => false;
		public bool IsTouchingLayers() => false;
		public bool IsTouchingLayers(int layerMask) => false;
		public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results) => 0;
		public Vector2 ClosestPoint(Vector2 position) { var b = bounds; var p = b.ClosestPoint(new Vector3(position.x, position.y, b.center.z)); return new Vector2(p.x, p.y); }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		public float edgeRadius { get; set; }
		public bool autoTiling { get; set; }
		public override Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(offset), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0f)); } }
	}
	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { var s = transform.lossyScale; float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); return new Bounds(transform.TransformPoint(offset), new Vector3(r * 2f, r * 2f, 0f)); } }
	}
	public class CapsuleCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; }
	public class EdgeCollider2D : Collider2D { public Vector2[] points { get; set; } = new Vector2[0]; public float edgeRadius { get; set; } }
	public class PolygonCollider2D : Collider2D
	{
		[NonSerialized] List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
		public Vector2[] points { get { return paths[0]; } set { paths[0] = value; } }
		public int pathCount { get { return paths.Count; } set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); } }
		public Vector2[] GetPath(int index) => paths[index];
		public void SetPath(int index, Vector2[] points) { paths[index] = points; }
		public int GetTotalPointCount() { int n = 0; foreach (var p in paths) n += p.Length; return n; }
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public RigidbodyType2D bodyType { get; set; }
		public bool simulated { get; set; } = true;
		public bool freezeRotation { get; set; }
		public bool useFullKinematicContacts { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public RigidbodyInterpolation2D interpolation { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }
		public RigidbodySleepMode2D sleepMode { get; set; }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0f, 0f, value); } }
		public void MovePosition(Vector2 p) { position = p; }
		public void MoveRotation(float angle) { rotation = angle; }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += force / mass; }
		public void AddTorque(float torque) { }
		public void AddTorque(float torque, ForceMode2D mode) { }
		public void Sleep() { }
		public void WakeUp() { }
		public bool IsSleeping() => false;
		public bool IsAwake() => true;
		public bool IsTouching(Collider2D collider) => false;
		public bool IsTouchingLayers(int layerMask = -1) => false;
	}
	public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }

	public struct ContactPoint { public Vector3 point { get; set; } public Vector3 normal { get; set; } public Collider thisCollider { get; set; } public Collider otherCollider { get; set; } public float separation { get; set; } }
	public struct ContactPoint2D { public Vector2 point { get; set; } public Vector2 normal { get; set; } public Collider2D collider { get; set; } public Collider2D otherCollider { get; set; } public Rigidbody2D rigidbody { get; set; } public float separation { get; set; } }
	public struct ContactFilter2D { public bool useTriggers; public bool useLayerMask; public LayerMask layerMask; public ContactFilter2D NoFilter() => new ContactFilter2D(); public void SetLayerMask(LayerMask mask) { layerMask = mask; useLayerMask = true; } }

	public class Collision
	{
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get; set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Vector3 relativeVelocity { get; set; }
		public Vector3 impulse { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		public int contactCount => contacts.Length;
		public ContactPoint GetContact(int index) => contacts[index];
	}
	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public Collider2D otherCollider { get; set; }
		public Rigidbody2D rigidbody { get; set; }
		public Rigidbody2D otherRigidbody { get; set; }
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Vector2 relativeVelocity { get; set; }
		public bool enabled { get; set; } = true;
		public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
		public int contactCount => contacts.Length;
		public ContactPoint2D GetContact(int index) => contacts[index];
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.attachedRigidbody;
		public Vector2 textureCoord => Vector2.zero;
		public int triangleIndex => -1;
		public Vector3 barycentricCoordinate { get; set; }
	}
	public struct RaycastHit2D
	{
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public Vector2 centroid { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Collider2D collider { get; set; }
		public Transform transform => collider?.transform;
		public Rigidbody2D rigidbody => collider?.attachedRigidbody;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool autoSimulation { get; set; } = true;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
		public static bool Linecast(Vector3 start, Vector3 end) => false;
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => false;
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
		public static Collider[] OverlapSphere(Vector3 position, float radius) => new Collider[0];
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => new Collider[0];
		public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask) => 0;
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => new Collider[0];
		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) => new Collider[0];
		public static bool CheckSphere(Vector3 position, float radius) => false;
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => false;
		public static void Simulate(float step) { }
		public static void SyncTransforms() { }
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool queriesStartInColliders { get; set; } = true;
		public static bool autoSimulation { get; set; } = true;
		static IEnumerable<Collider2D> All(int mask)
		{
			foreach (Collider2D c in Object.AllLive(typeof(Collider2D), false))
				if (c.enabled && ((1 << c.gameObject.layer) & mask) != 0) yield return c;
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default(RaycastHit2D);
		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) => 0;
		public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask) => 0;
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => default(RaycastHit2D);
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => default(RaycastHit2D);
		public static RaycastHit2D GetRayIntersection(Ray ray) => default(RaycastHit2D);
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance) => default(RaycastHit2D);
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) => default(RaycastHit2D);
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray) => new RaycastHit2D[0];
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance) => new RaycastHit2D[0];
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance, int layerMask) => new RaycastHit2D[0];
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
		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = AllLayers)
		{
			var a = OverlapCircleAll(point, radius, layerMask); int n = Math.Min(a.Length, results.Length); Array.Copy(a, results, n); return n;
		}
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) => OverlapBox(point, size, angle, AllLayers);
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) { var a = OverlapBoxAll(point, size, angle, layerMask); return a.Length > 0 ? a[0] : null; }
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) => OverlapBoxAll(point, size, angle, AllLayers);
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask)
		{
			var l = new List<Collider2D>(); var box = new Bounds(point, size);
			foreach (var c in All(layerMask)) { var b = c.bounds; b.center = new Vector3(b.center.x, b.center.y, 0f); b.extents = new Vector3(b.extents.x, b.extents.y, 1f); if (b.Intersects(box)) l.Add(c); }
			return l.ToArray();
		}
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB) => OverlapBox((pointA + pointB) / 2f, Vector2.Max(pointA, pointB) - Vector2.Min(pointA, pointB), 0f);
		public static void IgnoreCollision(Collider2D a, Collider2D b) { }
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore) { }
		public static void IgnoreLayerCollision(int layer1, int layer2) { }
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => false;
		public static bool Simulate(float step) => false;
		public static void SyncTransforms() { }
	}
}
