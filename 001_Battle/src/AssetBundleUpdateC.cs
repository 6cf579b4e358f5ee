/*
 * Keeps a static reference to the live instance and, on wake, copies a channel number from app
 * metadata into global data. It can also switch on the linked logo object.
 */
using AssetBundles;
using M;
using M.Effect;
using UnityEngine;

public class AssetBundleUpdateC : MonoBehaviour
{
    public static AssetBundleUpdateC instance = null;
    public AssetBundleUpdate assetBundleUpdate;
    [SerializeField]
    private LogoScript logoScript;

    void Awake()
    {
        instance = this;
        string channelId = com.pelsalio.starutil.StarUtil.GetMeta("SJSH_Config", "SJSH_CHANNELID");
        // When the metadata equals the literal bracketed token, the global channel ID keeps its
        // current value. Any other value goes through int.Parse, which throws on non-numeric text.
        if (channelId != "[SJSH_CHANNELID]")
        {
            GlobalData.I.channelID = int.Parse(channelId);
        }
    }

    public void SetLogoScript()
    {
        logoScript.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        instance = null;
    }
}
