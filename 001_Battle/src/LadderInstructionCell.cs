/*
 * Builds the ladder instructions panel from the "LadderInstruction" pipeline data and the
 * base_ladder_awards table. setData loads the award rows into one reusable vo per row, then
 * updateUI fills the current reward bracket, the best historical rank, one daily-reward cell per
 * row, the rules text and the ladder-type labels. updateView then sizes the explanation box, the
 * reward background and the whole panel to fit that content. LadderInstructionController reads the
 * panel's final height through GetCellHeight for its single table cell.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LitJson;
using DB;
using TMPro;

public class LadderInstructionCell : MonoBehaviour {
    [SerializeField]
    Text txt_info;
    [SerializeField]
    RectTransform rect_Explian;
    [SerializeField]
    Transform keepBounds;
    [SerializeField]
    Text textKeepRank;
    [SerializeField]
    Text textHonor;
    [SerializeField]
    Text textSpar;
    [SerializeField]
    TextMeshProUGUI textHistroyRank;
    [SerializeField]
    Transform view;
    [SerializeField]
    Transform todayBg;
    [SerializeField]
    Transform bounsList;
    [SerializeField]
    LadderInstructionTodayAwardInfo prefInfo;

    [SerializeField]
    private Text txt_rank;
    [SerializeField]
    private Text txt_rank_info;

    List<LadderInstructionTodayAwardInfo> _listAwardCell;
    List<LadderInstructionTodayAwardInfoVo> _listVo;

    LitJson.JsonData _data;
    List<Base_ladder_awards> _listLadderAwards;

    /// <summary>
    /// Templates with $0# and $1# placeholders, which formatString fills by position.
    /// </summary>
    string[] keep = new string[] { "保持当前的排名（第$0#名），可领取奖励："
                                , "保持当前的排名（第$0#名至第$1#名），可领取奖励："
                                , "排名在$0#名以外没有任何奖励" };
    string s3 = "第$0#名";

    /// <summary>
    /// The data used is the "LadderInstruction" pipeline entry, not the argument. initData must run
    /// before updateUI, because the updates read _listVo and _listLadderAwards.
    /// </summary>
    internal void setData(JsonData data)
    {
        this._data = UIViewPipeline.Get("LadderInstruction", false) as LitJson.JsonData;

        initData();
        updateUI();
    }

    /// <summary>
    /// Reloads all award rows on each call. It grows _listVo as needed and reuses existing vos,
    /// giving each one the award row at the same index.
    /// </summary>
    private void initData()
    {
        _listLadderAwards = M.BaseISingleton<DBManager>.I.DBH.SelectDB<Base_ladder_awards>("base_ladder_awards");

        if (_listVo == null)
        {
            _listVo = new List<LadderInstructionTodayAwardInfoVo>();
            for (int i = 0; i < _listLadderAwards.Count; i++)
            {
                _listVo.Add(null);
            }
        }

        for (int i = 0; i < _listLadderAwards.Count; i++)
        {
            if(i >= _listVo.Count)
            {
                _listVo.Add(new LadderInstructionTodayAwardInfoVo());
            }

            if(_listVo[i] == null)
                _listVo[i] = new LadderInstructionTodayAwardInfoVo();

            _listVo[i].data = _listLadderAwards[i];
        }
    }

    /// <summary>
    /// The order matters: updateToday creates the cells that updateView counts, and updateRuleInfo
    /// sets the text whose preferred height updateView measures.
    /// </summary>
    private void updateUI()
    {
        updateCurrentRankRange();
        updateHistroyRank();
        updateToday();
        updateRuleInfo();
        updateView();
        UpdateInfo();
    }

    /// <summary>
    /// Only ArenaType checks the labels for null; LeagueType assigns them directly.
    /// </summary>
    private void UpdateInfo()
    {
        switch (VersionInit.Instance.versionVo.ladderType)
        { 
            case VersionEnum.LadderType.ArenaType:
                if (txt_rank != null)
                    txt_rank.text = Language.Get(25040);
                if (txt_rank_info != null)
                    txt_rank_info.text = Language.Get(25041);
                break;

            case VersionEnum.LadderType.LeagueType:
                txt_rank.text = Language.Get(261);
                txt_rank_info.text = Language.Get(262);
                break;
        }
    }

    private void updateRuleInfo()
    {
        // The rules text is the base_explain row with eid 13.
        Base_explain be = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_explain>("base_explain", "eid=13");
        txt_info.text = be.content;
    }

    private void updateView()
    {
        // The explanation box gets the text's preferred height plus 80.
        float ruleHeight = txt_info.preferredHeight ;
        Vector2 verVector = rect_Explian.sizeDelta;
        rect_Explian.sizeDelta = new Vector2(verVector.x, ruleHeight + 80);

        float cellSpaceingY = bounsList.GetComponent<GridLayoutGroup>().spacing.y;
        float cellHeight = prefInfo.gameObject.GetComponent<RectTransform>().sizeDelta.y;
        // Example: 5 award cells 60 high with 10 spacing add 350 to the reward background.
        float tggHeight = _listAwardCell.Count * (cellHeight + cellSpaceingY);
        RectTransform rectTodayBg = todayBg.GetComponent<RectTransform>();
        rectTodayBg.sizeDelta = new Vector2(rectTodayBg.sizeDelta.x, rectTodayBg.sizeDelta.y + tggHeight);
        rectTodayBg = view.GetComponent<RectTransform>();
        // The panel height is a fixed 500 plus the explanation box and the reward list.
        rectTodayBg.sizeDelta = new Vector2(rectTodayBg.sizeDelta.x, 500 + rect_Explian.sizeDelta.y + tggHeight);
    }

    /// <summary>
    /// Only meaningful after setData, because updateView sets this size.
    /// </summary>
    public float GetCellHeight()
    {
        return view.GetComponent<RectTransform>().sizeDelta.y;
    }

    /// <summary>
    /// Instantiates a new award cell for each vo and parents it under bounsList, whose
    /// GridLayoutGroup arranges the cells; setting vo fills each cell.
    /// </summary>
    private void updateToday()
    {
        if (_listAwardCell == null)
        {
            _listAwardCell = new List<LadderInstructionTodayAwardInfo>();
            for (int i = 0; i < _listVo.Count; i++)
            {
                _listAwardCell.Add(null);
            }
        }
        for (int i = 0; i < _listVo.Count; i++)
        {
            LadderInstructionTodayAwardInfo cell = GameObject.Instantiate<LadderInstructionTodayAwardInfo>(prefInfo);
            cell.vo = _listVo[i];
            cell.gameObject.transform.SetParent(bounsList, false);
            _listAwardCell[i] = cell;
        }
    }


    /// <summary>
    /// 设置历史最高排名
    /// </summary>
    private void updateHistroyRank()
    {
        textHistroyRank.text = Language.Get(25019, new string[] { ((int)_data["oldMaxRank"]).ToString() });
    }
    /// <summary>
    /// 设置当前保持的排名范围
    /// </summary>
    private void updateCurrentRankRange()
    {
        // The player's rank selects the award bracket. With no matching bracket, the keep-rank box
        // is hidden and both rewards show X0.
        int rank = (int)_data["rank"];
        Base_ladder_awards bla = findRange(rank);
        if (bla == null)
        {
            keepBounds.gameObject.SetActive(false);
            textHonor.text = "X0";
            textSpar.text = "X0";
        }
        else
        {
            // The day field has the form "a:n,b:m": the number after the comma is shown as honor
            // and the one before it as spar. For "1:200,2:50", night is "200" and day is "50".
            string day = bla.day.Split(',')[1].Split(':')[1];
            string night = bla.day.Split(',')[0].Split(':')[1];
            int dayNum = Convert.ToInt32(day);
            int nightNum = Convert.ToInt32(night);
            if (nightNum == 0 && dayNum == 0)
            {
                // A bracket with no rewards shows the "outside rewards" text with limitUp - 1. For
                // limitUp 5001, that gives 5000.
                textKeepRank.text = Language.Get(25018, new string[] { (bla.limitUp - 1).ToString() });
            }
            else
            {
                textKeepRank.text = formatKeepRank(bla);
            }
            textHonor.text = "X" + Func.Obj2StringNumber(day);
            textSpar.text = "X" + Func.Obj2StringNumber(night);
        }
    }

    /// <summary>
    /// A single-rank bracket uses text 25016 and a range uses 25017; anything else falls back to
    /// the last award row's limitDown with text 25018.
    /// </summary>
    private string formatKeepRank(Base_ladder_awards bla)
    {
        if (bla != null)
        {
            if (bla.limitDown - bla.limitUp == 0)
            {
                return Language.Get(25016, new string[] { bla.limitUp.ToString() });
            }
            else if (bla.limitDown - bla.limitUp > 0)
            {
                return Language.Get(25017, new string[] { bla.limitUp.ToString(), bla.limitDown.ToString() });
            }
        }
        bla = _listLadderAwards[_listLadderAwards.Count - 1];
        return Language.Get(25018, new string[] { bla.limitDown.ToString() });
    }

    /// <summary>
    /// Returns the first row whose bracket holds the rank: an exact match when the limits are
    /// equal, or an inclusive range when limitDown is larger. Rows with limitDown below limitUp
    /// never match.
    /// </summary>
    private Base_ladder_awards findRange(int rank)
    {
        for (int i = 0; i < _listLadderAwards.Count; i++)
        {
            Base_ladder_awards bla = _listLadderAwards[i];
            if ((bla.limitDown - bla.limitUp) == 0 && rank == bla.limitUp)
            {
                return bla;
            }
            else if ((bla.limitDown - bla.limitUp) > 0 && rank >= bla.limitUp && rank <= bla.limitDown)
            {
                return bla;
            }
        }
        return null;
    }

    /// <summary>
    /// Replaces "$i#" with the i-th argument: s3 with "3" becomes "第3名".
    /// </summary>
    private string formatString(string data, params string[] replace)
    {
        string s = data;
        for (int i = 0; i < replace.Length; i++)
        {
            string s1 = replace[i];
            s = s.Replace("$" + i + "#", s1);
        }
        return s;
    }

    /// <summary>
    /// Detaches every vo from its cell and every award row from its vo, then empties the table list
    /// and the pipeline JSON.
    /// </summary>
    void OnDestroy()
    {
        if (_listAwardCell != null)
        {
            foreach (LadderInstructionTodayAwardInfo cell in _listAwardCell)
            {
                cell.vo = null;
            }
        }
        _listAwardCell.Clear();
        _listAwardCell = null;

        if (_listVo != null)
        {
            foreach (LadderInstructionTodayAwardInfoVo vo in _listVo)
            {
                vo.data = null;
            }
        }
        if (_listLadderAwards != null)
            _listLadderAwards.Clear();
        _listLadderAwards = null;

        _data.Clear();
        _data = null;
    }

    /// <summary>
    /// Closes the instructions UI by its pipeline name.
    /// </summary>
    public void onClickClose()
    {
        MainController.CloseUI("LadderInstruction", true);
    }

}
