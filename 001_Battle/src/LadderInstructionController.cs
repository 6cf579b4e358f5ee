/*
 * Hosts the ladder instructions in a TableView with exactly one cell. Awake sets the title for the
 * configured ladder type. AfterEnterView instantiates a LadderInstructionCell, fills it, reads its
 * height and only then installs the table delegates and reloads, so the row size matches the built
 * content. When the view has nothing to recycle, the delegate hands back that prebuilt cell.
 */
using DB;
using UnityEngine;
using LitJson;
using TMPro;

public class LadderInstructionController : MonoBehaviour {
    [SerializeField]
    TableView view;
    [SerializeField]
    LadderInstructionCell instanceCell;
    [SerializeField]
    private TextMeshProUGUI txt_title;

    LadderInstructionCell cell;
    float CELL_HEIGHT;
    LitJson.JsonData data;

    /// <summary>
    /// Arena and league ladder types use different title strings; other types leave the title
    /// unchanged.
    /// </summary>
    public void Awake()
    {
        if(txt_title != null)
        {
            switch(VersionInit.Instance.versionVo.ladderType)
            {
                case VersionEnum.LadderType.ArenaType:
                    txt_title.text = Language.Get(25037);    //  竞技场
                    break;
                case VersionEnum.LadderType.LeagueType:
                    txt_title.text = Language.Get(295);    //  仙魔论剑
                    break;
            }
        }
    }

    /// <summary>
    /// The order is required: GetCellHeight only returns the final size after setData has run
    /// updateView, and the size delegate reads CELL_HEIGHT.
    /// </summary>
    public void AfterEnterView()
    {       
        data = UIViewPipeline.Get("LadderInstruction", false) as JsonData;

        cell = GameObject.Instantiate<LadderInstructionCell>(instanceCell);

        cell.setData(data);
        CELL_HEIGHT = cell.GetCellHeight();

        updataview();
        view.ReloadData();
    }

    private void updataview()
    {
        // The whole panel is one row.
        view.delegateNumberOfCells = (t) =>
        {
            return 1;
        };
        view.delegateSizeOfIndex = (t, i) =>
        {
            return CELL_HEIGHT;
        };
        // With no recycled row, the prebuilt cell is returned; a recycled row is returned as it
        // is, because the content never changes.
        view.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform trans = t.DequeueReusabelCell(i);
            LadderInstructionCell cell;
            if (trans == null)
            {
                cell = this.cell;
                trans = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = trans.GetComponent<LadderInstructionCell>();
            }
            return trans;
        };
    }

    #region 暂时没有直接关联的方法
    public void onClickClose()
    {
        MainController.CloseUI("LadderInstruction", true);
    }
    /// <summary>
    /// Destroys only the LadderInstructionCell component held in cell, after dropping the JSON
    /// reference.
    /// </summary>
    void OnDestroy()
    {
        this.data = null;
        if(this.cell != null)
        {
            Destroy(this.cell);
        }
    }
    #endregion
}
