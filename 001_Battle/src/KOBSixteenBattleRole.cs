/*
 * Renders one bracket group as two player icons, connector lines and a detail button. SetContent
 * stores the group, creates each icon cell on first use and reuses it afterwards, and wires clicks
 * that request the player's info from the server before opening KOBTipUserInfo. OnClickRecord
 * likewise requests the group's fight result by id and opens KOBBattleResult in the callback.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 16强比赛
/// </summary>
public class KOBSixteenBattleRole : MonoBehaviour
{
    [SerializeField]
    private GameObject objRole1;
    [SerializeField]
    private GameObject objRole2;
    [SerializeField]
    private GameObject objLine1;
    [SerializeField]
    private GameObject objLine2;
    [SerializeField]
    private Button btnGanTan;

    private UserFsGroup userFsGroup;
    private CommonCell commonCell1;
    private CommonCell commonCell2;

    //设置显示数据
    public void SetContent(UserFsGroup _userFsGroup)
    {
        userFsGroup = _userFsGroup;

        if (objRole1 != null && objRole2 != null)
        {
            CommonCellData _commonCellData;

            // A uid of "0" marks an empty side; its cell is not touched, so a reused slot keeps
            // whatever it showed before.
            if (int.Parse(userFsGroup.uid1) != 0)
            {
                //第一个角色
                if (commonCell1 == null)
                {
                    commonCell1 = CommonCell.Create(objRole1.transform);
                }

                // The icon key is "p_" plus the appearance id plus ":0"; for example, rid1 "12"
                // gives "p_12:0".
                _commonCellData = new CommonCellData("p_" + userFsGroup.rid1 + ":" + 0, 0);
                commonCell1.Data = _commonCellData;
                commonCell1.setStar(false);

                // The handler reads the userFsGroup field at click time, so it follows the latest
                // SetContent call.
                commonCell1.onPointerClick = (CommonCell d) =>
				{
					ShowUserInfo(userFsGroup.uid1);   
                };
            }

            if (int.Parse(userFsGroup.uid2) != 0)
            {
                //第二个角色
                if (commonCell2 == null)
                {
                    commonCell2 = CommonCell.Create(objRole2.transform);
                }

                _commonCellData = new CommonCellData("p_" + userFsGroup.rid2 + ":" + 0, 0);
                commonCell2.Data = _commonCellData;
                commonCell2.setStar(false);
                commonCell2.onPointerClick = (CommonCell d) =>
                {
                    ShowUserInfo(userFsGroup.uid2);
                };
            }
        }
        
        objLine1.SetActive(userFsGroup.win == 1);
        objLine2.SetActive(userFsGroup.win == 2);
        btnGanTan.gameObject.SetActive(userFsGroup.win == 0 ? false : true);
    }

    /// <summary>
    /// 显示玩家详情
    /// </summary>
    /// <param name="_fid">玩家Fid</param>
	private void ShowUserInfo(string _fid)
    {
        JsonData requestData = new JsonData();
        requestData["fid"] = _fid;

        SocketController.api("FightServers.GetUserInfo", requestData, (JsonData jsonData) =>
        {
			MainController.OpenUI("KOBTipUserInfo", MainController.ContainerFrontTop);
        }, true);
    }

    //初始化显示隐藏
    public void SetInitShowHide(bool _type)
    {
        // Shows or hides all three together; a later SetContent narrows them by win.
        objLine1.SetActive(_type);
        objLine2.SetActive(_type);
        btnGanTan.gameObject.SetActive(_type);
    }

    /// <summary>
    /// 点击记录
    /// </summary>
    public void OnClickRecord()
    {
        // Either side being "0" means an empty slot with no fight record, so only a tip is shown.
        if (userFsGroup.uid1.Equals("0"))
        {
            DataPort.tip.ViewSys(Language.Get(54055), false);
            return;
        }

        if (userFsGroup.uid2.Equals("0"))
        {
            DataPort.tip.ViewSys(Language.Get(54055), false);
            return;
        }

        JsonData requestData = new JsonData();
        requestData["id"] = userFsGroup.id;

        SocketController.api("FightServers.GetFightResult", requestData, (JsonData d) =>
        {
			MainController.OpenUI("KOBBattleResult", MainController.ContainerFrontTop);
        }, true);
    }
}
