// Stand-in for the Unity engine: Transform and RectTransform (hierarchy, local and world position/rotation/scale).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[NonSerialized] Vector3 lp;
		[NonSerialized] Quaternion lr = Quaternion.identity;
		[NonSerialized] Vector3 ls = Vector3.one;
		public bool hasChanged { get; set; }

		internal void CopyLocal(Transform from) { lp = from.lp; lr = from.lr; ls = from.ls; }
		internal void ReplaceWith(Transform t)
		{
			t.go = go; t.CopyLocal(this); t.parentT = parentT; t.children = children;
			foreach (var c in children) c.parentT = t;
			if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
			go.components[0] = t;
			destroyed = true;
		}
		internal void Unlink() { parentT?.children.Remove(this); parentT = null; }

		public Vector3 localPosition { get { return lp; } set { lp = value; hasChanged = true; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; hasChanged = true; } }
		public Vector3 localScale { get { return ls; } set { ls = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT == null ? lp : parentT.TransformPoint(lp); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? lr : parentT.rotation * lr; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Matrix4x4 localToWorldMatrix
		{
			get { var m = Matrix4x4.TRS(lp, lr, ls); return parentT == null ? m : parentT.localToWorldMatrix * m; }
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lp + lr * Vector3.Scale(ls, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			var v = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
		public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.World ? translation : TransformDirection(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo) { position += relativeTo == null ? translation : relativeTo.TransformDirection(translation); }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = lr * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = lr * q; else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp); }
		public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }

		// --- hierarchy ---
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public int hierarchyCount { get { return 1 + children.Sum(c => c.hierarchyCount); } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || (p != null && p.IsChildOf(this))) return;
			if (p is object && !p) p = null;
			bool was = go.activeInHierarchy;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 wsc = lossyScale;
			int scene = root.go.sceneHandle;
			Unlink();
			parentT = p;
			if (p != null) { p.children.Add(this); scene = p.root.go.sceneHandle; }
			go.sceneHandle = scene != 0 || go.isAsset ? scene : SceneManagement.SceneManager.TargetHandle();
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				if (p != null) { var ps = p.lossyScale; ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z)); } else ls = wsc;
			}
			EngineHost.ActiveChanged(go, was);
			hasChanged = true;
		}
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null); }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				if (part == "") continue;
				if (part == "..") { t = t.parentT; if (t == null) return null; continue; }
				t = t.children.FirstOrDefault(c => c.go.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }
		public int GetSiblingIndex() { return parentT == null ? SceneManagement.SceneManager.RootIndex(go) : parentT.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// Root objects keep their order here, unlike Unity, where this reorders them among the
			// scene's roots.
			if (parentT == null) return;
			var l = parentT.children; l.Remove(this);
			l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public sealed class RectTransform : Transform
	{
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }
		public enum Axis { Horizontal = 0, Vertical = 1 }
		[NonSerialized] Vector2 amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100f, 100f);
		/// <summary>
		/// Nothing in this stub raises this event, whereas Unity raises it when driven
		/// RectTransform properties need to be applied again.
		/// </summary>
		public static event Action<RectTransform> reapplyDrivenProperties;

		internal void CopyRect(RectTransform from) { amin = from.amin; amax = from.amax; piv = from.piv; size = from.size; }
		Vector2 ParentSize { get { return parentT is RectTransform p ? p.rect.size : Vector2.zero; } }
		Vector2 AnchorRef
		{
			get
			{
				if (!(parentT is RectTransform p)) return Vector2.zero;
				var r = p.rect;
				return r.position + Vector2.Scale(new Vector2(Mathf.LerpUnclamped(amin.x, amax.x, piv.x), Mathf.LerpUnclamped(amin.y, amax.y, piv.y)), r.size);
			}
		}
		public Vector2 anchorMin { get { return amin; } set { var a = anchoredPosition; amin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get { return amax; } set { var a = anchoredPosition; amax = value; anchoredPosition = a; } }
		public Vector2 pivot { get { return piv; } set { piv = value; } }
		public Vector2 sizeDelta { get { return size; } set { size = value; } }
		public Vector2 anchoredPosition
		{
			get { var l = localPosition; return new Vector2(l.x, l.y) - AnchorRef; }
			set { var r = AnchorRef; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
		}
		public Rect rect
		{
			get
			{
				var s = size + Vector2.Scale(ParentSize, amax - amin);
				return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
			}
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(size, piv); }
			set { var d = value - offsetMin; size -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - piv); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(size, Vector2.one - piv); }
			set { var d = value - offsetMax; size += d; anchoredPosition += Vector2.Scale(d, piv); }
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float s)
		{
			var ps = ParentSize; int i = (int)axis;
			var sd = size; sd[i] = s - ps[i] * (amax[i] - amin[i]); size = sd;
		}
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float s)
		{
			int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float v = end ? 1 : 0;
			var mn = amin; mn[axis] = v; amin = mn;
			var mx = amax; mx[axis] = v; amax = mx;
			var sd = size; sd[axis] = s; size = sd;
			var ap = anchoredPosition; ap[axis] = end ? -inset - s * (1 - piv[axis]) : inset + s * piv[axis]; anchoredPosition = ap;
		}
		public void GetLocalCorners(Vector3[] corners)
		{
			var r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin); corners[1] = new Vector3(r.xMin, r.yMax);
			corners[2] = new Vector3(r.xMax, r.yMax); corners[3] = new Vector3(r.xMax, r.yMin);
		}
		public void GetWorldCorners(Vector3[] corners)
		{
			GetLocalCorners(corners);
			for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
		}
		/// <summary>
		/// Empty here because rect and the corners are computed on every read; in Unity this forces
		/// the RectTransform's internal data to be recalculated.
		/// </summary>
		public void ForceUpdateRectTransforms() { }
	}
}
