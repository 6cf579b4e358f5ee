/*
 * Detail panel for one mail, opened and closed through DisplayDetailPanel, which clears the three
 * button listeners and stores the MailItem, then either fills the panel or tears down its images
 * and hides it. SetContent picks the buttons by mail status: a READ mail can only be deleted, an
 * unread mail with prizes can only be claimed, and one without prizes can only be deleted; it then
 * rebuilds the title, text and prize cells. Claim and delete go through DataPort.mail, and their
 * replies set the status, update DataPort's copy, sort it, refresh the list item and, on deletion,
 * close the panel. Update refreshes the remaining-time line about once a second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening.Core;
using LitJson;

namespace Mail.Script
{
    public class MailDetail : MonoBehaviour
        , IPointerClickHandler
    {
        /// <summary>
        /// The list view; OnclickGetBtn calls its OnGetAwards after a claim.
        /// </summary>
        [SerializeField] private Mail mail;
        [SerializeField] private TMPro.TextMeshProUGUI txt_Content;
        [SerializeField] private Text txt_Title;
        [SerializeField] private Button Btn_GetMail;
        [SerializeField] private Button Btn_Del;
        [SerializeField] private Button Btn_Close;
        [SerializeField] private Transform prizeVessel;  //奖品容器

        /// <summary>
        /// Fetched on the first DisplayDetailPanel call.
        /// </summary>
        CanvasGroup m_detailCanvasGroup;        //邮件详情组件
        /// <summary>
        /// The item whose mail is shown; deleteMail sets it to null when it closes the panel.
        /// </summary>
        MailItem m_mailitem;                    //打开的邮件

        [SerializeField] private Text txt_Time;
        
        private bool _status = false;

        [SerializeField] private GameObject cellParent;

        /// <summary>
        /// Prize cell objects cloned from cellParent under prizeVessel, destroyed and rebuilt
        /// whenever SetContent fills the content.
        /// </summary>
        List<GameObject> listCell = new List<GameObject>();

        /// <summary>
        /// removeImageList destroys each entry's parent object and then replaces the list.
        /// </summary>
        private List<Image> ImageList = new List<Image>();

        [SerializeField] private GameObject btnUrl;

        private void Awake()
        {
            // Starts blank, so no template text shows before a mail is opened.
            txt_Time.text = txt_Content.text = txt_Title.text =  string.Empty;
        }

        public void onClickClose()
        {
            DisplayDetailPanel(false, m_mailitem);
        }
        /// <summary>
        /// 显示邮件详情
        /// </summary>
        /// <param name="status"></param>
        /// <param name="mailitem"></param>
        public void DisplayDetailPanel(bool status, MailItem mailitem = null)
        {
            // Cleared on every open and close, so the listeners SetContent adds do not pile up
            // across mails.
            Btn_Del.onClick.RemoveAllListeners();
            Btn_Close.onClick.RemoveAllListeners();
            Btn_GetMail.onClick.RemoveAllListeners();
            m_mailitem = mailitem;
            if (m_detailCanvasGroup == null)
                m_detailCanvasGroup = transform.GetComponent<CanvasGroup>();
            if (status)
            {
                transform.gameObject.SetActive(true);
                SetContent();
            }
            else
            {
                removeImageList();
                transform.gameObject.SetActive(false);
            }
            // Runs in both branches; with a null item it blanks the time text.
            setTxtInfo();
        }
        private void removeImageList()
        {
            for (int i = 0; i < ImageList.Count; i++)
            {
                Singleton.Instance.func.remove_QualityAndImage(ImageList[i]);
                GameObject.Destroy(ImageList[i].transform.parent.gameObject);
            }
            ImageList = new List<Image>();
        }
        /// <summary>
        /// 设置邮件详情界面
        /// </summary>
        private void SetContent(bool isSetStatus = false)
        {
            // The link button needs a url longer than one character; a null, empty or
            // one-character url hides it.
            if (m_mailitem.UserMail.url != null && m_mailitem.UserMail.url.Length > 1)
            {
                btnUrl.gameObject.SetActive(true);
            }
            else
            {
                btnUrl.gameObject.SetActive(false);
            }
            Btn_Close.onClick.AddListener(() => DisplayDetailPanel(false, m_mailitem));
            // A READ mail only allows deleting, and its prize area is hidden.
            if (m_mailitem.UserMail.status == (int)ENUM_MAIL_STATUS.READ)
            {

                Btn_Del.interactable = true;
                Func.SetGrey(Btn_Del.gameObject, false);
                Btn_GetMail.interactable = false;
                Func.SetGrey(Btn_GetMail.gameObject, true);

                Btn_Del.onClick.AddListener(() =>
                {
                    // Checks the status again at click time; if it is no longer READ, the click
                    // removes the delete listeners instead of deleting.
                    if (m_mailitem.UserMail.status == (int)ENUM_MAIL_STATUS.READ)
                    {
                        Del();
                    }
                    else
                    {
                        Btn_Del.onClick.RemoveAllListeners();
                    }
                });
                prizeVessel.parent.gameObject.SetActive(false);

            }
            else if (m_mailitem.UserMail.status == 0)
            {
                // An unread mail with prizes must be claimed before it can be deleted; one with an
                // empty prize string can be deleted at once.
                if (m_mailitem.UserMail.prizes != string.Empty)
                {
                    Btn_Del.interactable = false;
                    Func.SetGrey(Btn_Del.gameObject, true);
                    Btn_GetMail.interactable = true;
                    Func.SetGrey(Btn_GetMail.gameObject, false);
                    Btn_GetMail.onClick.AddListener(() => OnclickGetBtn());
                }
                else
                {
                    Btn_GetMail.interactable = false;
                    Func.SetGrey(Btn_GetMail.gameObject, true);
                    Btn_Del.interactable = true;
                    Func.SetGrey(Btn_Del.gameObject, false);
                    Btn_Del.onClick.AddListener(() => Del());
                }
                prizeVessel.parent.gameObject.SetActive(true);
            }
            // With isSetStatus true, as after a claim, only the buttons change and the text and
            // prize cells stay.
            if (!isSetStatus)
            {
                txt_Content.text = m_mailitem.UserMail.content.ToString();
                // A title over 12 characters is cut to its first 12 plus "...", so a 15-character
                // title loses its last 3.
                if (m_mailitem.UserMail.title.Length > 12)
                {
                    txt_Title.text = m_mailitem.UserMail.title.Substring(0, 12) + "...";
                }
                else
                {
                    txt_Title.text = m_mailitem.UserMail.title.ToString();
                }

                removeImageList();

                // Old cells drop the click handler and are cleared before they are destroyed.
                if (listCell.Count > 0)
                {
                    for (int j = 0; j < listCell.Count; j++)
                    {
                        listCell[j].GetComponentInChildren<CommonCell>().onPointerClick -= onClickIcon;
                        listCell[j].GetComponentInChildren<CommonCell>().Clear();
                        GameObject.Destroy(listCell[j]);
                    }
                    listCell.Clear();
                }

                int index = 0;

                // Prizes are a comma list, and each non-empty piece becomes one cell, so "a,b"
                // gives two cells.
                string[] str = m_mailitem.UserMail.prizes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                CommonCell _cell;
                for (index = 0; index < str.Length; index++)
                {
                    // listCell is empty at this point, so each prize gets a fresh clone.
                    if (listCell.Count <= index)
                    {
                        var item = GameObject.Instantiate(cellParent);
                        item.gameObject.SetActive(true);
                        item.transform.SetParent(prizeVessel.transform, false);
                        _cell = CommonCell.Create(item.transform);
                        _cell.Data = new CommonCellData(str[index], 0);
                        listCell.Add(item);
                    }
                    else
                    {
                        _cell = listCell[index].GetComponentInChildren<CommonCell>();
                        GameObject.Destroy(listCell[index]);
                    }
                }

                // Hides any cells beyond the number of prizes.
                for (int j = listCell.Count; index < j; index++)
                {
                    listCell[index].gameObject.SetActive(false);
                }
                RectTransform rect = prizeVessel.GetComponent<RectTransform>();
                // Puts the prize row back at x 500 and keeps its y and z.
                rect.anchoredPosition3D = new Vector3(500, rect.anchoredPosition3D.y, rect.anchoredPosition3D.z);
            }
        }

        public void OnClickUrl()
        {
            Application.OpenURL(m_mailitem.UserMail.url);
        }
        
        /// <summary>
        /// Opens the full tip for the cell's original prize data.
        /// </summary>
        private void onClickIcon(CommonCell _cell)
        {
            DataPort.tip.ShowTipAll(_cell.Data.originData);
        }

        float t = 0;
        void Update()
        {
            // Ticks only while the time label is active; t sums frame times, and once it passes 1
            // it resets to 0, dropping the surplus, and refreshes the text.
            if (txt_Time.gameObject.activeSelf)
            {
                t += Time.deltaTime;
                if (t > 1)
                {
                    t = 0;
                    if (txt_Time != null && m_mailitem != null)
                    {
                        setTxtInfo();
                    }
                }
            }
        }

        private void setTxtInfo()
        {
            if (txt_Time != null && m_mailitem != null)
            {
                // The remaining value is endtime minus the server time, passed through its string
                // form; an endtime of 5000 and a server time of 1400 give 3600 for dateFormat.
                int _time =int.Parse( (m_mailitem.UserMail.endtime - Singleton.Instance.curServerTime).ToString());
                txt_Time.text = Language.Get(35003) + Func.dateFormat("xx:xx:xx", _time);
            }
            else
            {
                txt_Time.text = string.Empty;
            }
        }

        /// <summary>
        /// 点击获取按钮
        /// </summary>
        private void OnclickGetBtn()
        {
            Action<JsonData> callBack = j =>
            {
                // Acts only when both reason and awards are present; success needs reason 1 and
                // awards.ok 1, and a value that does not parse counts as 0.
                if (j.Keys.Contains("reason") && j.Keys.Contains("awards"))
                {
                    int _a;
                    int.TryParse(j["reason"].ToString(), out _a);
                    int _b;
                    int.TryParse(j["awards"]["ok"].ToString(), out _b);
                    if (_a == 1 && _b == 1)
                    {
                        m_mailitem.UserMail.status = (int)ENUM_MAIL_STATUS.READ;
                        DataPort.mail.UpdataStatus(new string[] { m_mailitem.UserMail.id.ToString() }, (int)ENUM_MAIL_STATUS.READ);
                        // Only the buttons are refreshed; the prize cells and text stay.
                        SetContent(true);
                        DataPort.mail.sortUserMailList();
                        if (m_mailitem != null)
                        {
                            // Refreshes the list item with this panel as its detail panel.
                            m_mailitem.SetContent(m_mailitem.UserMail, this, true);
                        }
                        if (j.Keys.Contains("addWards"))
                        {
                            DataPort.tip.ViewAwardList(j["addWards"].ToString());
                        }
                        mail.OnGetAwards();
                    }
                    // Checked outside the success test, so deleteMails in the reply deletes this
                    // mail even when the claim did not succeed.
                    if (j.Keys.Contains("deleteMails"))
                    {
                        deleteMail();
                    }
                }
            };
            DataPort.mail.GetMailPrize(m_mailitem.UserMail.id, callBack);
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void Del()
        {
            // onDeleteCB treats the mere presence of a reason key as a deletion, whatever its
            // value.
            DataPort.mail.DelMail(m_mailitem.UserMail.id,onDeleteCB);
        }

        private void onDeleteCB(JsonData j)
        {
            if (j.Keys.Contains("reason"))
            {
                deleteMail();
            }
        }

        /// <summary>
        /// 删除邮件
        /// </summary>
        private void deleteMail()
        {
            // Marks the mail deleted locally and in DataPort, sorts the list, detaches the item
            // from this panel and closes with no item, which also blanks the time.
            m_mailitem.UserMail.status = (int)ENUM_MAIL_STATUS.DELECT;
            DataPort.mail.UpdataStatus(new string[] { m_mailitem.UserMail.id.ToString() }, (int)ENUM_MAIL_STATUS.DELECT);
            DataPort.mail.sortUserMailList();
            m_mailitem.SetContent(m_mailitem.UserMail,null);
            DisplayDetailPanel(false, null);
        }
        
        /// <summary>
        /// c销毁自己
        /// </summary>
        public void DestroyThis()
        {
            Destroy(gameObject);
        }
        private void OnDestroy()
        {
            if (listCell != null)
            {
                // The panel is already inactive as it goes (and the detail may have been closed before), so
                // the cells are looked up among inactive objects too.
                for (int i = 0; i < listCell.Count; i++)
                {
                    listCell[i].GetComponentInChildren<CommonCell>(true).onPointerClick -= onClickIcon;
                    listCell[i].GetComponentInChildren<CommonCell>(true).Clear();
                    Destroy(listCell[i]);
                }
                listCell.Clear();
            }
            if (gameObject!=null)
            Destroy(gameObject);
        }

        public void OnPointerClick(PointerEventData data)
        {
            // Any click on the panel itself closes it and keeps the current item.
            DisplayDetailPanel(false, m_mailitem);
        }
    }
}
