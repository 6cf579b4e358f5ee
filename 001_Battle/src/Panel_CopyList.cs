/*
 * Lists the stages of one chapter for one copy type (main, elite or hard) and feeds that chapter
 * to the chest. On entry, OnBeforeEnter takes a Vo_CopySelect from the pipeline. setData(_vo) then
 * picks the chapter, and updataUI picks the type, falling back to main with a tip when the chapter
 * has no stages of the wanted type. Each type handler sets currType, rebuilds and sorts listData
 * from DataPort.copy, and passes the chapter to copyBox. infoType selects what every row shows, so
 * the info tabs only change it and reload the table; user data changes also reload the rows.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_CopyList : MonoBehaviour
{
    public static Panel_CopyList single;

    [SerializeField]
    TableView view;
    [SerializeField]
    Cell_CopyInfoItem cellRes;
    [SerializeField]
    CopyBox copyBox;
    public Vo_CopySelect selectVo;

    private List<Vo_CellCopy> listData;
    private int currType = 1;
    private int chapterID = 1;
    [SerializeField]
    TextMeshProUGUI txt_CopyName;
    private bool isOpenElite;
    /// <summary>
    /// 0:基本信息，1:掉落信息，2组队奖励
    /// </summary>
    private int infoType = 0;
    private void Awake()
    {
        cellRes.gameObject.SetActive(false);
        updataItemView();
        // Unsubscribed in OnDestroy; without that, user updates would still call into the
        // destroyed panel.
        DataPort.user.onValueChanged += updataInfo;
    }
    private void updataInfo(User obj)
    {
        // Skips the reload before any list is built or when the chapter had no stages.
        if (listData != null && listData.Count > 0)
        {
            view.ReloadData(-2);
        }
    }
    private void Start()
    {
        single = this;
        //进入关卡开启引导
        Teach.StepNext(3, -1);
    }
    public void OnBeforeEnter()
    {
        Vo_CopySelect _vo;
        #region 走主界面开启
        if (CopySelectMapV2.single) CopySelectMapV2.single.onUISetEffShow(false);
        object obj = UIViewPipeline.Get(nameof(Panel_CopyList));
        if (obj == null) return;
        // The exact type is compared, so a subclass of Vo_CopySelect is ignored, as is any other
        // object.
        if (obj.GetType() != typeof(Vo_CopySelect)) return;
        _vo = obj as Vo_CopySelect;
        setData(_vo);
        #endregion
    }
    public void OnBeforeOut()
    {
        copyBox.gameObject.SetActive(false);
    }
    public void OnAfterEnter()
    {
        copyBox.gameObject.SetActive(true);
        if(!TeachStepManage.IsTeach())
        {
            openReadFight(listData);
        }
    }
    /// <summary>
    /// 外部
    /// </summary>
    /// <param name="_vo"></param>
    public void setData(Vo_CopySelect _vo)
    {
        if (_vo == null) return;
        chapterID = _vo.chapterID;
        // An order chapter takes precedence over the plain one unless it is -1: chapterID 2 with
        // id_chapter 5 shows chapter 5, and with -1 it stays 2.
        if (_vo.orderVo != null)
        {
            if (_vo.orderVo.id_chapter != -1)
            {
                chapterID = _vo.orderVo.id_chapter;
            }
        }
        selectVo = _vo;
        infoType = 0;
        updataUI();
    }
    /// <summary>
    /// 内部
    /// </summary>
    private void updataUI()
    {

        // Without orderVo, typePass chooses the tab, and any value other than elite or hard goes
        // to main. With orderVo, partType chooses, and a value matching none of the three types
        // runs no handler, so the list and chest stay as they were.
        if (selectVo.orderVo == null)
        {
            //外部调用固定到主/精英/炼狱
            if (selectVo.typePass == Base_copy.TYPE_ELITE)
            {
                if (!hasOpen(Base_copy.TYPE_ELITE))
                {
                    DataPort.tip.ViewSys(Language.Get(43016), false);
                    OnClickMain();
                }
                else
                {
                    OnClickElite();
                }
            }
            else if (selectVo.typePass == Base_copy.TYPE_HARD)
            {
                if (!hasOpen(Base_copy.TYPE_HARD))
                {
                    DataPort.tip.ViewSys(Language.Get(43017), false);
                    OnClickMain();
                }
                else
                {
                    OnClickHard();
                }
            }
            else
            {
                OnClickMain();
            }
        }
        else
        {
            //外部调用 走队列到主/精英/炼狱
            if (selectVo.orderVo.partType == Base_copy.TYPE_MAIN)
            {
                OnClickMain();
            }
            else if (selectVo.orderVo.partType == Base_copy.TYPE_ELITE)
            {
                if (!hasOpen(Base_copy.TYPE_ELITE))
                {
                    DataPort.tip.ViewSys(Language.Get(43016), false);
                    OnClickMain();
                }
                else
                {
                    OnClickElite();
                }
            }
            else if (selectVo.orderVo.partType == Base_copy.TYPE_HARD)
            {
                if (!hasOpen(Base_copy.TYPE_HARD))
                {
                    DataPort.tip.ViewSys(Language.Get(43017), false);
                    OnClickMain();
                }
                else
                {
                    OnClickHard();
                }
            }
        }
    }

    private void updataItemView()
    {
        view.delegateNumberOfCells = (t) => {
            return listData.Count;
        };
        view.delegateSizeOfIndex = (t, i) => {
            return 187;
        };
        view.delegateTransformOfIndex = (t, i) => {
            RectTransform tran = t.DequeueReusabelCell(i);
            Cell_CopyInfoItem cell;
            if (tran == null)
            {
                cell = Instantiate(cellRes);
                cell.gameObject.SetActive(true);
                tran = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = tran.gameObject.GetComponent<Cell_CopyInfoItem>();
            }
            // Rows read infoType when they are drawn, which is why the info tabs only need a
            // ReloadData.
            cell.setData(listData[i], infoType);
            return tran;
        };
        // Set only here, in Awake, from the tutorial state at that moment.
        view.enabled = !TeachStepManage.IsTeach();
    }
    private void openReadFight(List<Vo_CellCopy> _list)
    {
    }
    //=======按钮回调
    public void OnClickMain()
    {
        funcClickMain();
    }
    public void OnClickElite()
    {
        WeakTip.NextStep("copyelitebtn", false);
        funcClickElite();
    }
    public void OnClickHard()
    {
        funcClickHard();
    }
    public void OnClickClose()
    {
        WeakTip.NextStep("XXOOa", false);
        UIViewSwitcher.SetState(nameof(Panel_CopyList), ViewState.Hide);
        if (CopySelectMapV2.single) CopySelectMapV2.single.onUISetEffShow(true);
    }
    public void OnClickInfo()
    {
        WeakTip.NextStep("XXOOa", false);
        infoType = 0;
        view.ReloadData(-2);
    }
    public void OnClickMission()
    {
        WeakTip.NextStep("XXOOa", false);
        infoType = 1;
        view.ReloadData(-2);
    }
    public void OnClickAward()
    {
        WeakTip.NextStep("XXOOa", false);
        infoType = 2;
        view.ReloadData(-2);
    }
    //外部调用
    public static void showPanel(GameObject _parent)
    {
        UIViewSwitcher.LoadToState(MainController.ContainerNormal.transform, "CopySelect", ViewState.Show, null);
        single.selectVo = null;
    }
    public void cellCallBack(bool isShow)
    {

    }
    /// <summary>
    /// Open
    /// </summary>
    private void funcClickMain()
    {
        // currType is set before setData because the filter reads it.
        currType = Base_copy.TYPE_MAIN;
        setData();
        // The chest reads the chapterID field, so an order chapter override reaches it.
        copyBox.setData(chapterID, Base_copy.TYPE_MAIN);
    }
    private void funcClickElite()
    {
        currType = Base_copy.TYPE_ELITE;
        setData();
        copyBox.setData(chapterID, Base_copy.TYPE_ELITE);
    }
    private void funcClickHard()
    {
        currType = Base_copy.TYPE_HARD;
        setData();
        copyBox.setData(chapterID, Base_copy.TYPE_HARD);
    }
    /// <summary>
    /// 刷新
    /// </summary>
    private void setData()
    {
        // The same list object is reused and cleared, so the table delegates always read the
        // current contents.
        if (listData == null)
            listData = new List<Vo_CellCopy>();
        listData.Clear();
        List<User_copy> arr = DataPort.copy.GetCopyAll();
        for (int i = 0; i < arr.Count; i++)
        {
            //按类型筛选
            if (arr[i].chapter == chapterID && arr[i].copyType == currType)
            {
                // Entries without base data are skipped, but hasOpen does not skip them, so a type
                // can pass hasOpen and still end here with an empty list.
                if (arr[i].baseData == null) continue;
                listData.Add(new Vo_CellCopy(arr[i]));
            }
        }
        //提示未开
        if (listData.Count == 0)
        {
            DataPort.tip.ViewSys(Language.Get(43018), false);
            // Returns before the title update, so txt_CopyName keeps the previous chapter's name.
            view.ReloadData(TeachStepManage.IsTeach() ? -2 : -1);
            return;
        }
        softPass(listData);
        // After the descending sort, the last entry has the lowest pass, and its chapterName
        // becomes the title.
        txt_CopyName.text = listData[listData.Count - 1].dataBase.chapterName;
        view.ReloadData(TeachStepManage.IsTeach() ? -2 : -1);
    }
    //是否存在该章节数据
    private bool hasOpen(int _type)
    {
        List<User_copy> arr = DataPort.copy.GetCopyAll();
        for (int i = 0; i < arr.Count; i++)
        {
            //按类型筛选
            if (arr[i].chapter == chapterID && arr[i].copyType == _type)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Bubble sort by dataBase.pass, highest first; the strict &lt; keeps equal passes in their
    /// order. For example, [1,3,2] becomes [3,1,2] at i=0 (swap at j=1), then [3,2,1] at i=1 (swap
    /// at j=2).
    /// </summary>
    private void softPass(List<Vo_CellCopy> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = list.Count - 1; j > i; j--)
            {
                if (list[j - 1].dataBase.pass < list[j].dataBase.pass)
                {
                    Vo_CellCopy temp;

                    temp = list[j - 1];
                    list[j - 1] = list[j];
                    list[j] = temp;
                }
            }
        }
    }
    /// <summary>
    /// single is static, so this does nothing until some instance has run Start.
    /// </summary>
    public void setShow(bool isShow)
    {
        if (single == null)
        {
            return;
        }
        else
        {
            gameObject.SetActive(isShow);
        }
    }
    private void OnDestroy()
    {
        DataPort.user.onValueChanged -= updataInfo;
        // Each User_copy is asked to clear its base data when the panel goes away; while a copy's
        // baseData is null, setData leaves that copy out.
        single = null;
        List<User_copy> arr = DataPort.copy.GetCopyAll();
        for (int i = 0; i < arr.Count; i++)
        {
            arr[i].clearBaseData();
        }
    }
}
