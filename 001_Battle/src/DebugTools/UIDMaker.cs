/*
 * Returns a random id from 1000 to 9998, because Unity's integer Random.Range excludes its
 * maximum.
 */
using UnityEngine;

namespace DebugTools {
	public class UIDMaker
	{
	    public UIDMaker() { }

		public static int GetUID()
		{
			return Random.Range(1000,9999);
		}
	}
}
