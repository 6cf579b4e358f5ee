using UnityEngine;

namespace DORVILIO.Walk.Test
{
	public class RoleAdd : MonoBehaviour
	{
		public GameObject[] roles;
		// Use this for initialization
		void Start()
		{
		}

		GameObject RandomRole()
		{
			// Int Range excludes the length, so any role can be picked; an empty array throws.
			return roles[Random.Range(0, roles.Length)];
		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
