/*
 * Holds the scene's loading indicator, which the static instance exposes between Awake and
 * OnDestroy, with a message chosen by the version's load type. setAfterTimeShow hides the
 * indicator and shows it again after 1.5 seconds. setLoaderHide cancels that pending show and
 * deactivates the whole object.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    public static Loader instance = null;

    public GameObject loaderObj;

    [SerializeField] private TextMeshProUGUI txtInfo;

    public bool isloading;

    private void Awake()
    {
        instance = this;
        if (VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.loader)
        {
            txtInfo.text = LocalizationManager.GetTranslation("Cover/166"); //加载中
        }
        else
        {
            txtInfo.text = LocalizationManager.GetTranslation("Cover/171"); //检查新版本中
        }
    }

    public void setAfterTimeShow()
    {
        // Cancelling first means repeated calls restart the delay instead of queuing several
        // shows.
        CancelInvoke();
        isloading = true;
        loaderObj.SetActive(false);
        Invoke("setShowLoader", 1.5f); //1.5秒后再放出来loader
    }

    private void setShowLoader()
    {
        loaderObj.SetActive(true);
    }

    public void setLoaderHide()
    {
        CancelInvoke();
        loaderObj.SetActive(true);
        /*
        在缓存数据库的时候，假如超过1.5秒立马隐藏的话，就有可能导致loaderhi还没有显示出来，
        然后就隐藏了所以需要先真实显示一遍再隐藏
        */
        gameObject.SetActive(false);
        isloading = false;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
