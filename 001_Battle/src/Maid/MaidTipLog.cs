/*
 * Shows the raid log list. Each time the view is shown, it hides the template cell, shows a
 * loading text and requests Maid.SnatchLog. The reply callback reads the log list from
 * DataPort.maid rather than the reply, switches the empty-list text, and reloads the list, which
 * fills each row through CellMaidLogRes.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;
namespace Maid
{
    /// <summary>
    /// 女仆 - 记录 tip
    /// </summary>
    public class MaidTipLog : DataListController<User_maidSnatchLog>
    {
        // 使用 SerializeField 特性来显示/设置这些字段到 Inspector 中
        [SerializeField]
        private UnityEngine.GameObject resCell;

        [SerializeField]
        private UnityEngine.UI.Text noLogTip;

        // Use this for initialization
        void Start()
        {

        }

        protected override void OnBeforeShow()
        {
            this.resCell.gameObject.SetActive(false);
            toGetData();
        }

        private void toGetData()
        {
            noLogTip.text = Language.Get("mailKill1");
            noLogTip.gameObject.SetActive(true);
            // back ignores the reply body and reads the stored log from DataPort.maid.
            SocketController.api("Maid.SnatchLog", new JsonData(), back);
        }

        private void back(JsonData obj)
        {

            dataList = DataPort.maid.GetDataAllLog();
            // With a null or empty list, the loading text is swapped for the empty-log text.
            if (dataList == null || dataList.Count == 0)
            {
                noLogTip.text = Language.Get("mailKill2");
                noLogTip.gameObject.SetActive(true);
            }
            else
            {
                noLogTip.gameObject.SetActive(false);
            }

            Reload();
        }

        /// <summary>
        /// i indexes dataList, and each row prefab must carry a CellMaidLogRes.
        /// </summary>
        protected override void OnUpdateCell(RectTransform cell, int i)
        {
            CellMaidLogRes res = cell.GetComponent<CellMaidLogRes>();
            res.setData(dataList[i]);
        }

        public void OnClickClose()
        {
            UIViewSwitcher.SetState("MaidTipLog", ViewState.Hide);
        }
    }
}
