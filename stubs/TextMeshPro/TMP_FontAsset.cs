// Stand-in for TextMeshPro (assembly Unity.TextMeshPro): font assets and settings. A font asset keeps the
// characters it has been asked for in its glyph set; nothing is rendered into an atlas.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
	public enum AtlasPopulationMode { Static, Dynamic }

	public class TMP_FontAsset : ScriptableObject
	{
		readonly HashSet<char> glyphs = new HashSet<char>();
		public AtlasPopulationMode atlasPopulationMode { get; set; }
		public List<TMP_FontAsset> fallbackFontAssetTable { get; set; } = new List<TMP_FontAsset>();

		internal void Populate(string text)
		{
			if (atlasPopulationMode == AtlasPopulationMode.Dynamic) glyphs.UnionWith(text);
		}

		/// <summary>Drops every character added so far.</summary>
		public void ClearFontAssetData(bool setAtlasSizeToZero = false) { glyphs.Clear(); }
	}

	public class TMP_Settings : ScriptableObject
	{
		public static List<TMP_FontAsset> fallbackFontAssets { get; set; } = new List<TMP_FontAsset>();
	}
}
