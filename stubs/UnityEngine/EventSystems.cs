// Stand-in for the Unity engine: the event interfaces and event data of UnityEngine.EventSystems (the EventSystem itself is in the UI stand-in).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public enum MoveDirection { Left = 0, Up = 1, Right = 2, Down = 3, None = 4 }

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

	public abstract class AbstractEventData
	{
		protected bool m_Used;
		public virtual void Reset() { m_Used = false; }
		public virtual void Use() { m_Used = true; }
		public virtual bool used => m_Used;
	}

	public class BaseEventData : AbstractEventData
	{
		readonly object system;
		public BaseEventData(object eventSystem) { system = eventSystem; }
		/// <summary>
		/// This is always null here, unlike Unity, which returns the current input module of the
		/// event system.
		/// </summary>
		public object currentInputModule => null;
		/// <summary>
		/// Here this is a plain stored value, while Unity reads and sets the selection of the
		/// current EventSystem.
		/// </summary>
		public GameObject selectedObject { get; set; }
	}

	public class AxisEventData : BaseEventData
	{
		public AxisEventData(object eventSystem) : base(eventSystem) { }
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public enum FramePressState { Pressed = 0, Released = 1, PressedAndReleased = 2, NotChanged = 3 }
		public PointerEventData(object eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter { get; set; }
		public GameObject lastPress { get; private set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public GameObject pointerClick { get; set; }
		public GameObject pointerPress { get { return press; } set { if (press != value) { lastPress = press; press = value; } } }
		GameObject press;
		public List<GameObject> hovered = new List<GameObject>();
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public Vector2 scrollDelta { get; set; }
		public bool useDragThreshold { get; set; }
		public bool dragging { get; set; }
		public InputButton button { get; set; }
		/// <summary>
		/// Both cameras are always null here, while Unity takes them from the module of the current
		/// and press raycast results.
		/// </summary>
		public Camera enterEventCamera => null;
		public Camera pressEventCamera => null;
		public bool IsPointerMoving() => delta.sqrMagnitude > 0f;
		public bool IsScrolling() => scrollDelta.sqrMagnitude > 0f;
		public override string ToString() => "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>pointerId</b>: " + pointerId;
	}
}
