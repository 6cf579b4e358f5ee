/*
 * MonoBehaviour that runs validation every 15 seconds and shows the cheat dialog when DataPort.vt
 * reports a failure. AddCompAction attaches it to Singleton's object at most once, and OnDestroy
 * stops the timer and unsubscribes.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace midetec
{
	public class ValidationTimer : MonoBehaviour
	{
		public static ValidationTimer instance = null;
		public ValidationTimer ()
		{
		}
		
		void Start ()
		{
			// The first run happens immediately, and later runs follow every 15 seconds until
			// CancelInvoke.
			InvokeRepeating ("UpdateTime", 0f, 15f);
			if (DataPort.vt != null) {
				DataPort.vt.OnVaildFail += OnFail;
			}
			
			instance = this;
		}

		void OnFail ()
		{
			DataPort.tip.ShowCheat ();
		}

		void OnDestroy ()
		{
			CancelInvoke ();
			if (DataPort.vt != null) {
				DataPort.vt.OnVaildFail -= OnFail;
			}
			
			instance = null;
		}

		void UpdateTime ()
		{
			if (null == DataPort.user) {
				return;
			}
			
			// Validation is skipped until a user exists and while the vType switch is off.
			if (!DataPort.vt.IsOpen ()) {
				return;
			}
			DataPort.vt.ValidData ();
		}

		public static void AddCompAction ()
		{
			// The static instance prevents a second component from being added.
			if (instance) {
				return;
			}
			Singleton.Instance.gameObject.AddComponent<ValidationTimer> ();
		}
	}
}
