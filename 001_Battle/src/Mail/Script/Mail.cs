/*
 * Builds the mail list: Start asks DataPort for the mails, and once they arrive it sorts them,
 * spawns one MailItem per mail not marked deleted and wires the one-key claim button. All items
 * share the one MailDetail panel and report back through chkOneKeyButtonStatus when they close.
 * OneKeyGet sends a single request and applies the reply: it shows the awards, marks deleted
 * mails, marks the returned ids as read and refreshes their items, then checks the button again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using DG.Tweening.Core;
using LitJson;

namespace Mail.Script
{
    public class Mail : MonoBehaviour
    {
        [SerializeField] private RectTransform m_content;
        [SerializeField] private GameObject m_Prefab_MailItem;
        [SerializeField] private Button Btn_Back;                         //返回按钮
        [SerializeField] private Button Btn_OneKeyGet;                      //一键领取按钮
        /// <summary>
        /// Must carry a MailDetail component; ListPaneContent reads it from here.
        /// </summary>
        public RectTransform m_MailDetailPanel;    //邮件详情面板
        /// <summary>
        /// Items in creation order; deleted mails get no item, so positions here need not match
        /// user_mail.
        /// </summary>
        private List<MailItem> m_MailItemList = new List<MailItem>();//item的List
        private MailDetail m_MailDetail;                        //邮件详情的类
        private Coroutine m_coroutine = null;                //协程变量

        /// <summary>
        /// Walks user_mail once across setCell calls; when it reaches len, isDisplay turns false
        /// and setCell does nothing more.
        /// </summary>
        private int index = 0;  //索引
        private int len = 0;    //长度
        private bool isDisplay = false;           //是否显示

        private bool isOneKey = false;

        protected void Reset()
        {
           
        }

        void Start()
        {
            // initUI runs as the callback once the mails are fetched.
            DataPort.mail.GetMails(initUI, true);
        }
        void initUI()
        {
            ListPaneContent();
        }


        /// <summary>
        /// 刷新界面
        /// </summary>
        private void ListPaneContent()
        {
            DataPort.mail.sortUserMailList();
            m_MailDetail = m_MailDetailPanel.GetComponent<MailDetail>();
            Btn_OneKeyGet.onClick.AddListener(() => OneKeyGet());


            OnGetAwards();

            len = DataPort.mail.user_mail.Count;
            // With no mails isDisplay stays false, and the loop below does nothing.
            if (len > 0)
                isDisplay = true;
            chkOneKeyButtonStatus();
            // setCell runs len times, each call handling the user_mail entry at index and then
            // advancing it.
            for (int i = 0; i < len; i++)
            {
                setCell();
            }
        }
        /// <summary>
        /// 检测一键领取按钮
        /// </summary>
        private void chkOneKeyButtonStatus()
        {
            // Set true at the first mail with status 0; only then is the button enabled.
            bool hasNoNotReadMail = false;
            for (int i = 0, max = DataPort.mail.user_mail.Count; i < max; i++)
            {
                if (DataPort.mail.user_mail[i].status == 0)
                {
                    hasNoNotReadMail = true;
                    break;
                }
            }
            if (!hasNoNotReadMail)
            {
                // isOneKey mirrors the button state, so OneKeyGet also refuses when the button is
                // greyed.
                isOneKey = false;
                Btn_OneKeyGet.interactable = false;
                Func.SetGrey(Btn_OneKeyGet.gameObject, true);
            }
            else
            {
                isOneKey = true;
                Btn_OneKeyGet.interactable = true;
                Func.SetGrey(Btn_OneKeyGet.gameObject, false);
            }
        }
        public void OnClickBack()
        {
            MainController.CloseUI("Mail", false);
        }

        /// <summary>
        /// 领取邮件的回调
        /// </summary>
        public void OnGetAwards()
        {
            bool available = DataPort.mail.Available();
        }

        /// <summary>
        /// 设置Cell
        /// </summary>
        private void setCell()
        {
            if (isDisplay && index < len)
            {
                // A deleted mail gets no item, but index still advances.
                if (DataPort.mail.user_mail[index].status != (int)ENUM_MAIL_STATUS.DELECT)
                {
                    GameObject o1 = GameObject.Instantiate(m_Prefab_MailItem) as GameObject;
                    o1.name = "new Mail Item " + DataPort.mail.user_mail[index].mid;
                    o1.transform.SetParent(m_content, false);
                    o1.SetActive(true);

                    MailItem item = o1.GetComponent<MailItem>();
                    m_MailItemList.Add(item);
                    if (item != null)
                    {
                        // The item calls chkOneKeyButtonStatus when it closes, so the button
                        // follows single claims.
                        item.SetCloseCallBack(chkOneKeyButtonStatus);
                        item.SetContent(DataPort.mail.user_mail[index], m_MailDetail);
                        item.show();
                    }
                }
                index++;
                if (index == len)
                {
                    isDisplay = false;
                }
            }
        }
        /// <summary>
        /// 一键获取
        /// </summary>
        private void OneKeyGet()
        {
            if (!isOneKey)
            {
                return;
            }
            Action<JsonData> callBack = j =>
            {
                Debug.Log("j.json:" + j.ToJson());
                // Each reply key is optional and handled on its own: awards, then deletions, then
                // read ids.
                if (j.Keys.Contains("addWards"))
                {
                    MonoBehaviour.print(j["addWards"].ToString());
                    DataPort.tip.ViewAwardList(j["addWards"].ToString());
                }
                if (j.Keys.Contains("deleteMails"))
                {
                    deleteMail(j["deleteMails"]);
                }
                if (j.Keys.Contains("ids"))
                {
                    int max = m_MailItemList.Count;
                    // ids arrive as a comma list with empty pieces dropped, so "3,,5," gives "3"
                    // and "5".
                    var ids = j["ids"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (ids.Length > 0)
                    {
                        DataPort.mail.UpdataStatus(ids, (int)ENUM_MAIL_STATUS.READ);
                    }

                    for (int i = 0; i < max; i++)
                    {
                        // Compares each shown item's id as a string against the reply ids; items
                        // not listed stay as they are.
                        if (Array.IndexOf(ids, m_MailItemList[i].UserMail.id.ToString()) != -1)
                        {
                            m_MailItemList[i].SetContent(m_MailItemList[i].UserMail, m_MailDetail, true);
                        }
                    }
                }
                OnGetAwards();
                chkOneKeyButtonStatus();
            };
            DataPort.mail.OneKeyGetMail(callBack);
        }
        
        /// <summary>
        /// 删除邮件
        /// </summary>
        /// <param name="obj"></param>
        private void deleteMail(JsonData obj)
        {

            // A deleteMails value that is not an array is skipped, but the list is still sorted
            // again.
            if (obj.IsArray)
            {
                for (int a = 0; a < obj.Count; a++)
                {
                    for (int i = 0; i < m_MailItemList.Count; i++)
                    {

                        // Every reply entry is checked against every item; each match is marked
                        // deleted both on the item and in DataPort, and is shown with no detail
                        // panel.
                        if (m_MailItemList[i].UserMail.id == (int)obj[a]["id"])
                        {
                            m_MailItemList[i].UserMail.status = (int)ENUM_MAIL_STATUS.DELECT;
                            DataPort.mail.UpdataStatus(new string[] { m_MailItemList[i].UserMail.id.ToString() }, (int)ENUM_MAIL_STATUS.DELECT);
                            m_MailItemList[i].SetContent(m_MailItemList[i].UserMail, null);
                        }
                    }
                }
            }
            // Sorts DataPort's list again after the status changes; the items on screen keep their
            // order.
            DataPort.mail.sortUserMailList();
        }

        /// <summary>
        /// 销毁自身
        /// </summary>
        public void DestroyThis()
        {
            // m_coroutine stays null unless a coroutine was stored, so this only stops one that
            // was started.
            if (m_coroutine != null)
                StopCoroutine(m_coroutine);
            Destroy(gameObject);
        }

        protected void OnDestroy()
        {
            DestroyThis();
        }
    }
}
