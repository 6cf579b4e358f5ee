/*
 * Gets an asset bundle from a URL or from Unity's cache in a coroutine started by Start, can log
 * its asset paths, then instantiates one named asset at the world origin. The bundle and the
 * spawned copy are stored in fields that UnloadBundle uses to destroy the copy and release the
 * bundle. If UnloadBundle is called before the coroutine finishes, both fields are still null and
 * it does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InternetAssetBundleLoader : MonoBehaviour
{
    UnityEngine.Object instantiatedAsset;
    AssetBundle loadedBundle;

    public string internetBundleURL = "http://www.google.com/testBundle";
    public string assetNameToInstantiate = "TestDGSC";

    public bool logAllAssetNames = true;

    public InternetAssetBundleLoader()
    {
        
    }

    private void Start()
    {
        StartCoroutine(LoadBundleAndUseAsset());
    }

    private IEnumerator LoadBundleAndUseAsset()
    {
        // Wait for the Caching system to be ready
        while (!Caching.ready)
        {
            yield return null;
        }

        // Version 0 works as the cache key, so once a copy for this URL is cached under version 0,
        // that copy is used in place of a new download.
        using (var www = WWW.LoadFromCacheOrDownload(internetBundleURL, 0))
        {
            yield return www;

            loadedBundle = www.assetBundle;
        }

        if (loadedBundle == null)
        {
            Debug.Log("Failed to download bundle at URL: " + internetBundleURL);
            yield break;
        }

        if (logAllAssetNames)
        {
            var allAssetNames = loadedBundle.GetAllAssetNames();
            foreach (var file in allAssetNames)
            {
                Debug.Log("File in bundle at URL: '" + internetBundleURL + "': " + file);
            }
        }

        UnityEngine.Object dgsc = loadedBundle.LoadAsset(assetNameToInstantiate);
        if (dgsc == null)
        {
            Debug.LogError("Could not load asset '" + assetNameToInstantiate + "' from bundle at URL: '" + internetBundleURL + "'. Cannot instantiate it.");
            yield break;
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
            loadedBundle.Unload(true);
        }
    }
}
