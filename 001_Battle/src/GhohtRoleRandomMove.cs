/*
 * Each frame finds the closest navmesh edge and uses that distance as a radius to pick a random XZ
 * point, measured from the world origin. It then casts a ray straight down from targetPosHigh
 * above the object's height.
 */
using UnityEngine;
using UnityEngine.AI;

public class GhohtRoleRandomMove : MonoBehaviour
{
	private Transform transf;

	private NavMeshHit hit;

	private float targetPosHigh = 10f;

	private void Start()
	{
		transf = base.transform;
	}

	private void Update()
	{
		// An area mask of -1 includes every navmesh area.
		if (NavMesh.FindClosestEdge(transf.position, out hit, -1))
		{
			Vector2 vector = Random.insideUnitCircle;
			vector *= Vector3.Distance(transf.position, hit.position);
			Vector3 origin;
			origin.x = vector.x;
			origin.y = transf.position.y + targetPosHigh;
			origin.z = vector.y;
			Ray ray = new Ray(origin, Vector3.down);
			if (Physics.Raycast(ray, out var _))
			{
			}
		}
	}
}
