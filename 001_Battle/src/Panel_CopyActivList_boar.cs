/*
 * Boar variant of the chapter activity list, built the same way as Panel_CopyActivList. It has its
 * own title text and view key. When no User_copyActNum was passed through UIViewPipeline, it falls
 * back to the data DataPort.copyAct returns for chapter 4. The count label is formatted through
 * Language entry 24001, and setNum lets callers replace that label without reloading the list.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using LitJson;

public class Panel_CopyActivList_boar : MonoBehaviour 
{
    public static Panel_CopyActivList_boar single;
    [SerializeField]
    private TextMeshProUGUI txt_Title;
    [SerializeField]
    private LanguageLabel txt_num;
    [SerializeField]
    private TableView view;
    [SerializeField]
    private Cell_CopyActivInfoItem_boar cellRes;

    private List<User_copyActivity> listData;
    private User_copyActNum vo;

    private void Awake()
    {
        txt_Title.text = Language.Get(24002);
        cellRes.gameObject.SetActive(false);
        updataItemListView();
    }
    
    void Start () 
    {
        single = this;
	}

    public void OnBeforeEnter()
    {
        object o = UIViewPipeline.Get("CopyActivList_boar");
        if (o == null)
        {
            // The fallback value still has to pass the exact User_copyActNum type check below
            // before it is used.
            o = DataPort.copyAct.GetCopyNumBuyChapter(4);
            if (o == null)
            {
                return;
            }
        }
        if (o.GetType() != typeof(User_copyActNum))
        {
            return;
        }
        vo = o as User_copyActNum;
        setData();
    }

    public void OnAfterEnter()
    {
    }

    public void setData(Vo_CopySelect _vo)
    {
        if (_vo == null)
        {
            return;
        }
        updataUI();

    }

    void updataUI()
    {
        view.ReloadData();
    }

    void updataItemListView()
    {
        view.delegateNumberOfCells = delegate (TableView t)
        {
            return listData.Count;
        };
        view.delegateSizeOfIndex = delegate (TableView t, int i)
        {
            return 190;
        };
        view.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            RectTransform rt = t.DequeueReusabelCell(i);
            Cell_CopyActivInfoItem_boar item;
            if (rt == null)
            {
                item = Instantiate(cellRes);
                item.gameObject.SetActive(true);
                rt = item.GetComponent<RectTransform>();
            }
            else
            {
                item = rt.gameObject.GetComponent<Cell_CopyActivInfoItem_boar>();
            }
            // Each row gets a fresh Vo_CellCopy wrapping the entry at its index, whether the row
            // was recycled or newly made.
            item.setData(new Vo_CellCopy(listData[i]));
            return rt;
        };
    }

    public void OnClickClose()
    {
        UIViewSwitcher.SetState("CopyActivList_boar", ViewState.Hide);
    }

    void setData()
    {
        listData = DataPort.copyAct.GetCopyBuyChapterID(vo.chapter);
        // The count is inserted as the single argument of text 24001 rather than shown as a bare
        // number.
        txt_num.text = Language.Get(24001, new string[] { vo.num.ToString() });
        view.ReloadData();
    }

    public void setNum(int num)
    {
        // This changes only the label; vo.num and listData keep their values until the next
        // setData.
        txt_num.text = Language.Get(24001, new string[] { num.ToString() });
    }

    private void OnDestroy()
    {
        single = null;
    }
}
