/*
 * Hides the object 100 units below its start position until it is first disabled, then puts it
 * back and removes this component.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
	public class InitRabblt : MonoBehaviour
	{
		private Vector3 tempPos;

		private void Start()
		{
			tempPos = base.transform.position;
			base.transform.position = tempPos + Vector3.down * 100f;
		}

		private void OnDisable()
		{
			base.transform.position = tempPos;
			Object.Destroy(this);
		}
	}
}
