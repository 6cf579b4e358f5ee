/*
 * Shows the result panel for a ladder sweep. Reset stores the result data, then fills the
 * experience section and the reward and rank section from it. Both view methods read the stored
 * result, so it must be set before they run. The close and share buttons only forward to Action
 * callbacks that the caller assigns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class LadderFightSweepResultController : MonoBehaviour
{
    #region 成员变量
    [SerializeField]
    private Text txtExpGet;
    [SerializeField]
    private Text txtLv;
    [SerializeField]
    private Text txtExp;
    [SerializeField]
    private Image imgExp;

    [SerializeField]
    private Text txtBadge;
    [SerializeField]
    private Text txtSpar;

    [SerializeField]
    private Button btnClose;

    [SerializeField]
    private Button btnShare;

    // 排名
    [SerializeField]
    private Text rank;
    // 历史排名
    [SerializeField]
    private Text histroyRank;

    // 金币
    [SerializeField]
    private Image imgCoin;
    // 晶石
    [SerializeField]
    private Image imgSpar;

    LadderFightEndVo vo;
    #endregion end 成员变量

    #region 定义变量

    private const float TIME_EXP = 1f;

    #endregion 定义变量

    #region call lua

    public Action onClickReturn;

    public Action onClickShare;
    #endregion

    #region 成员方法

    public void Reset(LadderFightEndVo _vo)
    {
        vo = _vo;
        // Both view methods read vo, so it is assigned before either of them runs.
        ViewExp();
        ViewAwake();
    }

    // 結算獎勵
    private void ViewAwake()
    {
        // A comma means two "id:count" pairs: the first goes to the badge slot and the second to
        // the spar slot. For example, "a:5,b:3" shows 5 and 3 and loads the icons for a and b.
        if (vo.awards.IndexOf(',') != -1)
        {
            string[] aStr = vo.awards.Split(',');
            string badgeAward = aStr[0];
            string sparAward = aStr[1];
            txtBadge.text = badgeAward.Split(':')[1].ToString();
            txtSpar.text = sparAward.Split(':')[1].ToString();
            string icoUrl = Func.GetURL_Ico("i", badgeAward.Split(':')[0]);
            imgCoin.sprite = Resources.Load<Sprite>(icoUrl);
            icoUrl = Func.GetURL_Ico("i", sparAward.Split(':')[0]);
            imgSpar.sprite = Resources.Load<Sprite>(icoUrl);
        }
        else
        {
            // With a single pair, its count goes to the badge text and spar is set to "0". Neither
            // icon sprite is changed.
            txtBadge.text = vo.awards.Split(':')[1].ToString();
            txtSpar.text = "0";
        }

        rank.text = Language.Get(25028, new string[] { vo.rank.ToString() });
        histroyRank.text = Language.Get(25029, new string[] { vo.histroyRank.ToString() });
    }

    /// <summary>
    /// 经验相关
    /// </summary>
    private void ViewExp()
    {
        // Gets the level, the experience within that level and the level's maximum from the total
        // experience sum.
        ExpInfo expInfo = DataPort.pet.GetExpInfo(vo.curExpSum, true);

        txtExpGet.text = "0";
        txtLv.text = "Lv." + expInfo.lv;
        txtExp.text = expInfo.exp + "/" + expInfo.max;
        // Multiplying by 1f forces float division, so 30 of 120 gives 0.25 instead of integer 0.
        float fill = 1f * expInfo.exp / expInfo.max;
        imgExp.fillAmount = fill;
    }

    public void OnClickReturn()
    {
        // With no callback assigned, the click does nothing.
        if (onClickReturn != null)
        {
            onClickReturn();
        }

    }

    public void OnClickShare()
    {
        if (onClickShare != null)
        {
            onClickShare();
        }
    }

    void OnDestroy()
    {
        vo = null;
    }
    #endregion end 成员方法
}
