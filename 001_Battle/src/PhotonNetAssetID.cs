using UnityEngine;

/// <summary>
/// Marks a prefab that can be created over the network: assetID is its key, "bundle|asset" for an
/// asset bundle or a Resources path (see PhotonNetAssetIDExtensions.GetNetAsset).
/// </summary>
public class PhotonNetAssetID : MonoBehaviour
{
	public string assetID;
}
