/*
 * Forwards Unity's 3D and 2D trigger enter, stay and exit callbacks to an IOnTriggerTest found on
 * this object or a parent, passing itself and the other collider. On enable and on start it can
 * move the object onto a layer, either the highest layer set in customLayer or the layer named
 * "Hit", and it looks up the handler, storing the handler's GameObject in controller. If an event
 * arrives while no handler is known, the lookup is retried once per enable, guarded by
 * triggerInit.
 */
using UnityEngine;

namespace Battle
{
	public class OnTriggerTest : MonoBehaviour
	{
		public bool autoSetLayer = true;

		public GameObject controller;
		public IOnTriggerTest iOnTriggerTest;
		public OnTriggerType triggerType;
		[SerializeField]
		protected bool useCustomLayer = false;
		[SerializeField]
		protected LayerMask customLayer = 0;
		/// <summary>
		/// Set once a trigger callback has retried the handler lookup; OnEnable clears it, so each
		/// enable allows exactly one retry.
		/// </summary>
		protected bool triggerInit = false;

		public Vector3 scenePos;


		public void SetTriggerLayer(string layer)
		{
			int lay = LayerMask.NameToLayer(layer);
			SetTriggerLayer(lay);
		}
		/// <summary>
		/// Writes only when the root's layer differs, so if the root already has the layer,
		/// SetLayerRecursively is not called and the children keep theirs.
		/// </summary>
		public void SetTriggerLayer(int layer)
		{
			if (gameObject.layer != layer)
			{
				gameObject.layer = layer;
				gameObject.SetLayerRecursively(layer);
			}
		}

		protected void AutoSetLayer()
		{
			if (autoSetLayer)
			{
				if (useCustomLayer)
				{
					// The floor of log2 of the mask picks its highest set bit: a mask of 256 gives
					// layer 8, and 12 (bits 2 and 3) gives 3. The clamp keeps the result inside
					// Unity's 0 to 31 layer range.
					SetTriggerLayer(Mathf.Clamp((int)Mathf.Log(customLayer.value, 2), 0, 31));
				}
				else
				{
					SetTriggerLayer("Hit");
				}
			}
		}

		protected void InitData()
		{
			// A handler that is already set is kept, and controller is then left as it is.
			if (iOnTriggerTest == null)
			{
				// Searches this object and then its parents. The handler must be a MonoBehaviour,
				// because its GameObject is reached through that cast.
				iOnTriggerTest = GetComponentInParent<IOnTriggerTest>();
				if (iOnTriggerTest == null)
					return;
				controller = ((MonoBehaviour)iOnTriggerTest).gameObject;
			}
		}

		protected void OnEnable()
		{
			triggerInit = false;
			AutoSetLayer();

			InitData();
		}

		protected void Start()
		{
			AutoSetLayer();

			InitData();
		}

		/// <summary>
		/// With a handler the event passes straight through. Without one, a single lookup is
		/// retried, and the event is forwarded only if that lookup succeeds; after a failed retry,
		/// events are dropped until the next enable. The other five callbacks follow the same
		/// pattern.
		/// </summary>
		protected void OnTriggerEnter(Collider other)
		{
			if (iOnTriggerTest != null)
				iOnTriggerTest.OnTriggerTestEnter(this, other);
			else if (!triggerInit)
			{
				triggerInit = true;
				InitData();
				if (iOnTriggerTest != null)
					iOnTriggerTest.OnTriggerTestEnter(this, other);
			}
				
		}

		protected void OnTriggerStay(Collider other)
		{
			if (iOnTriggerTest != null)
				iOnTriggerTest.OnTriggerTestStay(this, other);
			else if (!triggerInit)
			{
				triggerInit = true;
				InitData();
				if (iOnTriggerTest != null)
					iOnTriggerTest.OnTriggerTestStay(this, other);
			}
		}

		protected void OnTriggerExit(Collider other)
		{
			if (iOnTriggerTest != null)
				iOnTriggerTest.OnTriggerTestExit(this, other);
			else if (!triggerInit)
			{
				triggerInit = true;
				InitData();
				if (iOnTriggerTest != null)
					iOnTriggerTest.OnTriggerTestExit(this, other);
			}
		}

		protected void OnTriggerEnter2D(Collider2D other)
		{
			if (iOnTriggerTest != null)
				iOnTriggerTest.OnTriggerTestEnter2D(this, other);
			else if (!triggerInit)
			{
				triggerInit = true;
				InitData();
				if (iOnTriggerTest != null)
					iOnTriggerTest.OnTriggerTestEnter2D(this, other);
			}
		}

		protected void OnTriggerStay2D(Collider2D other)
		{
			if (iOnTriggerTest != null)
				iOnTriggerTest.OnTriggerTestStay2D(this, other);
			else if (!triggerInit)
			{
				triggerInit = true;
				InitData();
				if (iOnTriggerTest != null)
					iOnTriggerTest.OnTriggerTestStay2D(this, other);
			}
		}

		protected void OnTriggerExit2D(Collider2D other)
		{
			if (iOnTriggerTest != null)
				iOnTriggerTest.OnTriggerTestExit2D(this, other);
			else if (!triggerInit)
			{
				triggerInit = true;
				InitData();
				if (iOnTriggerTest != null)
					iOnTriggerTest.OnTriggerTestExit2D(this, other);
			}
		}

	}
}
