using UnityEngine;

namespace Battle
{
	/// <summary>
	/// Anything placed on the battle stage. It keeps its own GameObject and Transform so that
	/// the fight code reads them (and its rigidbody) without a lookup, and names itself as the stage object that hits
	/// and hit bookkeeping refer to.
	/// </summary>
	public class StageObject : MonoBehaviour
	{
		public StageObject m_stageObject { get; set; }

		public GameObject m_gameObject { get; set; }

		public Transform m_transform { get; set; }

		protected Rigidbody2D _rigidbody2d;

		/// <summary>Gravity factor set while something pulls the object in (1 otherwise).</summary>
		public float pullInGravityScale = 1f;

		public Rigidbody2D m_rigidbody2d
		{
			get
			{
				if (_rigidbody2d == null)
				{
					_rigidbody2d = GetComponent<Rigidbody2D>();
				}
				return _rigidbody2d;
			}
		}

		protected virtual void Awake()
		{
			m_stageObject = this;
			m_gameObject = gameObject;
			m_transform = transform;
		}

		protected virtual void Start()
		{
		}

		protected virtual void OnDestroy()
		{
		}
	}
}
