// Stand-in for Unity UI (UnityEngine.UI assembly): mesh effects and the VertexHelper they edit. Nothing is drawn, so
// no mesh is ever built for them; VertexHelper only keeps the vertices and indices given to it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class VertexHelper : IDisposable
	{
		readonly List<UIVertex> verts = new List<UIVertex>();
		readonly List<int> indices = new List<int>();
		public int currentVertCount { get { return verts.Count; } }
		public int currentIndexCount { get { return indices.Count; } }
		public void Clear() { verts.Clear(); indices.Clear(); }
		/// <summary>Appends the vertices and their triangles; the indices count from the first added vertex.</summary>
		public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
		{
			int start = this.verts.Count;
			this.verts.AddRange(verts);
			foreach (int i in indices) this.indices.Add(start + i);
		}
		public void Dispose() { Clear(); }
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
		public bool useGraphicAlpha { get; set; } = true;
		/// <summary>No mesh is built in the stand-in, so there are no vertices to copy for the shadow.</summary>
		public override void ModifyMesh(VertexHelper vh) { }
	}

	public class Outline : Shadow { }
}

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
		public Vector4 uv0;
	}
}
