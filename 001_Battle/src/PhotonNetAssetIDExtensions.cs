/*
 * Turns network asset strings and Photon view IDs into Unity objects. An asset string is either
 * "bundle|asset", loaded through LoadManager, or a single Resources path. A short id is first
 * mapped to such a string by PhotonNetStringID. View IDs map to and from transforms through
 * PhotonView lookups.
 */
using System;
using UnityEngine;

public static class PhotonNetAssetIDExtensions
{
	public static PhotonNetAssetID PUNAssetID(this GameObject obj)
	{
		return obj.GetComponent<PhotonNetAssetID>();
	}

	public static string GetPUNAssetID(GameObject obj)
	{
		if (obj == null)
			return string.Empty;
		var puid = PUNAssetID(obj);
		// Gives an empty string when the object has no PhotonNetAssetID component.
		return puid == null ? string.Empty : puid.assetID;
	}

	public static string[] ToPUNAssetID(this string str)
	{
		return str.Split('|');
	}

	public static T GetNetAsset<T>(string asset) where T : UnityEngine.Object
	{
		if (string.IsNullOrEmpty(asset))
			return null;

		T g = null;
		string[] ss = ToPUNAssetID(asset);
		// "a|b" loads asset b from bundle a, and any parts after the second are ignored. A string
		// with no '|' is loaded from Resources.
		if (ss.Length > 1)
		{
			g = LoadManager.GetBundleAsset<T>(ss[0], ss[1]);
		}
		else if (ss.Length > 0)
		{
			g = Resources.Load<T>(ss[0]);
		}
		return g;
	}

	public static T GetNetAsset<T>(short id) where T : UnityEngine.Object
	{
		string asset = PhotonNetStringID.I.GetKey(id);
		if (string.IsNullOrEmpty(asset))
			return null;
		T g = null;
		string[] ss = ToPUNAssetID(asset);
		if (ss.Length > 1)
		{
			g = LoadManager.GetBundleAsset<T>(ss[0], ss[1]);
		}
		else if (ss.Length > 0)
		{
			g = Resources.Load<T>(ss[0]);
		}
		return g;
	}

	public static Transform GetNetTransform(int parent)
	{
		Transform tr = null;
		// A parent id of zero or below means no parent, so the result is null.
		if (parent > 0)
		{
			var pv = PhotonView.Find(parent);
			if (pv != null)
				tr = pv.transform;
		}
		return tr;
	}

	public static void SetPhotonViewID(PhotonView view, int id)
	{
		if (view != null)
		{
			// An id of zero or below leaves the view unchanged.
			if (id > 0)
			{
				view.didAwake = false;
				view.removedFromLocalViewList = false;
				view.viewID = 0;
				view.instantiationId = id;
				view.isRuntimeInstantiated = true;
				view.didAwake = true;
				view.viewID = id;
			}
		}
	}

	public static int GetPhotonViewID(Transform tr)
	{
		if (tr != null)
		{
			var pv = PhotonView.Get(tr);
			if (pv != null)
				return pv.viewID;
		}
		// Gives -1 when the transform is null or has no PhotonView.
		return -1;
	}
}
