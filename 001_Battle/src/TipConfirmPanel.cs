/*
 * Shows a single confirmation panel with one message and reports the choice through a callback
 * with true or false. `showTip` stores the text and callback in static fields and fills the panel,
 * creating it from a Resources prefab when none exists. Either button plays a click sound, clears
 * the static state, destroys the panel and then invokes the callback.
 */
using System;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class TipConfirmPanel : MonoBehaviour
{
    public Text infoText;
    static string infoStr = null;
    private static Action<bool> confirmFunc;
    private static TipConfirmPanel _instance;
    public static TipConfirmPanel Instance
    {
        get
        {
            // Unity's null check also treats a destroyed panel as missing, so a new one is created
            // from the prefab.
            if (!_instance)
            {
                var prefab = Resources.Load<GameObject>("prefab/FuncModule/tipConfirmPanel");
                _instance = Instantiate(prefab).GetComponent<TipConfirmPanel>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A second call while a panel is open replaces its message and callback.
    /// </summary>
    public static void showTip(string info, Action<bool> _confirmFunc = null)
    {
        infoStr = info;
        confirmFunc = _confirmFunc;
        Instance.setPro();
    }

    public void setPro()
    {
        infoText.text = infoStr;
    }

    public void confirmUI()
    {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }

        // The callback runs after the panel is cleared and destroyed, so it can open a new panel
        // that gets its own instance.
        var func = confirmFunc;
        confirmFunc = null;
        _instance = null;
        Destroy(gameObject);
        if(func != null) func(true);
    }

    public void closeUI()
    {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }

        // Same teardown order as `confirmUI`, but it reports false.
        var func = confirmFunc;
        confirmFunc = null;
        _instance = null;
        Destroy(gameObject);
        if (func != null) func(false);
    }
}
