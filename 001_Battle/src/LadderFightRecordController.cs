/*
 * Loads the ladder fight history from the "LadderFightRecord" pipeline entry and shows it in a
 * TableView. A "record" array is parsed into _listVo, and the view's count, height and cell
 * delegates are set to read from that list before the view reloads. A "noRecord" key shows a
 * localized empty message instead. Rows are LadderFightRecord instances that are reused when the
 * view dequeues them, so every record is shown through the vo setter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Rank;
using LitJson;

public class LadderFightRecordController : MonoBehaviour
{
    [SerializeField]
    private TableView view;

    [SerializeField]
    private LadderFightRecord cellRes;

    [SerializeField]
    private Text text_nonRecord;

    private List<LadderFightRecordVo> _listVo;
    private List<LadderFightRecord> _listRecord;

    /// <summary>
    /// Fixed pixel height returned for every row by delegateSizeOfIndex.
    /// </summary>
    public const int HEIGHT = 152; //每个cell的高度

    // Use this for initialization
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    #region have assigned script
    /// <summary>
    /// Entry point: reads the cached JSON for this UI and hands it to init. If the JSON has neither
    /// key, nothing is shown.
    /// </summary>
    public void getData()
    {
        JsonData result = UIViewPipeline.Get("LadderFightRecord", false) as JsonData;

        init(result);

    }

    #endregion

    /// <summary>
    /// The JSON is checked as a dictionary; "record" takes priority over "noRecord" when both are
    /// present.
    /// </summary>
    private void init(JsonData obj)
    {
        System.Collections.IDictionary dict = obj;
        if (dict.Contains("record"))
        {
            initListVo(obj["record"]);
            updataview();
            view.ReloadData();
        }
        else if (dict.Contains("noRecord"))
        {
            text_nonRecord.gameObject.SetActive(true);
            text_nonRecord.text = Language.Get(25015);
        }

    }

    /// <summary>
    /// Each call rebuilds every record from the JSON. After the call, _listVo has exactly obj.Count
    /// entries, in the same order as the JSON array.
    /// </summary>
    private void initListVo(JsonData obj)
    {
        // The list is created with null slots on first load and later loads overwrite those slots,
        // then entries past a shorter new list are removed.
        if (_listVo == null)
        {
            _listVo = new List<LadderFightRecordVo>();
            for (int i = 0; i < obj.Count; i++)
            {
                _listVo.Add(null);
            }
        }
        for (int i = 0; i < obj.Count; i++)
        {
            // A new vo is made for each entry instead of updating the old one, so rows that get
            // the new vo show fresh data.
            LadderFightRecordVo vo = new LadderFightRecordVo();
            vo.setData(obj[i]);
            if (i < _listVo.Count)
            {
                _listVo[i] = vo;
            }
            else
            {
                _listVo.Add(vo);
            }
        }
        // Example: 10 earlier records and 6 new ones removes indexes 6 to 9.
        if (_listVo.Count > obj.Count)
        {
            _listVo.RemoveRange(obj.Count, _listVo.Count - obj.Count);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The delegates capture _listVo itself, not a copy, so later changes to the list show after
    /// the next ReloadData.
    /// </summary>
    private void updataview()
    {
        view.delegateNumberOfCells = (t) =>
        {
            return _listVo.Count;
        };
        view.delegateSizeOfIndex = (t, i) =>
        {
            return HEIGHT;
        };
        view.delegateTransformOfIndex = (t, i) =>
        {
            // The view returns a recycled row when it has one; otherwise a new row is instantiated
            // from the cellRes prefab.
            RectTransform trans = t.DequeueReusabelCell(i);
            LadderFightRecord cell;
            if (trans == null)
            {
                cell = Instantiate<LadderFightRecord>(cellRes);
                trans = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = trans.GetComponent<LadderFightRecord>();
            }

            // Setting vo refreshes the row right away through LadderFightRecord.uiUpdate.
            cell.vo = _listVo[i];

            return trans;
        };
    }

    #region 暂时没有直接关联的方法

    /// <summary>
    /// Empties the record list when the UI is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (_listVo != null)
        {
            _listVo.Clear();
        }
    }

    /// <summary>
    /// Closes this UI by its pipeline name.
    /// </summary>
    public void onClickClose()
    {
        MainController.CloseUI("LadderFightRecord", false);
    }

    #endregion
}
