/*
 * Shows the guess result popup. Three pre-made icon cells display the players the user bet on, a
 * count of the found players fills the footer text, and the claim button reflects
 * KOBEndData.canGet. Bets come from KOBEndData.listUsersBet and are looked up by uid in
 * KOBEndData.listUsers to get each appearance id. Claiming sends FightServers.BettingAward and
 * shows any awards returned.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 王者竞猜结果
/// </summary>
public class KOBTipGuessResult : MonoBehaviour
{
    [SerializeField]
    private LanguageLabel txtInfoBottom;    //结算说明
    [SerializeField]
    private LanguageLabel txtNum; //获得钻石数量
    [SerializeField]
    private GameObject[] roles; //玩家
    [SerializeField]
    private GameObject[] objTips;  //玩家提示
    [SerializeField]
    private LanguageLabel txtBtnGet;  //获取按钮文字
    [SerializeField]
    private Button btnGet;

    private int betSuccessNum = 0;  //投注成功的人数
    private List<CommonCell> commonCells = new List<CommonCell>();   //英雄
    private int roleNumMax = 3;

    /// <summary>
    /// Cells are made hidden here and later filled by LoadRole; roles and objTips need at least
    /// roleNumMax entries.
    /// </summary>
    public void OnBeforeShowC()
    {
        //提前创建3个模型
        for (int i = 0; i < roleNumMax; i++)
        {
            CommonCell commonCell = CommonCell.Create(roles[i].transform);
            commonCell.gameObject.SetActive(false);
            commonCells.Add(commonCell);
        }
        GetData();
    }

    //界面显示
    private void GetData()
    {
        // LoadRole must run before the footer text is set, since it computes betSuccessNum.
        SetBtnStatus();
        txtNum.text = DataPort.kingOfBattle.KOBEndData.awards.ToString();
        LoadRole(); //加载英雄
        txtInfoBottom.text = Language.Get(54056, new string[] { betSuccessNum.ToString() });
    }

    //按钮状态
    private void SetBtnStatus()
    {
        // A canGet of 0 leaves the button active with text 5; any other value greys it with text
        // 15.
        if (DataPort.kingOfBattle.KOBEndData.canGet == 0)
        {
            Func.SetGrey(btnGet.gameObject, false);
            txtBtnGet.text = Language.Get(5);
        }
        else
        {
            Func.SetGrey(btnGet.gameObject, true);
            txtBtnGet.text = Language.Get(15);
        }
    }

    //加载角色
    private void LoadRole()
    {
        int i;
        int num = roleNumMax;
        CommonCellData commonCellData;
        string rid = string.Empty;
        // Reset so that the count reflects only this pass.
        betSuccessNum = 0;

        for (i = 0; i < num; i++)
        {
            //设置角色
            rid = GetRoleId(i);

            // An empty id hides both the cell and the tip; for example, two found bets show slots
            // 0 and 1, hide slot 2 and give betSuccessNum 2.
            if (rid.Equals(string.Empty))
            {
                commonCells[i].gameObject.SetActive(false);
            }
            else
            {
                commonCells[i].gameObject.SetActive(true);
                commonCellData = new CommonCellData("p_" + rid + ":" + 0, 0);
                commonCells[i].Data = commonCellData;
                commonCells[i].setStar(false);
            }

            //竞猜成功人的提示
            if (rid.Equals(string.Empty))
            {
                objTips[i].SetActive(false);
            }
            else
            {
                objTips[i].SetActive(true);
                betSuccessNum = betSuccessNum + 1;
            }
        }
    }

    /// <summary>
    /// 获取角色Id
    /// </summary>
    /// <param name="_index">角色位置</param>
    private string GetRoleId(int _index)
    {
        // An index past the bet list means there is no bet in that slot.
        if (_index >= DataPort.kingOfBattle.KOBEndData.listUsersBet.Count)
        {
            return string.Empty;
        }

        int i;
        int num = DataPort.kingOfBattle.KOBEndData.listUsers.Count;

        for (i = 0; i < num; i++)
        {
            // Bet ids are compared as strings against each user's uid, and no match returns an
            // empty string.
            if (DataPort.kingOfBattle.KOBEndData.listUsers[i].uid.Equals(DataPort.kingOfBattle.KOBEndData.listUsersBet[_index].ToString()))
            {
                return DataPort.kingOfBattle.KOBEndData.listUsers[i].rid;
            }
        }

        return string.Empty;
    }

    public void OnClickExplain()
    {
        DataPort.tip.ViewExplain(5);
    }

    //获取奖励
    public void OnClickGetAward()
    {
        // Only a canGet of 1 blocks the request; any other value sends it.
        if (DataPort.kingOfBattle.KOBEndData.canGet == 1)
        {
            return;
        }

        JsonData requestData = new JsonData();

        SocketController.api("FightServers.BettingAward", requestData, (JsonData d) =>
        {
            if (d.Contains("addWards"))
            {
                DataPort.tip.ViewAwardList(d["addWards"].ToString());
            }
			
			// Re-reads canGet to refresh the button after the reply.
			SetBtnStatus();
        }, true);
    }
}
