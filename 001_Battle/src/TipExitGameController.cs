/*
 * Shows one confirm/cancel dialog that lives across scene loads. The static Show loads and
 * instantiates the prefab on first use, then reuses it: it stores the dialog data, reactivates the
 * object and fills the text. The enter and cancel handlers run the matching callback, drop the
 * data and deactivate the dialog. Awake and OnDestroy keep the static Instance tied to the live
 * component.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 退出游戏提示框
/// </summary>
public class TipExitGameController : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI txt_content;
    public static TipExitGameController Instance;

    private TipDialogVo vo;
    public static void Show(TipDialogVo tvo)
    {
        if (Instance == null)
        {
            GameObject obj = Resources.Load<GameObject>("prefab/AssetBundleResources/TipExitGame");
            obj = GameObject.Instantiate(obj);
            Instance = obj.GetComponent<TipExitGameController>();
            // Parenting beside the Singleton object with worldPositionStays false keeps the
            // prefab's local layout.
            obj.transform.SetParent(Singleton.Instance.transform.parent, false);
            DontDestroyOnLoad(obj);
        }
        // Later calls skip loading and only reactivate and refill the existing dialog with the new
        // data.
        if (Instance != null)
        {
            Instance.gameObject.SetActive(true);
            Instance.vo = tvo;
            Instance.UpdateUI();
        }
    }

    public void Hide()
    {
        if (Instance != null)
        {
            Instance.gameObject.SetActive(false);
        }
    }
    public void OnClickEnter()
    {
        if (vo != null && vo.onEnter != null)
        {
            vo.onEnter();
        }
        // Clearing vo after the callback means a repeated click runs no callback a second time.
        vo = null;
        Hide();
    }

    public void OnClickCancel()
    {
        if (vo != null && vo.onCancel != null)
        {
            vo.onCancel();
        }
        vo = null;
        Hide();
    }

    private void UpdateUI()
    {
        if (vo != null)
        {
            txt_content.text = vo.content;
        }
        else
        {
            txt_content.text = string.Empty;
        }
    }
    private void Awake()
    {
        Instance = this;
    }
    private void OnDestroy()
    {
        Instance = null;
        if (vo != null)
        {
            // Dropping both callbacks releases whatever they capture once the dialog is gone.
            vo.onCancel = null;
            vo.onEnter = null;
        }
    }

}
