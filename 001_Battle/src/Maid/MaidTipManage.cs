/*
 * Opens the maid tip views. The static instance is set in Awake and cleared in OnDestroy, so
 * PanelMaidOut can reach it only while this object is alive. The log, outing and collect views
 * load on the front canvas, and the property view loads under tipCont. ShowKill fetches the
 * target's data from the server before it opens its view.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using System;
using LitJson;

namespace Maid
{
    /// <summary>
    /// Carries the callback that PanelMaidOut sets to refresh the friend list after a one-key
    /// outing.
    /// </summary>
    public class MaidTipOutVo
    {
        public System.Action OnMaidOneKeyOut;
    }




    /// <summary>
    /// 女仆,tip管理
    /// </summary>
    public class MaidTipManage : MonoBehaviour
    {
        // 使用 SerializeField 特性来显示/设置这些字段到 Inspector 中
        [SerializeField]
        private Transform tipCont;
        public static MaidTipManage instance;
        // Use this for initialization
        void Awake()
        {
            instance = this;
        }

        /** 记录 */
        public void ShowLog(object data)
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "MaidTipLog", ViewState.Show, data, true, false, true);
        }

        /** 一键外出 */
        public void ShowOut(object data)
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "MaidTipOut", ViewState.Show, data, true, false, true);
        }

        /** 外出领取 */
        public void ShowOutGet(object data)
        {
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "MaidTipOutGet", ViewState.Show, data, true, false, true);
        }

        /** 女仆详情tip */
        public void ShowProperty(object data)
        {
            UIViewSwitcher.LoadToState(tipCont, "MaidTipProperty", ViewState.Show, data, true, false, true);
        }

        /** 女仆打劫tip */
        public void ShowKill(int ouid)
        {
            JsonData json = new JsonData();
            json["ouid"] = ouid;
            // The raid view opens only after the reply arrives. The target id and the reply travel
            // together in a TipKillVo, which MaidTipKill.OnBeforEnter reads back.
            SocketController.api("Maid.SnatchMaid", json, (JsonData data) =>
            {
                TipKillVo vo = new TipKillVo(ouid, data);
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "MaidTipKill", ViewState.Show, vo, true, false, true);
            });
        }
        void OnDestroy()
        {
            instance = null;
        }

    }
}
