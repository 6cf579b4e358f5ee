/*
 * Shows a short timed notice with an icon, text and an optional go-to button, queuing later
 * notices. Reset fills the view and schedules CloseTip after closeTime seconds. CloseTip either
 * deactivates the view and dequeues the next notice one second later via ShowTip, or hides the
 * view through UIViewSwitcher when the queue is empty. The static isHide flag, set by SetShowHide,
 * suppresses showing and queuing, and showing again resumes queued notices.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipGotoData
{
    public Sprite sprIcon;
    public string info = string.Empty;
    public TipGotoType tipGotoType;
    /// <summary>
    /// Seconds until the notice closes by itself.
    /// </summary>
    public int closeTime = 2;
    public bool isShowBtn = true; //是否显示 button按钮
}

/// <summary>
/// 跳转到某个 位置
/// </summary>
public class TipGoto : MonoBehaviour
{
    /// <summary>
    /// Static, so queued notices outlive any single instance.
    /// </summary>
    public static Queue<TipGotoData> queueData = new Queue<TipGotoData>();

    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Button btnGoto;
    [SerializeField]
    private GameObject objFlower999Ani;

    public static TipGoto instance = null;
    private TipGotoData tipVo;

    public static bool isHide = false;

    private void Awake()
    {
        instance = this;   
    }

    public void OnBeforeEnter()
    {
        TipGotoData tvo = UIViewPipeline.Get("TipGoto", false) as TipGotoData;
        Reset(tvo);
    }

    public void Reset(TipGotoData vo)
    {
        // While hidden, new notices are dropped and the view stays inactive.
        if (isHide) { instance.gameObject.SetActive(false); return; }

        gameObject.SetActive(true);
        // Cancels a pending CloseTip or ShowTip from the previous notice, so the new one gets its
        // full closeTime.
        CancelInvoke();
        tipVo = vo;
        txtInfo.text = tipVo.info;

        // The icon is re-enabled each time because Flower999 turns it off; with no sprite, the
        // previous one stays.
        imgIcon.gameObject.SetActive(true);
        if (tipVo.sprIcon != null)
        {
            imgIcon.sprite = tipVo.sprIcon;
            imgIcon.SetNativeSize();
        }
        btnGoto.gameObject.SetActive(tipVo.isShowBtn);

        /**
         * 一些 特效显示
         */ 
        objFlower999Ani.SetActive(false);
        txtInfo.alignment = TextAnchor.MiddleLeft;
        switch (tipVo.tipGotoType)
        {
            case TipGotoType.Flower999:
                imgIcon.gameObject.SetActive(false);
                objFlower999Ani.SetActive(true);
                txtInfo.alignment = TextAnchor.MiddleCenter;
                break;
        }

        Invoke("CloseTip", tipVo.closeTime);
    }

    private void CloseTip()
    {
        if (queueData.Count > 0)
        {
            instance.gameObject.SetActive(false);
            Invoke("ShowTip", 1);
            return;
        }

        UIViewSwitcher.LoadToState(null, "TipGoto", ViewState.Hide);
    }

    private void ShowTip()
    {
        TipGotoData vo = queueData.Dequeue();
        Reset(vo);
    }

    /// <summary>
    /// 把后面提示数据 放到队里玲士
    /// </summary>
    /// <param name="_vo"></param>
    public void EnequeueData(TipGotoData _vo)
    {
        // Notices arriving while hidden are not queued.
        if (isHide) { instance.gameObject.SetActive(false); return; }

        queueData.Enqueue(_vo);
    }

    public void OnClickGoto()
    {
        // Only PowerGoto navigates: if the target is not open, a message shows and the tip stays
        // open; every other type just closes.
        switch (tipVo.tipGotoType)
        {
            case TipGotoType.PowerGoto:         //战力查看藏宝海湾
                if (!OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾))
                {
                    DataPort.tip.ViewSys("藏宝海湾未开放");
                    return;
                }
                UISceneLoader.Create(new UISceneLoadConfig("scene_gulftreasure", true, 40f), new UISceneLoadConfig("Main", true, 40f), true,"GulfTreasure",true);
                break;
        }

        UIViewSwitcher.LoadToState(null, "TipGoto", ViewState.Hide);
        CancelInvoke();
    }
    /// <summary>
    /// 是否 显示 右下角 提示信息框
    /// </summary>
    /// <param name="_type"></param>
    public static void SetShowHide(bool _type)
    {
        // isHide is set before the instance check so later Reset and EnequeueData calls obey it
        // even with no instance yet.
        isHide = !_type;
        if (instance == null) { return; }
        if (_type)
        {
            // On showing again, queued notices resume after one second. Otherwise the current tip
            // is shown only when GulfTreasure asks for it, and hidden in all other cases.
            if (queueData.Count > 0)
            {
                instance.ExeInvoke();
            }
            else if (GulfTreasure.instance != null && GulfTreasure.instance.IsCheckShowTipGoto())
            {
                instance.gameObject.SetActive(_type);
            }
            else
            {
                UIViewSwitcher.LoadToState(null, "TipGoto", ViewState.Hide);
            }
            return;
        }

        instance.gameObject.SetActive(_type);
    }

    public void ExeInvoke()
    {
        Invoke("ShowTip", 1f);
    }

    private void OnDestroy()
    {
        CancelInvoke();
        tipVo = null;
        instance = null;
    }
}
