// Stand-in for Unity UI: Canvas, CanvasGroup, CanvasRenderer, RectTransformUtility (namespace UnityEngine) and the
// GraphicRaycaster, and ICanvasRaycastFilter. They keep what is set on them; nothing is drawn. Screen points map onto
// a rect's plane through the camera, or 1:1 onto x/y when there is no camera (overlay canvas).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public sealed class CanvasRenderer : Component
	{
		Color color = Color.white;
		public void SetAlpha(float alpha) { color.a = alpha; }
		public float GetAlpha() { return color.a; }
		public void SetColor(Color color) { this.color = color; }
		public Color GetColor() { return color; }
	}

	/// <summary>A component that decides for its graphic and the graphics under it whether a screen point hits them.</summary>
	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			Vector3 p = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(p.x, p.y);
		}

		/// <summary>Where the ray through screenPoint meets the plane of rect; false if it runs parallel to it.</summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			Vector3 origin, dir;
			if (cam == null) { origin = new Vector3(screenPoint.x, screenPoint.y, -100f); dir = Vector3.forward; }
			else { Ray ray = cam.ScreenPointToRay(screenPoint); origin = ray.origin; dir = ray.direction; }
			Vector3 normal = rect.rotation * Vector3.forward;
			float den = Vector3.Dot(dir, normal);
			if (Mathf.Approximately(den, 0f)) return false;
			worldPoint = origin + dir * (Vector3.Dot(rect.position - origin, normal) / den);
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 w)) return false;
			Vector3 l = rect.InverseTransformPoint(w);
			localPoint = new Vector2(l.x, l.y);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 p) && rect.rect.Contains(p);
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : UIBehaviour
	{
		/// <summary>Adds a hit for every active raycast-target Graphic under this canvas whose rect holds the pointer,
		/// that no CanvasGroup makes see-through and no ICanvasRaycastFilter on it or its parents turns away; later
		/// siblings lie on top (higher depth), canvases of a higher sorting order above lower ones.</summary>
		public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			var canvas = GetComponent<Canvas>();
			Camera cam = canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
			var graphics = GetComponentsInChildren<Graphic>();
			for (int i = 0; i < graphics.Length; i++)
			{
				var g = graphics[i];
				if (!g.raycastTarget || !g.isActiveAndEnabled || !BlocksRaycasts(g.transform)) continue;
				if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam) || !Valid(g.transform, eventData.position, cam)) continue;
				resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, depth = i, sortingOrder = canvas == null ? 0 : canvas.sortingOrder, screenPosition = eventData.position });
			}
		}

		static bool Valid(Transform t, Vector2 position, Camera cam)
		{
			for (; t != null; t = t.parent)
				foreach (var c in t.GetComponents<Component>())
					if (c is ICanvasRaycastFilter f && (!(c is Behaviour b) || b.isActiveAndEnabled) && !f.IsRaycastLocationValid(position, cam)) return false;
			return true;
		}

		static bool BlocksRaycasts(Transform t)
		{
			for (; t != null; t = t.parent)
				foreach (var g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.blocksRaycasts) return false;
					if (g.ignoreParentGroups) return true;
				}
			return true;
		}
	}
}
