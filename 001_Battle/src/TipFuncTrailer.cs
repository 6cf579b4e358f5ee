/*
 * Shows a popup listing Base_openFunc entries with the unlock conditions of the selected one. The
 * static Show gets the prefab from the "town/ui" bundle, loading the bundle first if the asset is
 * absent, then parents it and passes the list. setData selects the first entry, and Start builds
 * the text and reloads the table. Clicking a cell makes its entry current and rebuilds the view;
 * while a popup exists, Show does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DB;

public class TipFuncTrailer : MonoBehaviour
{
    [SerializeField]
    private TableView tbView;
    [SerializeField]
    private Text txt_info1;
    [SerializeField]
    private Text txt_info2;
    [SerializeField]
    private GameObject cellRES;

    private List<Base_openFunc> dataList;
    private Base_openFunc dataCurr;

    public static TipFuncTrailer instance;
    private static TableView.SizeOfIndex dcc;

    private void Awake()
    {
        instance = this;
        // The delegates read dataList when the table asks, so setData, called right after
        // instantiation, fills it before Start reloads the table.
        tbView.delegateNumberOfCells = delegate (TableView _tv)
        {
            return dataList.Count;
        };
        tbView.delegateSizeOfIndex = delegate (TableView _tv, int _idx)
        {
            // Every row has the same height, 130.
            return 130f;
        };
        tbView.delegateTransformOfIndex = delegate (TableView _tv, int _idx)
        {
            // Takes a pooled cell for this index or instantiates a new one; a cell is marked
            // selected when its entry is the same object as dataCurr.
            RectTransform cell = _tv.DequeueReusabelCell(_idx);
            TipFuncTrailerCell comp = null;
            if (cell == null)
            {
                cell = Object.Instantiate(cellRES).GetComponent<RectTransform>();
            }
            comp = cell.gameObject.GetComponent<TipFuncTrailerCell>();
            comp.setData(dataList[_idx], selectEvent, dataCurr == dataList[_idx]);
            return cell;
        };
    }

    // Use this for initialization
    void Start()
    {
        updataUI();
    }

    public void setData(List<Base_openFunc> _voList)
    {
        // Null or empty lists are ignored, leaving the current data in place.
        if (_voList == null) { return; }
        if (_voList.Count == 0) { return; }

        dataList = _voList;
        dataCurr = dataList[0];
    }

    private void updataUI()
    {
        string str = "【" + dataCurr.name2 + "】\n";

        // Picks the condition text in order. A mission condition (openType and mid both nonzero)
        // shows the level line, a label depending on whether openType is 2, and the mission name.
        // Otherwise a level shows plus an optional VIP line, or the VIP line alone. Example: lv 0
        // and vipLv 3 give only text 133 with "3".
        if (dataCurr.openType != 0 && dataCurr.mid != 0)
        {
            Base_mission _d = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_mission>("base_mission", "id=" + dataCurr.mid, string.Empty);
            if (_d != null)
            {
                str += Language.Get(132, new string[] { dataCurr.lv.ToString() }) + "\n";
                str += (dataCurr.openType == 2) ? Language.Get(5) : Language.Get(67);
                str += Language.Get(135) + _d.name;
            }
        }
        else if (dataCurr.lv > 0)
        {
            str += Language.Get(132, new string[] { dataCurr.lv.ToString() }) + "\n";

            if (dataCurr.vipLv > 0)
            {
                str += Language.Get(133, new string[] { dataCurr.vipLv.ToString() });
            }
        }
        else if (dataCurr.vipLv > 0)
        {
                str += Language.Get(133, new string[] { dataCurr.vipLv.ToString() });
        }

        txt_info1.text = str;
        txt_info2.text = dataCurr.info;
        tbView.ReloadData(-2);
    }

    public static void Show(Transform _parent, List<Base_openFunc> _voList)
    {
        if (instance) { return; }

        GameObject res = LoadManager.GetBundleAsset<GameObject>("town/ui", "TipFuncTrailer");
        if (null == res)
        {
            // When the asset is not loaded yet, instantiation happens in the load callback, so the
            // popup appears later.
            AppLoad.LoadAsset("town/ui", "TipFuncTrailer", delegate
            {
                res = LoadManager.GetBundleAsset<GameObject>("town/ui", "TipFuncTrailer");
                GameObject OBJ = Object.Instantiate(res);
                OBJ.transform.SetParent(_parent, false);
                OBJ.GetComponent<TipFuncTrailer>().setData(_voList);
            });
        }
        else
        {
            GameObject OBJ = Object.Instantiate(res);
            OBJ.transform.SetParent(_parent, false);
            OBJ.GetComponent<TipFuncTrailer>().setData(_voList);
        }
    }

    private void selectEvent(Base_openFunc _data)
    {
        // Clicking the already selected entry does nothing.
        if (_data == dataCurr) { return; }

        dataCurr = _data;
        updataUI();
    }

    public void onClickClose()
    {
        if (instance == null) { return; }
        Destroy(instance.gameObject);
    }
    private void OnDestroy()
    {
        instance = null;
    }
}
