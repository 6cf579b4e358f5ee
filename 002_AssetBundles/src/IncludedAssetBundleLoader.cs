/*
 * Loads an asset bundle from the StreamingAssets folder on Start, can log every asset path in it,
 * and instantiates one named asset at the world origin. The bundle and the spawned copy are kept
 * in fields so that UnloadBundle can destroy the copy and release the bundle.
 */
using System;
using UnityEngine;
using System.IO;

public class IncludedAssetBundleLoader : MonoBehaviour
{
    UnityEngine.Object instantiatedAsset;
    AssetBundle loadedBundle;

    public string includedBundleName = "temp";
    public string assetNameToInstantiate = "TestDGSC";

    public bool logAllAssetNames = true;

    public IncludedAssetBundleLoader()
    {
        
    }

    private void Start()
    {
        LoadBundleAndUseAsset();
    }

    private void LoadBundleAndUseAsset()
    {
        loadedBundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, includedBundleName));

        // LoadFromFile returns null when the file is missing or is not a valid bundle, and the
        // method then stops without logging anything.
        if (loadedBundle == null)
        {
            return;
        }

        if (logAllAssetNames)
        {
            var allAssetNames = loadedBundle.GetAllAssetNames();
            foreach (var file in allAssetNames)
            {
                Debug.Log("File in bundle: '" + includedBundleName + "': " + file);
            }
        }

        UnityEngine.Object dgsc = loadedBundle.LoadAsset(assetNameToInstantiate);
        if (dgsc == null)
        {
            Debug.LogError("Could not load asset '" + assetNameToInstantiate + "' from bundle '" + includedBundleName + "'. Cannot instantiate it.");
            return;
        }
        instantiatedAsset = UnityEngine.Object.Instantiate(dgsc, Vector3.zero, Quaternion.identity);
    }

    public void UnloadBundle()
    {
        if (instantiatedAsset != null)
        {
            Destroy(instantiatedAsset);
        }

        if (loadedBundle != null)
        {
            // Passing true also unloads every object loaded from the bundle, so any remaining
            // references to them stop working.
            loadedBundle.Unload(true);
        }
    }
}
