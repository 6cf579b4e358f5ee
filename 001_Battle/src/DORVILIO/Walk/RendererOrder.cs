/*
 * Caches every SpriteRenderer under this object in Awake so SetOrder can give them all one sorting
 * order; renderers added later are not included.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
	public class RendererOrder : MonoBehaviour
	{
		private SpriteRenderer[] sprites;
		private Transform transf;

		void Awake()
		{
			sprites=GetComponentsInChildren<SpriteRenderer>();
			transf = transform;
		}
		// Use this for initialization
		void Start()
		{
		
		}
		public void UpdateOrder()
		{
		}

		public void SetOrder(int order)
		{
			foreach ( var spr in sprites )
			{
				spr.sortingOrder = order;
			}
		}
	}
}
