/*
 * On Awake, sets its GameObject active or inactive from m_active, then removes this component.
 */
using UnityEngine;

	public class InstantiateSetActive : MonoBehaviour
	{
		[SerializeField]
		private bool m_active;

		private void Awake()
		{
			gameObject.SetActive(m_active);
			Destroy(this);
		}
	}
