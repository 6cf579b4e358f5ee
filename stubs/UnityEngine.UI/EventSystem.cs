// Stand-in for Unity UI (UnityEngine.UI assembly): the event system components. Nothing is drawn; raycasts test
// the rectangles of the Graphics under each GraphicRaycaster, and ExecuteEvents calls the handlers on a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public int depth;
		public int sortingOrder;
		public Vector2 screenPosition;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold { get; set; } = 10;
		[NonSerialized] GameObject selected;
		public GameObject currentSelectedGameObject { get { return selected; } }

		/// <summary>
		/// Unity keeps every enabled event system and current is the first of them; here the last
		/// one enabled wins, and disabling it leaves current null.
		/// </summary>
		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { if (current == this) current = null; }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (this.selected == selected) return;
			ExecuteEvents.Execute(this.selected, pointer, ExecuteEvents.deselectHandler);
			this.selected = selected;
			ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
		}

		/// <summary>Hits of every active GraphicRaycaster, the topmost first (by canvas sorting order, then depth).</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (var r in FindObjectsOfType<UnityEngine.UI.GraphicRaycaster>()) if (r.isActiveAndEnabled) r.Raycast(eventData, raycastResults);
			// Unity also sorts by camera depth and sorting layer; only these two keys are used
			// here.
			raycastResults.Sort((a, b) => a.sortingOrder != b.sortingOrder ? b.sortingOrder.CompareTo(a.sortingOrder) : b.depth.CompareTo(a.depth));
		}
	}

	/// <summary>
	/// Empty, unlike Unity's module, which reads input each frame and sends pointer events; here
	/// nothing is raised from input.
	/// </summary>
	public class StandaloneInputModule : UIBehaviour { }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, e) => h.OnPointerEnter((PointerEventData)e);
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, e) => h.OnPointerExit((PointerEventData)e);
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown((PointerEventData)e);
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp((PointerEventData)e);
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick((PointerEventData)e);
		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, e) => h.OnSelect(e);
		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, e) => h.OnDeselect(e);

		/// <summary>Calls functor on every active handler of type T on target; true if there was one.</summary>
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null) return false;
			bool any = false;
			foreach (var c in target.GetComponents<Component>())
			{
				if (!(c is T) || (c is Behaviour b && !b.isActiveAndEnabled)) continue;
				any = true;
				try { functor((T)(object)c, eventData); }
				catch (Exception ex) { Debug.LogException(ex); }
			}
			return any;
		}

		/// <summary>Executes on root or the nearest parent that handles T; returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (var t = root == null ? null : root.transform; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
	}
}
