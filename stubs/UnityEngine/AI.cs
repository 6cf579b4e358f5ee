// Stand-in for the Unity engine: navigation (UnityEngine.AI). There is no baked NavMesh: every place is on it and the way
// to a destination is straight; each frame an agent that is not stopped moves toward its destination at its speed and stops there.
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
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = sourcePosition }; return false; }
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = targetPosition }; return false; }
	}

	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 dest;
		bool hasDest;
		public Vector3 destination { get { return hasDest ? dest : transform.position; } set { SetDestination(value); } }
		public bool SetDestination(Vector3 target) { if (!isOnNavMesh) return false; dest = target; hasDest = true; return true; }
		public float speed { get; set; } = 3.5f;
		public float acceleration { get; set; } = 8f;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int areaMask { get; set; } = -1;
		public bool isStopped { get; set; }
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		public Vector3 velocity { get; set; }
		public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
		public bool isOnNavMesh => isActiveAndEnabled;
		public NavMeshPath path { get; set; } = new NavMeshPath();
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		public void Move(Vector3 offset) { transform.position += offset; }

		/// <summary>One frame of the walk (EngineHost's loop): toward the destination at speed, stopping on it.</summary>
		internal void Tick()
		{
			if (!hasDest || isStopped || !isActiveAndEnabled) { velocity = Vector3.zero; return; }
			Vector3 way = dest - transform.position;
			float step = speed * Time.deltaTime;
			if (way.magnitude <= step) { transform.position = dest; velocity = Vector3.zero; hasDest = false; return; }
			velocity = way.normalized * speed;
			transform.position += way.normalized * step;
		}
	}
}
