/*
 * Shows another player's profile and team list from kingOfBattle.KOBFSUserInfo. The icon, name and
 * server go in the header, and listTeam feeds the inherited list, whose rows are filled by
 * KOBTipUserInfoCell.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 王者阵容(展示对方三组)
/// </summary>
public class KOBTipUserInfo : DataListController<FSTeamVo>
{
    [SerializeField]
    private GameObject icon;  //头像
    [SerializeField]
    private LanguageLabel txtName;  //名字
    [SerializeField]
    private LanguageLabel txtServer; //区服

    KOBFSUserInfo kobFSUserInfo;
    private int fid;
    private CommonCell commonCell;
    
    public void OnBeforeShowC()
    {
        SetContent();
    }

    public void SetContent()
    {
        kobFSUserInfo = DataPort.kingOfBattle.KOBFSUserInfo;

        // The icon cell is made once and reused on later SetContent calls.
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(icon.transform);
        }

        CommonCellData _commonCellData = new CommonCellData("p_" + kobFSUserInfo.userVo.rid + ":" + 0, 0);
        commonCell.Data = _commonCellData; 
        commonCell.setStar(false);
        txtName.text = kobFSUserInfo.userVo.userName;
        txtServer.text = kobFSUserInfo.userVo.serverName;
        dataList = kobFSUserInfo.listTeam; //组队的阵容信息
        Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        KOBTipUserInfoCell KOBTipUserInfoCell = cell.GetComponent<KOBTipUserInfoCell>();
        // The row index is passed on so that the cell can number the team and look up its unlock
        // count.
        KOBTipUserInfoCell.SetContent(this.dataList[i], i);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        // Clears the icon cell and drops the reference after the base cleanup.
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}
