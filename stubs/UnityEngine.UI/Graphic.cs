// Stand-in for Unity UI (UnityEngine.UI assembly): the graphics Graphic, MaskableGraphic, Text, Image, RawImage.
// They keep what is set on them; nothing is drawn and no mesh is built.
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		Material m_Material;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get; set; } = true;
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public virtual Texture mainTexture { get { return null; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		protected bool useLegacyMeshGeneration { get; set; }

		// No mesh or layout is ever rebuilt in the stand-in, so there is nothing to mark.
		public virtual void SetVerticesDirty() { }
		public virtual void SetLayoutDirty() { }

		/// <summary>Fills the mesh of this graphic; the stand-in never draws, so it is called by nobody but subclasses.</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Text : MaskableGraphic
	{
		protected string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
		public FontStyle fontStyle { get; set; }
		public float lineSpacing { get; set; } = 1f;

		// No font is rendered: the size is estimated from the text without rich-text tags, as half the font size
		// per narrow (ASCII) character, the full font size per wide one, and fontSize * lineSpacing per line.
		public virtual float preferredWidth
		{
			get
			{
				float w = 0f;
				foreach (var line in Regex.Replace(m_Text, "<[^>]*>", "").Split('\n'))
				{
					float lw = 0f;
					foreach (char c in line) lw += c < 128 ? fontSize * 0.5f : fontSize;
					w = Math.Max(w, lw);
				}
				return w;
			}
		}
		public virtual float preferredHeight { get { return m_Text.Split('\n').Length * fontSize * lineSpacing; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		Sprite m_OverrideSprite;
		float m_FillAmount = 1f;
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
		public Type type { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		/// <summary>Sizes the rect to the sprite's pixel size.</summary>
		public virtual void SetNativeSize()
		{
			var s = overrideSprite;
			if (s == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public override Texture mainTexture { get { return texture; } }
	}
}
