// Stand-in for TextMeshPro (assembly Unity.TextMeshPro): the text components. They keep what is set on them; nothing
// is drawn. Text set on a component whose font fills its atlas dynamically records its characters in that font.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions { TopLeft, Center, Midline }

	public abstract class TMP_Text : MaskableGraphic
	{
		protected string m_text = "";
		public virtual string text
		{
			get { return m_text; }
			set
			{
				m_text = value ?? "";
				if (font != null) font.Populate(m_text);
			}
		}
		public void SetText(string text) { this.text = text; }
		public TMP_FontAsset font { get; set; }
		public Material fontSharedMaterial { get; set; }
		public Material[] fontSharedMaterials { get { return new[] { fontSharedMaterial }; } set { fontSharedMaterial = value != null && value.Length > 0 ? value[0] : null; } }
		public float fontSize { get; set; } = 36f;
		public TextAlignmentOptions alignment { get; set; }
		public Color32 outlineColor { get; set; }
		public TMP_Text linkedTextComponent { get; set; }
	}

	public class TextMeshProUGUI : TMP_Text { }
}
