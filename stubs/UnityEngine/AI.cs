// Stand-in for the Unity engine: navigation (UnityEngine.AI). There is no baked NavMesh; the agent keeps the values set and moves nothing.
using System;

namespace UnityEngine.AI
{
	public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}
	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
		public void ClearCorners() { corners = new Vector3[0]; }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = sourcePosition }; return false; }
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = new NavMeshHit { position = sourcePosition }; return false; }
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = targetPosition }; return false; }
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) { path.ClearCorners(); return false; }
	}

	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 dest;
		bool hasDest;
		public Vector3 destination { get { return hasDest ? dest : transform.position; } set { SetDestination(value); } }
		public bool SetDestination(Vector3 target) { if (!isOnNavMesh) return false; dest = target; hasDest = true; return true; }
		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public int avoidancePriority { get; set; } = 50;
		public int areaMask { get; set; } = -1;
		public bool autoBraking { get; set; } = true;
		public bool autoRepath { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool updateUpAxis { get; set; } = true;
		public bool isStopped { get; set; }
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity => Vector3.zero;
		public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
		public Vector3 steeringTarget => destination;
		public bool isOnNavMesh => isActiveAndEnabled;
		public bool hasPath => hasDest;
		public bool pathPending => false;
		public NavMeshPathStatus pathStatus => hasDest ? NavMeshPathStatus.PathComplete : NavMeshPathStatus.PathInvalid;
		public float remainingDistance => hasDest ? Vector3.Distance(transform.position, dest) : 0f;
		public NavMeshPath path { get; set; } = new NavMeshPath();
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; hasDest = false; return true; }
		public void ResetPath() { hasDest = false; }
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		public void Move(Vector3 offset) { transform.position += offset; }
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) => false;
		public bool SetPath(NavMeshPath p) => false;
	}
}
