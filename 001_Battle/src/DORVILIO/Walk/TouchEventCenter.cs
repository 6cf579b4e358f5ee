using UnityEngine;

namespace DORVILIO.Walk
{
	public class TouchEventCenter : MonoBehaviour
	{
		public RectTransform pic;
		public Camera uiCamera;
		public Canvas canvas;
		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{
			if ( Input.GetMouseButtonDown(0))
			{
				// Screen pixels are written as anchored position, so they match only when the
				// anchor sits at the bottom-left corner and the canvas is not scaled.
				pic.anchoredPosition = Input.mousePosition;
				Debug.Log(pic.anchoredPosition);	
			}
		}
	}
}
