/*
 * Declares a pool key constant and an empty asset bundle pool component.
 */
using UnityEngine;

public class PoolConst
{
    public const string NOTICEACT_PIC = "noticeact_pic";
}

public class AssetBundlePool : MonoBehaviour
{
}
