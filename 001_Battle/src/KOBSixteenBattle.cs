/*
 * Drives the sixteen-player bracket panel. SetContent copies each group from
 * KOB16ToChampionData.list16 into a KOBSixteenBattleRole slot, places the player's own marker,
 * shows the final winner markers and sets button states. OnClickGuess and OnClickMyBattle check
 * the stage and bracket data before opening their UI; the latter opens its view only in the
 * server's reply callback.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 16强比赛
/// </summary>
public class KOBSixteenBattle : MonoBehaviour
{
    [SerializeField]
    private KOBSixteenBattleRole[] kobSixteenBattleRole; //出战的16个人
    [SerializeField]
    private GameObject objWinTop;//顶部获胜者
    [SerializeField]
    private GameObject objWinBottom;   //底部获胜者
    [SerializeField]
    private Button btnFight; //挑战按钮
    [SerializeField]
    private Button btnRank;//竞猜排名
    [SerializeField]
    private GameObject objMyPos;//自己位置

    /// <summary>
    /// Number of bracket slots filled. kobSixteenBattleRole must hold at least this many entries,
    /// and when list16 has exactly this many, the last group decides the winner markers.
    /// </summary>
    private int groupMax = 15;
    private int guessNeedNum = 4; //竞猜时，需要的最少场数
	/// <summary>
	/// Guessing is allowed while kingOfBattle.State is at most this value; for example, State 4
	/// passes and State 5 shows the time-over tip.
	/// </summary>
	private int guessState = 4; //竞猜状态限制（16强赛之前可以竞猜）
	

    //设置显示数据
    public void SetContent(bool isShowBtn = true)
    {
        if (objMyPos != null)
        {
            objMyPos.SetActive(false);
        }
        
        List<UserFsGroup> list16 = DataPort.kingOfBattle.KOB16ToChampionData.list16; //自己的16强数据
        int i;
        int num = list16.Count;
        
        // Slots beyond list16's count are blanked with SetInitShowHide(false); for example, 9
        // groups fill slots 0 to 8 and hide slots 9 to 14.
        for (i = 0; i < groupMax; i++)
        {
            //找到位置
            if (i < num)
            {
                kobSixteenBattleRole[i].SetInitShowHide(true);
                kobSixteenBattleRole[i].SetContent(list16[i]);

                //我的位置需要放表情图，所以要特殊处理，只考虑位置合并
                if (list16[i].uid1.Equals(DataPort.user.data.uid.ToString()))
                {
                    // The activeSelf check attaches the marker only to the first matching slot;
                    // later matches leave it where it is.
                    if (objMyPos != null && !objMyPos.activeSelf)
                    {
                        objMyPos.SetActive(true);
                        objMyPos.transform.SetParent(kobSixteenBattleRole[i].gameObject.transform, false);
                    }
                }

                if (list16[i].uid2.Equals(DataPort.user.data.uid.ToString()))
                {
                    if (objMyPos != null && !objMyPos.activeSelf)
                    {
                        objMyPos.SetActive(true);
                        objMyPos.transform.SetParent(kobSixteenBattleRole[i].gameObject.transform, false);
                    }
                }
            }
            else
            {
                kobSixteenBattleRole[i].SetInitShowHide(false);
            }
        }

        // Only a full bracket shows a winner: a last-group win of 1 lights the top marker, 2
        // lights the bottom one, and any other value lights neither.
        if (num == groupMax)
        {
            objWinTop.SetActive(list16[num - 1].win == 1);
            objWinBottom.SetActive(list16[num - 1].win == 2);
        }
        else
        {
            objWinTop.SetActive(false);
            objWinBottom.SetActive(false);
        }

        if (btnFight != null)
        {
            Func.SetGrey(btnFight.gameObject, DataPort.kingOfBattle.KOB16ToChampionData.isHaveBattle ? false : true);
        }

        // This method only hides the buttons and never re-shows them, so a later call with true
        // leaves them hidden.
        if (!isShowBtn)
        {
            btnFight.gameObject.SetActive(false);

            if (btnRank != null)
            {
                btnRank.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 打开竞猜界面
    /// </summary>
    public void OnClickGuess()
    {
        // Checks run in order: stage first, then at least guessNeedNum played games, and each
        // shows its own tip on failure.
        if (DataPort.kingOfBattle.State > guessState)
        {
            DataPort.tip.ViewSys(Language.Get(54051), false); //竞猜超出时间
            return;
        }

        if (DataPort.kingOfBattle.KOB16ToChampionData.gameNum < guessNeedNum)
        {
            DataPort.tip.ViewSys(Language.Get(54052), false);  //场数不足
            return;
        }

        MainController.OpenUI("KOBGuessRank", MainController.ContainerFrontTop);
    }

    /// <summary>
    /// 打开自己的挑战界面
    /// </summary>
    public void OnClickMyBattle()
    {
        //16强以外的，不能观战
        //程序只能显示正确，策划只做提示而已，程序不做控制
        if (!DataPort.kingOfBattle.KOB16ToChampionData.isPromotionR16)
        {
            DataPort.tip.ViewSys(Language.Get(350), false);
            return;
        }

        if (!DataPort.kingOfBattle.KOB16ToChampionData.isHaveBattle)
        {
            DataPort.tip.ViewSys(Language.Get(351), false);
            return;
        }

        if (DataPort.kingOfBattle.State < (int)KOBState.ROUND16_CLOSE)
        {
            DataPort.tip.ViewSys(Language.Get(54054), false);
            return;
        }

        // Starts from the first group; if no group contains the user, fid stays 0 and no request
        // is sent.
        int fid = 0;
        UserFsGroup fsGroup = DataPort.kingOfBattle.KOB16ToChampionData.list16[0]; //自己的16强数据
        int i;
        int num = DataPort.kingOfBattle.KOB16ToChampionData.list16.Count;

        //找到自己的信息
        for (i = 0; i < num; i++)
        {
            // There is no break, so if the user appears in several groups, the last match wins.
            if (DataPort.kingOfBattle.KOB16ToChampionData.list16[i].uid1.Equals(DataPort.user.data.uid.ToString())
               || DataPort.kingOfBattle.KOB16ToChampionData.list16[i].uid2.Equals(DataPort.user.data.uid.ToString()))
            {
                fsGroup = DataPort.kingOfBattle.KOB16ToChampionData.list16[i];
                fid = fsGroup.id;
            }
        }

        // A uid of "0" marks an empty side, so there is no fight to show.
        if (fsGroup.uid1.Equals("0"))
        {
            DataPort.tip.ViewSys(Language.Get(54055), false);
            return;
        }

        if (fsGroup.uid2.Equals("0"))
        {
            DataPort.tip.ViewSys(Language.Get(54055), false);
            return;
        }

        if (fid != 0)
        {
            JsonData requestData = new JsonData();
            requestData["id"]= fid;

            SocketController.api("FightServers.GetFightResult", requestData, (JsonData d) => 
            {
				MainController.OpenUI("KOBMyBattle", MainController.ContainerFrontTop);
                return;
            }, true);
        }
    }
}
