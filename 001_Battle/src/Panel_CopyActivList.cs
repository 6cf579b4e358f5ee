/*
 * Shows the copy activities of one chapter in a TableView. Awake hides the cell template and wires
 * the table delegates. The delegates read the listData field, so they always see the list that
 * setData last assigned. OnBeforeEnter takes a User_copyActNum passed through UIViewPipeline under
 * "CopyActivList". The private setData then loads that chapter's entries from DataPort.copyAct,
 * shows the count and reloads the table. Start publishes the static single and OnDestroy clears
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class Panel_CopyActivList : MonoBehaviour
{
    public static Panel_CopyActivList single;
    [SerializeField]
    private TextMeshProUGUI txt_Title;
    [SerializeField]
    private LanguageLabel txt_num;
    [SerializeField]
    private TableView view;
    [SerializeField]
    private Cell_CopyActivInfoItem cellRes;

    private List<User_copyActivity> listData;
    private User_copyActNum vo;

    private void Awake()
    {
        txt_Title.text = Language.Get(43005);
        cellRes.gameObject.SetActive(false);
        updataItemListView();
    }

    void Start()
    {
        single = this;
    }

    public void OnBeforeEnter()
    {
        object o = UIViewPipeline.Get("CopyActivList");
		if (o == null)
		{
			return;
		}
        // The exact-type check rejects anything else stored under this key, including derived
        // types, and leaves the panel unchanged.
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

    /// <summary>
    /// The argument is only checked for null; a non-null value just reloads the table with the
    /// current listData.
    /// </summary>
    public void setData(Vo_CopySelect _vo)
    {
        if (_vo == null)
        {
            return;
        }
        updataUI();

    }

    public void updataUI()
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
            // Every row uses the same fixed height of 190.
            return 190;
        };
        view.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            // The table hands back a recycled row when it has one. Otherwise a new copy of the
            // template is made and activated, because the template itself was deactivated in
            // Awake.
            RectTransform rt = t.DequeueReusabelCell(i);
            Cell_CopyActivInfoItem item;
            if (rt == null)
            {
                item = Instantiate(cellRes);
                item.gameObject.SetActive(true);
                rt = item.GetComponent<RectTransform>();
            }
            else
            {
                item = rt.gameObject.GetComponent<Cell_CopyActivInfoItem>();
            }
            item.setData(new Vo_CellCopy(listData[i]));
            return rt;
        };
    }

    public void OnClickClose()
    {
        UIViewSwitcher.SetState("CopyActivList", ViewState.Hide, null, true, false, true);
    }

    void setData()
    {
        listData = DataPort.copyAct.GetCopyBuyChapterID(vo.chapter);
        txt_num.text = vo.num.ToString();
        view.ReloadData();
    }
    private void OnDestroy()
    {
        single = null;
    }
}
