/*
 * Collects the direct children of its transform on Awake and hands out one of them at random;
 * children added later are not included.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
	public class ChildrenManager : MonoBehaviour
	{
		private U3DObjectManager<Transform> manager;

		private void Awake()
		{
			manager = new U3DObjectManager<Transform>();
			int childCount = base.transform.childCount;
			for (int i = 0; i < childCount; i++)
			{
				manager.Add(base.transform.GetChild(i));
			}
		}

		public Transform RandChild()
		{
			return manager.RandObject();
		}
	}
}
