/*
 * Keeps a static flag that is true while the pointer is over this UI element; being static, it is
 * shared by all instances.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace  DORVILIO.Walk
{
		public class UIBlockRay : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
		{
			public static bool isEnter = false;
		    // Use this for initialization
		    void Start () {
		        isEnter = false;
		    }

		    public void OnPointerEnter(PointerEventData eventData)
		    {
		        isEnter = true;
		    }

		    public void OnPointerExit(PointerEventData eventData)
		    {
		        isEnter = false;
		    }
		}
}
