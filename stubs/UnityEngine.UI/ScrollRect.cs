// Stand-in for Unity UI (UnityEngine.UI assembly): ScrollRect. A drag moves the content by the pointer delta along
// the enabled axes; there is no elastic or inertia movement. Nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[System.Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		[System.NonSerialized] bool dragging;

		public virtual void StopMovement() { velocity = Vector2.zero; }

		public virtual void OnInitializePotentialDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) velocity = Vector2.zero;
		}
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && IsActive()) dragging = true;
		}
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
			var d = eventData.delta;
			if (!horizontal) d.x = 0;
			if (!vertical) d.y = 0;
			// The screen delta is added without conversion to local space and with no limit at the
			// content's edges, unlike Unity's ScrollRect.
			content.anchoredPosition += d;
			onValueChanged.Invoke(content.anchoredPosition);
		}
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left) dragging = false;
		}
	}
}
