/*
 * Logs the progress of an assigned asynchronous load every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace DORVILIO.Walk
{
	public class LoadProgress : MonoBehaviour
	{
		public AsyncOperation operation;

		void Update()
		{
			Debug.Log("load percent "+operation.progress);
		}
	}
}
