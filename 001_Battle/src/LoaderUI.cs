/*
 * Creates the loading overlay from the "Load/LoaderUI" resource on the first access to Instance
 * and picks its message by load type. It hides loaderUIObj whenever UpdateTestingUI raises
 * onShowHideChanged.
 */
using AssetBundles;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoaderUI : MonoBehaviour
{
    public GameObject loaderUIObj;

    [SerializeField] private TextMeshProUGUI txtInfo;

    /// 获取单例！(使用后单例被持久化，不因界面关闭而销于)
    public static LoaderUI Instance
    {
        get
        {
            // Unity treats a destroyed object as null here, so a destroyed overlay is recreated
            // from the resource on the next access.
            if (_instance == null)
            {
                GameObject obj = Resources.Load<GameObject>("Load/LoaderUI");
                _instance = Instantiate(obj).GetComponent<LoaderUI>();
            }

            return _instance;
        }
    }

    private static LoaderUI _instance = null;

    private void Awake()
    {
        AssetBundles.UpdateTestingUI.onShowHideChanged += onShowHideChanged;
        if (VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.loader)
        {
            txtInfo.text = LocalizationManager.GetTranslation("Cover/166"); //加载中
        }
        else
        {
            txtInfo.text = LocalizationManager.GetTranslation("Cover/170"); //加载游戏数据
        }
    }

    private void onShowHideChanged()
    {
        SetLoaderUIShowHide(false);
    }

    public void SetLoaderUIShowHide(bool _type)
    {
        loaderUIObj.SetActive(_type);
    }

    private void OnDestroy()
    {
        // Unsubscribing from the static event stops it from calling into a destroyed instance.
        AssetBundles.UpdateTestingUI.onShowHideChanged -= onShowHideChanged;
    }
}
