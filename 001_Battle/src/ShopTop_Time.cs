/*
 * Picks which header object a shop screen shows, based on the version's shop template, once in
 * Awake.
 */
using UnityEngine;

public class ShopTop_Time : MonoBehaviour
{
    public ExchangeCellType cellType;
    public GameObject[] obj_top;

    void Awake()
    {
        SetCurrStatus();
    }
    private void SetCurrStatus()
    {
        // Only the Common cell type changes anything; other types leave the headers as placed.
        switch (cellType)
        {
            case ExchangeCellType.Common:
                SetCommon();
                break;
        }
    }
    private void SetCommon()
    {
        switch (VersionInit.Instance.versionVo.shopType)
        {
            // Template1 shows obj_top[0] and hides obj_top[1], and Template2 does the reverse.
            // Other templates change nothing, and null entries are skipped, but the array must
            // still have two slots.
            case VersionEnum.ShopType.Template1:
                if (obj_top[0] != null)
                {
                    obj_top[0].SetActive(true);
                }
                if (obj_top[1] != null)
                {
                    obj_top[1].SetActive(false);
                }
                break;
            case VersionEnum.ShopType.Template2:
                if (obj_top[0] != null)
                {
                    obj_top[0].SetActive(false);
                }
                if (obj_top[1] != null)
                {
                    obj_top[1].SetActive(true);
                }
                break;
            default:
                break;
        }
    }
}
