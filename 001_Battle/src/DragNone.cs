/*
 * Implements the begin-drag, drag and end-drag handlers with empty bodies, so a drag on this
 * object is received here and does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine;
using Spine.Unity;

public class DragNone : MonoBehaviour,
		IBeginDragHandler,
		IDragHandler,
		IEndDragHandler
	{

		public void OnBeginDrag(PointerEventData eventData)
		{}

		public void OnDrag(PointerEventData eventData)
		{}

		public void OnEndDrag(PointerEventData eventData)
		{}

		void Start()
		{}

		void Update()
		{}
	}
