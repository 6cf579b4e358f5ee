/*
 * Before the first scene loads, clears the stored font data of every dynamic TextMesh Pro fallback
 * font and leaves the other fallback fonts alone.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;

[DefaultExecutionOrder(31999)]
public class TextMeshProManager : MonoBehaviour
{
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void CreateNewBehaviourScript()
	{
		foreach (TMP_FontAsset current in TMP_Settings.fallbackFontAssets)
		{
			if (current.atlasPopulationMode == AtlasPopulationMode.Dynamic)
			{
				current.ClearFontAssetData(false);
			}
		}
	}
}
