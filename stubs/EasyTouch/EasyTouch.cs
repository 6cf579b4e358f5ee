// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch events the game listens to. Each frame the scene's
// EasyTouch turns the touches Input reports (set through EngineHost.SetTouches) into TouchStart (a touch begins),
// TouchDown (it is held or moved) and TouchUp (it ends); the instance keeps its settings.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public int fingerIndex;
		public Vector2 position;
		public Vector2 startPosition;
		public Vector2 deltaPosition;
	}

	public class EasyTouch : MonoBehaviour
	{
		public delegate void TouchStartHandler(Gesture gesture);
		public delegate void TouchDownHandler(Gesture gesture);
		public delegate void TouchUpHandler(Gesture gesture);
		public delegate void LongTapHandler(Gesture gesture);
		public delegate void SwipeStartHandler(Gesture gesture);
		public delegate void DragHandler(Gesture gesture);

		public static event TouchStartHandler On_TouchStart;
		public static event TouchDownHandler On_TouchDown;
		public static event TouchUpHandler On_TouchUp;
		public static event LongTapHandler On_LongTap;
		public static event SwipeStartHandler On_SwipeStart;
		public static event DragHandler On_Drag;

		static EasyTouch inst;
		public bool allowUIDetection = true;

		// The scene's EasyTouch; made on first use when the scene has none.
		public static EasyTouch instance
		{
			get
			{
				if (inst == null) inst = FindObjectOfType<EasyTouch>();
				if (inst == null) inst = new GameObject("EasyTouch").AddComponent<EasyTouch>();
				return inst;
			}
		}

		// The scene's EasyTouch, or null; never makes one.
		public static EasyTouch safeInstance
		{
			get { if (inst == null) inst = FindObjectOfType<EasyTouch>(); return inst; }
		}

		// Fingers down now.
		public static int GetTouchCount() { return Input.touchCount; }

		void Update()
		{
			foreach (Touch t in Input.touches)
			{
				var g = new Gesture { fingerIndex = t.fingerId, position = t.position, deltaPosition = t.deltaPosition };
				if (t.phase == TouchPhase.Began) On_TouchStart?.Invoke(g);
				else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) On_TouchUp?.Invoke(g);
				else On_TouchDown?.Invoke(g);
			}
		}
	}
}
